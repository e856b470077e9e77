/*
 * Shows a hero's level-transcend step and runs it. The step costs Shekel and uses up one other
 * hero picked as material. Invalidate binds the hero. If the hero is not at a transcend level it
 * only shows a mask; otherwise it draws the panel and opens the material list. That list calls
 * SelectHeroStuff, which keeps the single pick in StuffHero and marks it with onIngredient.
 * BustLimitButton checks the pick and the cost, asks for confirmation, sends the request and
 * refreshes the hero screens from the reply.
 */
using System.Collections.Generic;
using UnityEngine;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UI.HeroSelection;
using CodeStage.AntiCheat.ObscuredTypes;

public class BustLimitSlot : MonoBehaviour
{
    private Hero hero;

    /// <summary>
    /// Set on every SelectHeroStuff call; it receives false when the clicked hero was deselected
    /// and true when it was picked.
    /// </summary>
    private System.Action<bool> CallBack; 

    private UILabel successLab;       //재료 돌파 확률 Label
    private UILabel costLab;          //장비 가격 Label
    private UILabel buttonLab;        //돌파 LV / 최대 돌파 Lv
    private GameObject plusObj;
    private UnitIconSlot stuffIcon;
    /// <summary>
    /// Only index 0 is ever read. SelectHeroStuff never lets this list hold more than one hero.
    /// </summary>
    private List<Hero> StuffHero = new List<Hero>();
    private List<Hero> HeroList = new List<Hero>();
    private object mHero;

    private GameObject maskObj;
    private UILabel maskLab;          //돌파 레벨에 도달해야 재료 슬롯 활성화.
    private GameObject buttonMaskObj;
    private LocalizeHelper localHelper;

