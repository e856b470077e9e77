/*
 * Fills a pet detail panel. Invalidate runs the one-time Init that caches child components, then
 * hands the pet to the skill and stat sub-slots. It also sets the battle-style and element icons
 * and a label that joins their two names with a plus sign.
 */
using UnityEngine;

public class PetInfoSlot : MonoBehaviour
{
    private PetSkillSlot skillSlot;
    private HeroStatSlot statSlot;

    private UISprite battleStyleSpr;
    private UISprite elementSpr;
    private UILabel elementStatLab;

    private Pet mPet;
    private bool init;

    private void Init()
    {
        if (init)
            return;

        init = true;

        Transform t = transform;

        skillSlot = t.Find("Grid/Skill").GetComponent<PetSkillSlot>();
        statSlot = t.Find("Grid/Stat").GetComponent<HeroStatSlot>();

        battleStyleSpr = t.Find("Grid/Property/Element/BattleStyle").GetComponent<UISprite>();
        elementSpr = t.Find("Grid/Property/Element").GetComponent<UISprite>();
        elementStatLab = t.Find("Grid/Property/Element/Label").GetComponent<UILabel>();
    }

    /// <summary>
    /// Each call redraws every part from pet, so calling it with another pet fully replaces the
    /// view.
    /// </summary>
    public void Invalidate(Pet pet, bool playEffect = false)
    {
        Init();

        mPet = pet;

        skillSlot.Invalidate(pet);
        statSlot.Invalidate(pet);

        battleStyleSpr.spriteName = Extensions.GetBattleStyleSpriteName(pet.Data.eBattleStyle);
        elementSpr.spriteName = Extensions.GetElementSpriteName(pet.Data.elementType, true);
        elementStatLab.text = string.Format("{0} + {1}", Extensions.GetBattleStyle(pet.Data.eBattleStyle), Extensions.GetElement(pet.Data.elementType));
    }
}
