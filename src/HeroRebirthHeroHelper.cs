/*
 * Fills one entry of the rebirth recipe list with the result hero's icon, grade frame, grade
 * stars, element and battle style. It also switches the event, selected-mask and new badges for
 * that entry. Invalidate runs once for each entry, looking up child components the first time it
 * is called, and keeps the data so IconButtonClick can open that recipe in the summon window's
 * rebirth window.
 */
using UnityEngine;

public class HeroRebirthHeroHelper : MonoBehaviour
{
    UITexture iconTex;
    UISprite backSpr;
    UIGrid gradeGrid;
    UISprite[] gradeSpr = new UISprite[6];
    UISprite sptElement;
    UISprite sptBattleStyle;
    GameObject mask;
    GameObject newIcon;
    GameObject eventObj;

    HeroRebirthInfoData data;
    bool init;

    /// <summary>
    /// Finds children by fixed path names once per instance; after the first call the init flag
    /// makes later Invalidate calls skip the lookups.
    /// </summary>
    void Init()
    {
        if (init)
            return;
        init = true;

        var t = transform;
        iconTex = t.GetComponent<UITexture>();
        backSpr = t.Find("Back").GetComponent<UISprite>();
        gradeGrid = t.Find("GradeGrid").GetComponent<UIGrid>();
        for (int i = 0; i < 6; i++)
            gradeSpr[i] = t.Find(string.Format("GradeGrid/{0}", i)).GetComponent<UISprite>();

        sptElement = t.Find("Element").GetComponent<UISprite>();
        sptBattleStyle = t.Find("Element/BattleStyle").GetComponent<UISprite>();
        mask = t.Find("mask").gameObject;
        newIcon = t.Find("New").gameObject;
        eventObj = t.Find("Event").gameObject;
    }

    public void Invalidate(HeroRebirthInfoData data)
    {
        Init();

        this.data = data;

        Extensions.ItemIcon(iconTex, data.resultHeroId);
        backSpr.spriteName = data.resultHeroGrade.GetGradeSpriteNameEquip();
        Extensions.SetGrade(gradeSpr, gradeGrid, data.resultHeroGrade, data.resultHeroTranscend);

        var heroData = HeroDataHelper.Instance.heroDic[data.resultHeroId];
        sptElement.spriteName = Extensions.GetElementSpriteName(heroData.elementType, true);
        sptBattleStyle.spriteName = Extensions.GetBattleStyleSpriteName(heroData.eClass);

        eventObj.SetActive(data.isEvent.ToBool());

        // The mask marks the entry whose result hero id equals the id that the summon window's
        // rebirth window reports for its open recipe.
        if (BaseUIManager<HeroSummonUIManager>.Instance.heroSummonWindow.rebirthWindow.GetRebirthId() == data.resultHeroId)
            mask.SetActive(true);
        else
            mask.SetActive(false);

        refreshNewIcon();
    }

    public void IconButtonClick()
    {
        BaseUIManager<HeroSummonUIManager>.Instance.heroSummonWindow.rebirthWindow.Invalidate_Mix(true, data);
    }

    /// <summary>
    /// Shows the badge when HeroDataHelper reports this recipe can be done now; it reads the stored
    /// data, so Invalidate must set data first.
    /// </summary>
    void refreshNewIcon()
    {
        newIcon.SetActive(HeroDataHelper.Instance.IsPossibleRebirthHero(data));
    }
}