    private bool _init;
    /// <summary>
    /// Caches child widgets once, by their hierarchy paths. Only Invalidate calls this, so
    /// Invalidate must run before SelectHeroStuff or BustLimitButton touch the cached labels.
    /// </summary>
    private void Init()
    {
        if (_init) return;
        _init = true;

        Transform t = transform;
        successLab = t.Find("Bottom/Success").GetComponent<UILabel>();
        costLab = t.Find("Bottom/Cost/Gold/Label").GetComponent<UILabel>();
        buttonLab = t.Find("Bottom/Button/Label").GetComponent<UILabel>();
        plusObj = t.Find("StuffButton/Plus").gameObject;
        stuffIcon = t.Find("StuffSlot").GetComponent<UnitIconSlot>();
        maskObj = t.Find("Mask").gameObject;
        maskLab = t.Find("Mask/Label").GetComponent<UILabel>();
        buttonMaskObj = t.Find("Bottom/Mask").gameObject;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    /// <summary>
    /// Clears onIngredient on every picked hero before emptying the list, so no hero stays marked
    /// as material after the panel hides. It then closes the material list if one exists.
    /// </summary>
    private void OnDisable()
    {
        for (int i = 0; i < StuffHero.Count; i++)
        {
            StuffHero[i].onIngredient = false;
        }

        StuffHero.Clear();
        if (BaseUIManager<StuffUIManager>.IsInstance)
            BaseUIManager<StuffUIManager>.Instance.DestroyUI();
    }

    public void Invalidate(Hero mHero)
    {
        Init();

        hero = mHero;

        // Below a transcend level, only the mask is shown. Its text is word 1 when the hero is
        // already at max transcend, otherwise word 0. The panel labels and the material list are
        // not refreshed.
        if(!hero.IsTransLevel)
        {            
            maskObj.SetActive(true);

            if (hero.isMaxTranscend)
            {
                maskLab.text = localHelper.GetWord(1);
            }
            else
            {
                maskLab.text = localHelper.GetWord(0);
            }
            return;
        }
        maskObj.SetActive(false);
        InvaildateUI();
        // The plus marker shows only when GetBustLimitList returns at least one candidate for this
        // hero.
        plusObj.SetActive(HeroDataHelper.Instance.GetBustLimitList(mHero, true).Count == 0 ? false : true);
        ShowStuffPopup();
    }

    private void InvaildateUI()
    {
        if (StuffHero.Count > 0)
        {
            // The chance is looked up by grade difference and then scaled by 0.1. For example,
            // hero grade 5 and material grade 4 give index 1; a table value of 750 shows as "75%".
            successLab.text = string.Format("{0} {1}%", LocalizationData.Instance.GetWord(90349), BasisType.HERO_LEVEL_TRANS_SUCCESS_CHANCE.GetInt((int)hero.curGrade - (int)StuffHero[0].curGrade) * 0.1f);
            stuffIcon.gameObject.SetActive(true);
            stuffIcon.InvalidateHero(StuffHero[0]);
            buttonMaskObj.SetActive(false);
        }
        else
        {
            successLab.text = string.Empty;
            stuffIcon.gameObject.SetActive(false);
            // With no material the button mask stays on, so the transcend button cannot be
            // pressed.
            buttonMaskObj.SetActive(true);
        }
        costLab.text = BasisType.HERO_LEVEL_TRANS_BUY_SHECAL.GetInt((int)hero.curLevelTrans).ToString("n0");
        // Shows steps, not raw levels. For example, curLevelTrans 20 with an add-level of 10 and a
        // max of 50 gives "2/5".
        buttonLab.text = string.Format("{0} {1}/{2}", LocalizationData.Instance.GetWord(90350), (int)hero.curLevelTrans / BasisType.HERO_LEVEL_TRANS_ADD_LEVEL.GetInt(), BasisType.HERO_LEVEL_TRANS_MAX.GetInt() / BasisType.HERO_LEVEL_TRANS_ADD_LEVEL.GetInt());
    }

    //돌파재료 선택 했을 경우.
    public void SelectHeroStuff(Hero mHero, System.Action<bool> callback = null)
    {
        CallBack = callback;
        // Clicking the hero that is already picked deselects it.
        if(StuffHero.Contains(mHero))
        {
            mHero.onIngredient = false;
            StuffHero.Remove(mHero);
            if (CallBack != null)
                CallBack(false);
        }
        else
        {
            if (StuffHero.Count == 0)
            {
                mHero.onIngredient = true;
                StuffHero.Add(mHero);
            }
            else if(StuffHero.Count == 1)
            {
                // A new pick replaces the old one, and the old hero's flag is cleared so only one
                // hero stays marked.
                StuffHero[0].onIngredient = false;
                mHero.onIngredient = true;
                StuffHero[0] = mHero;
            }
            if (CallBack != null)
                CallBack(true);
        }            
        InvaildateUI();

        // Passes false so the open material list only refreshes its scroll, letting onIngredient
        // marks redraw without reopening it.
        ShowStuffPopup(false);
    }

    public void BustLimitButton()
    {
        // The checks run in order: a material must be picked (message 110022), Shekel must cover
        // the cost at the current transcend level (message 83055), and the hero must not be at
        // max. Only then is confirmation asked.
        if (StuffHero.Count == 0)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(110022);
            return;
        }
        if(GameDataManager.Instance.userInfo.Shekel < BasisType.HERO_LEVEL_TRANS_BUY_SHECAL.GetInt((int)hero.curLevelTrans))
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83055);
            return;
        }

        if (hero.isMaxLevelTrans) return;

        BasisPopupUIManager.Instance.selectWindow.ShowPopup(84961, (isYes) =>
        {
            if(isYes)
            {
                var sendObj = SFSObject.NewInstance();
                // Key "1" holds the hero being raised and key "2" the material hero, both by
                // NetID.
                sendObj.PutInt("1", (int)hero.NetID);
                sendObj.PutInt("2", (int)StuffHero[0].NetID);

                Protocol.HeroTransendLevel.Send(sendObj, (isSuccess, sfsObject, code, result) =>
                {
                    if (isSuccess)
                    {
                        // The old level is kept so the reply can tell whether the level actually
                        // rose.
                        int BeforeLevelTrans = (int)hero.curLevelTrans;
                        hero.curLevelTrans = (ObscuredInt)sfsObject.GetByte("1");

                        // The reply carries the new Shekel total in "2", which is set directly
                        // rather than subtracted locally.
                        GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Shekel, sfsObject.GetInt("2"));
                        // The material is removed from local hero data and the pick is cleared
                        // whether or not the level changed.
                        HeroDataHelper.Instance.RemoveHero((int)StuffHero[0].NetID);
                        StuffHero.Clear();

                        // If the level rose, the obtain popup opens and closing it returns to the
                        // hero tab. Otherwise message 110024 is formatted with the unchanged
                        // level.
                        if (BeforeLevelTrans != (int)hero.curLevelTrans)
                        {
                            BaseUIManager<PopupUIManager>.Instance.obtainWindow.ShowWindow(ObtainPopupType.LevelTranscend, hero, (int)hero.curGrade, () =>
                            {
                                BaseUIManager<HeroUIManager>.Instance.window.HeroTabButton();
                            });
                        }
                        else
                        {
                            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(string.Format(LocalizationData.Instance.GetWord(110024), hero.curLevelTrans));
                        }

                        // The selection window, hero window, profile and tabs are refreshed so
                        // they all show the updated hero.
                        BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero = hero;
                        BaseUIManager<HeroUIManager>.Instance.window.HeroInit();
                        BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.Invaildate_Protfile();
                        BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.Invalidate_Tab(false);
                    }
                });
            }
        });
    }

    /// <summary>
    /// True opens the material list filtered for this hero. False only refreshes an existing list
    /// and never creates one.
    /// </summary>
    public void ShowStuffPopup(bool isShow = true)
    {
        if(isShow)
        {
            BaseUIManager<StuffUIManager>.Instance.window.Invaildate(UnitLists.BustLimit, hero);
        }
        else if(BaseUIManager<StuffUIManager>.IsInstance)
        {
            BaseUIManager<StuffUIManager>.Instance.window.ScrollRefrash();
        }
    }
}
