/*
 * Shows a pet's summary card: element and battle-style icons, its final attack, its icon with
 * grade frame and stars, and the name, cooldown and description of its active skill. Init caches
 * the child components by path and has no guard; it must run before Invalidate, which reads all of
 * them.
 */
using UnityEngine;

public class PetStatSlot : MonoBehaviour
{
    private UISprite elementSpr;
    private UISprite classSpr;
    private UILabel elementLab;
    private UILabel statLab;

    private UILabel skillNameLab;
    private UILabel skillInfoLab;
    private UITexture skillIconTex;
    private UISprite skillBackSpr;
    private UIGrid skillGradeGrid;
    private UISprite[] skillGradeSpr = new UISprite[6];

    public void Init()
    {
        Transform t = transform;

        elementSpr = t.Find("Element").GetComponent<UISprite>();
        classSpr = t.Find("Element/Class").GetComponent<UISprite>();
        elementLab = t.Find("Element/Label").GetComponent<UILabel>();
        statLab = t.Find("Stat").GetComponent<UILabel>();


        skillNameLab = t.Find("SkillName").GetComponent<UILabel>();
        skillInfoLab = t.Find("SkillInfo").GetComponent<UILabel>();
        skillIconTex = t.Find("Icon").GetComponent<UITexture>();
        skillBackSpr = t.Find("Icon/Back").GetComponent<UISprite>();
        skillGradeGrid = t.Find("Icon/GradeGrid").GetComponent<UIGrid>();

        for (int i = 0; i < 6; i++)
            skillGradeSpr[i] = t.Find(string.Format("Icon/GradeGrid/{0}", i)).GetComponent<UISprite>();
    }

    public void Invalidate(Pet pet)
    {
        elementSpr.spriteName = Extensions.GetElementSpriteName(pet.Data.elementType, true);
        classSpr.spriteName = Extensions.GetBattleStyleSpriteName(pet.Data.eBattleStyle);
        elementLab.text = Extensions.GetElement(pet.Data.elementType);
        // The bracket codes are label colour tags, and [-] ends a colour; {1:0} prints FinalAtt
        // rounded to a whole number.
        statLab.text = string.Format("[E5CFB8]{0} : [-] [FFD400]{1:0}[-]", LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ATT), pet.FinalAtt);


        Extensions.ItemIcon(skillIconTex, (int)pet.ID);
        skillBackSpr.spriteName = Extensions.GetGradeSpriteNameEquip((int)pet.curGrade);
        Extensions.SetGrade(skillGradeSpr, skillGradeGrid, (int)pet.curGrade);


        // The skill is always read at level 1, so the cooldown and description shown are those of
        // level 1.
        SkillInfo activeSkillInfo = SkillDataManager.Instance.GetSkill(pet.Data.activeSkill, 1);

        SkillWord sw = LocalizationData.Instance.GetSkillWord(activeSkillInfo.skillDescIndex);

        skillNameLab.text = string.Format("{0} ({1}{2})", sw.Title, activeSkillInfo.cooltime, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SEC));
        skillInfoLab.text = sw.GetInfo(pet, activeSkillInfo);
    }
}
