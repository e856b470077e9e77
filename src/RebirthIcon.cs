/*
 * Shows one rebirth entry's result hero with its icon, grade colour and stars, element and battle
 * style from the hero table, and localized name. Clicking it opens that entry in the rebirth
 * window. Invalidate calls the guarded Init itself, so the widgets are looked up once, on first
 * use.
 */
using UnityEngine;

public class RebirthIcon : MonoBehaviour
{
    private HeroRebirthInfoData data;
    private HeroInfoData heroInfo;

    private UITexture iconTex;
    private UISprite backSpr;
    private UIGrid gradeGrid;
    private UISprite elementSpr;
    private UISprite battleStyleSpr;
    private UILabel nameLab;

    private UISprite[] gradeSpr = new UISprite[6];

    private bool isInit;

    private void Init()
    {
        if (this.isInit == true)
            return;

        this.isInit = true;

        Transform myTransform = this.transform;

        this.iconTex = myTransform.GetComponent<UITexture>();
        
        this.backSpr = myTransform.Find("Back").GetComponent<UISprite>();
        this.gradeGrid = myTransform.Find("GradeGrid").GetComponent<UIGrid>();
        for (int i = 0; i < 6; ++i)
        {
            this.gradeSpr[i] = myTransform.Find(string.Format("GradeGrid/{0}", i)).GetComponent<UISprite>();
        }
        this.elementSpr = myTransform.Find("Element").GetComponent<UISprite>();
        this.battleStyleSpr = myTransform.Find("BattleStyleSpr").GetComponent<UISprite>();
        this.nameLab = myTransform.Find("Name").GetComponent<UILabel>();
    }

    public void Invalidate(HeroRebirthInfoData data)
    {
        this.Init();

        this.data = data;
        // The result hero id must be a key in heroDic, or the dictionary indexer throws; the same
        // id also keys the localized name below.
        this.heroInfo = HeroDataHelper.Instance.heroDic[data.resultHeroId];

        this.iconTex.ItemIcon(data.resultHeroId);

        this.backSpr.color = Extensions.GetGradeColor(data.resultHeroGrade);
        this.gradeSpr.SetGrade(this.gradeGrid, data.resultHeroGrade, data.resultHeroTranscend);

        this.elementSpr.spriteName = this.heroInfo.elementType.GetElementSpriteName(true);
        this.battleStyleSpr.spriteName = this.heroInfo.eClass.GetBattleStyleSpriteName();

        this.nameLab.text = LocalizationData.Instance.GetWord(data.resultHeroId);
    }

    public void ShowRebirthButtonClick()
    {
        // Opens the entry stored by the last Invalidate, so the icon must have been invalidated
        // before it is clicked.
        HeroSummonUIManager.Instance.heroSummonWindow.rebirthWindow.ShowTab(this.data);
    }
}
