/*
 * Draws one owned hero in an ingredient list (icon, grade, element, battle style, strength, name,
 * fight point) and lets a tap add or remove it as a material. The type field chooses whose
 * selectedHeroNetId array marks the hero as chosen: the rebirth window or the summon window's
 * lotto tab. It also chooses which of the two receives the add or release call, so the check mark
 * and the tap act on the same window.
 */
using Script.Data;
using UnityEngine;

public class HeroSummonIngredientHelper : MonoBehaviour
{
    public HeroSummonIngredientType type;
    UITexture iconTex;
    UISprite backSpr;
    UIGrid gradeGrid;
    UISprite[] gradeSpr = new UISprite[6];
    GameObject checkSpr;
    UISprite elementSpr;
    UISprite battleStyleSpr;
    UILabel strengthLab;
    UILabel name;
    UILabel atkPoint;

    GameObject goSelect;
    GameObject goCancel;

    Hero data;
    bool init;

    LocalizeHelper localHelper;

    /// <summary>
    /// Child lookups run only once; LocalizeHelper may be absent on this object, in which case
    /// localization is skipped.
    /// </summary>
    void Init()
    {
        if (init)
            return;
        init = true;

        var t = transform;
        iconTex = t.Find("Slot").GetComponent<UITexture>();
        backSpr = t.Find("Slot/Back").GetComponent<UISprite>();
        gradeGrid = t.Find("Slot/GradeGrid").GetComponent<UIGrid>();
        checkSpr = t.Find("Slot/Mask").gameObject;
        elementSpr = t.Find("Slot/Element").GetComponent<UISprite>();
        battleStyleSpr = t.Find("Slot/Element/BattleStyle").GetComponent<UISprite>();
        strengthLab = t.Find("Slot/Strength").GetComponent<UILabel>();
        name = t.Find("Name").GetComponent<UILabel>();
        atkPoint = t.Find("AttackPoint").GetComponent<UILabel>();

        goSelect = t.Find("Button/Select").gameObject;
        goCancel = t.Find("Button/Cancel").gameObject;

        for (int i = 0; i < 6; i++)
            gradeSpr[i] = t.Find(string.Format("Slot/GradeGrid/{0}",i)).GetComponent<UISprite>();

        localHelper = GetComponent<LocalizeHelper>();
        if (localHelper != null) {
            localHelper.Localize();
        }
    }

    public void Invalidate(Hero h)
    {
        Init();

        data = h;
        Extensions.ItemIcon(iconTex, h.ID);
        backSpr.spriteName = h.curGrade.GetGradeSpriteNameEquip();
        Extensions.SetGrade(gradeSpr, gradeGrid, h.curGrade, h.curTranscend);

        elementSpr.spriteName = Extensions.GetElementSpriteName(h.Data.elementType, true);
        battleStyleSpr.spriteName = Extensions.GetBattleStyleSpriteName(h.Data.eClass);

        // Strength is shown as "+n"; the fight point label prefixes localized word 84082, colored
        // with NGUI [RRGGBBAA]...[-] markup.
        strengthLab.text = string.Format("+{0}", h.curStrength);
        name.text = LocalizationData.Instance.GetWord(h.Data.nameCode);
        atkPoint.text = string.Format("[FFBF80FF]{0}[-] {1}", LocalizationData.Instance.GetWord(84082), h.FightPoint);

        // The hero counts as selected when its NetID appears in the chosen window's array; that
        // flag turns on the mask and swaps the Select button for Cancel.
        int[] ingList = null;
        if (type == HeroSummonIngredientType.Rebirth) {
            ingList = BaseUIManager<HeroRebirthUIManager>.Instance.heroRebirthWindow.selectedHeroNetId;
        }
        else if (type == HeroSummonIngredientType.Lotto) {
            ingList = BaseUIManager<HeroSummonUIManager>.Instance.heroSummonWindow.lottoTab.selectedHeroNetId;
        }
        bool isSelect = false;
        for (int i = 0; i < ingList.Length; i++) {
            if (h.NetID == ingList[i]) {
                isSelect = true;
                break;
            }
        }
        checkSpr.SetActive(isSelect);
        goSelect.SetActive(!isSelect);
        goCancel.SetActive(isSelect);
    }

    /// <summary>
    /// The mask's active state from the last Invalidate decides between release and add; both calls
    /// are made without a callback.
    /// </summary>
    public void IconButtonClick()
    {
        if (type == HeroSummonIngredientType.Rebirth) {
            if (checkSpr.activeSelf) {
                BaseUIManager<HeroRebirthUIManager>.Instance.heroRebirthWindow.ReleaseIngredient(data);
            }
            else {
                BaseUIManager<HeroRebirthUIManager>.Instance.heroRebirthWindow.AddIngredient(data);
            }
        }
        else if (type == HeroSummonIngredientType.Lotto) {
            if (checkSpr.activeSelf) {
                BaseUIManager<HeroSummonUIManager>.Instance.heroSummonWindow.lottoTab.ReleaseIngredient(data);
            }
            else {
                BaseUIManager<HeroSummonUIManager>.Instance.heroSummonWindow.lottoTab.AddIngredient(data);
            }
        }
    }
}
