/*
 * Level-transcends a hero by consuming one other hero of the same group. ShowUI builds the
 * candidate list from every owned hero and feeds it to the CUIListView through the two callbacks;
 * it also shows the main hero and the shekel cost. SelectHeroStuff keeps at most one material in
 * StuffHero and mirrors the choice in each hero's onIngredient flag. LevelTransButton checks the
 * selection and cost and sends both NetIDs to the server. On success it applies the reply, then
 * either leaves the screen at max level trans or rebuilds the list and slots.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using UI.HeroSelection;
using UnityEngine;

public class HeroLevelTransWindow : MonoBehaviour
{
    private List<KeyValuePair<int, Hero>> HeroList = new List<KeyValuePair<int, Hero>>();
    /// <summary>
    /// Holds zero or one material hero; index 0 is the one sent to the server.
    /// </summary>
    private List<Hero> StuffHero = new List<Hero>();
    private Hero mHero;
    private Action<bool> CallBack;


    private UnitIcon mainHero;
    private UnitIcon subHero;
    private UILabel goodsPointLab;
    private UILabel successLab;

    public CUIListView ItemList;

    private LocalizeHelper localHelper;

    private bool byLevel;
    private bool ascGrade = true;
    private bool ascLevel = true;

    private bool isInit = false;

    private void Init()
    {
        // Show calls can repeat, so the lookups and callback wiring run only once.
        if (isInit)
            return;

        isInit = true;

        Transform ui = transform;
        mainHero = ui.Find("Info/MainHero").GetComponent<UnitIcon>();
        subHero = ui.Find("Info/SubHero").GetComponent<UnitIcon>();
        goodsPointLab = ui.Find("Info/Button/GoodsPoint/Label").GetComponent<UILabel>();
        successLab = ui.Find("Info/Success").GetComponent<UILabel>();
        // The callbacks must be set before ItemList.Init, which ShowUI calls next.
        ItemList.OnUpdateItem = OnUpdateHeroItem;
        ItemList.OnGetItemCount = OnGetHeroItemCount;
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowUI(Hero h)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");
        GameManager.Instance.AddUI(CloseEvent);
        gameObject.SetActive(true);
        mHero = h;
        Init();
        // SetHeroList must run before ItemList.Init, because the item count callback reads
        // HeroList.Count.
        SetHeroList();
        ItemList.Init(true);
        MainHeroInvaildate();
        SubHeroInvaildate();
    }

    private void MainHeroInvaildate()
    {
        mainHero.SetHeroIcon(mHero);
        // The cost is looked up by the current level trans and formatted with "n0" as a whole
        // number with group separators, for example 12000 as "12,000".
        goodsPointLab.text = BasisType.HERO_LEVEL_TRANS_BUY_SHECAL.GetInt(mHero.curLevelTrans).ToString("n0");
    }

    private void SubHeroInvaildate()
    {
        if (StuffHero.Count > 0)
        {
            subHero.gameObject.SetActive(true);
            subHero.SetHeroIcon(StuffHero[0]);
            // The table is indexed by main grade minus material grade, and its value is scaled by
            // 0.1. Example: a table value of 500 shows as 50%.
            successLab.text = string.Format("성공률 {0}%", BasisType.HERO_LEVEL_TRANS_SUCCESS_CHANCE.GetInt((int)mHero.curGrade - (int)StuffHero[0].curGrade) * 0.1f);
        }
        else
        {
            subHero.gameObject.SetActive(false);
        }
    }

    private void SetHeroList()
    {
        HeroList.Clear();
        foreach (KeyValuePair<int, Hero> item in HeroDataHelper.Instance.GetHeroDic())
        {
            // Candidates share the main hero's group_id and exclude the main hero itself, heroes
            // in a collection, equipped heroes, and the leader.
            if (item.Value.Data.group_id != mHero.Data.group_id)
                continue;

            if (item.Value.NetID == mHero.NetID)
                continue;

            if (item.Value.isEquipCollection)
                continue;

            if (item.Value.isEquip)
                continue;

            if (item.Value.isLeaderOn)
                continue;

            HeroList.Add(item);
        }

        HeroList.Sort(new HeroSort(byLevel, ascLevel, ascGrade));
    }

    /// <summary>
    /// Picking the selected hero deselects it and reports false. Otherwise the pick becomes the
    /// only material, replacing any previous one, and true is reported. The parameter shadows the
    /// mHero field.
    /// </summary>
    public void SelectHeroStuff(Hero mHero, Action<bool> callback = null)
    {
        CallBack = callback;
        if (StuffHero.Contains(mHero))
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
            else if (StuffHero.Count == 1)
            {
                StuffHero[0].onIngredient = false;
                mHero.onIngredient = true;
                StuffHero[0] = mHero;
            }
            
            if (CallBack != null)
                CallBack(true);
        }
        SubHeroInvaildate();
    }


    public void OnUpdateHeroItem(int index, GameObject go)
    {
        // index is supplied by the list view and is below OnGetHeroItemCount's HeroList.Count.
        Hero mHero = HeroList[index].Value;
        UnitIcon mUnitIcon = go.GetComponent<UnitIcon>();
        mUnitIcon.SetHeroIcon(mHero);
    }

    private void OnDisable()
    {
        // Clears onIngredient on any selected material so the flag does not outlive this screen.
        for (int i = 0; i < StuffHero.Count; i++)
        {
            StuffHero[i].onIngredient = false;
        }
        StuffHero.Clear();
    }

    public int OnGetHeroItemCount()
    {
        return HeroList.Count;
    }

    public void LevelTransButton()
    {
        if (StuffHero.Count == 0)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(110022);
            return;
        }

        // Compares against the same table cost that MainHeroInvaildate displays.
        if (GameDataManager.Instance.userInfo.Shekel < BasisType.HERO_LEVEL_TRANS_BUY_SHECAL.GetInt(mHero.curLevelTrans))
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83055);
            return;
        }

        SFSObject sendData = SFSObject.NewInstance();
        // Key "1" carries the main hero's NetID and key "2" the material's NetID.
        sendData.PutInt("1", (int)mHero.NetID);
        sendData.PutInt("2", (int)StuffHero[0].NetID);
        Protocol.HeroTransendLevel.Send(sendData, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                // The old value is kept so that an unchanged level trans shows the second message
                // instead of the first.
                int lastLevelTrans = mHero.curLevelTrans;
                mHero.curLevelTrans = sfsObject.GetByte("1");
                GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Shekel, sfsObject.GetInt("2"));
                // The material is removed from local hero data before the selection is cleared.
                HeroDataHelper.Instance.RemoveHero((int)StuffHero[0].NetID);
                StuffHero.Clear();

                if (lastLevelTrans != mHero.curLevelTrans)
                {
                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(string.Format(LocalizationData.Instance.GetWord(110023), mHero.curLevelTrans));
                }
                else
                {
                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(string.Format(LocalizationData.Instance.GetWord(110024), mHero.curLevelTrans));
                }

                // At max level trans the screen leaves through BackUI and skips the rebuild.
                if (mHero.isMaxLevelTrans)
                {
                    GameManager.Instance.BackUI();
                    return;
                }

                SetHeroList();
                ItemList.Init(true);
                MainHeroInvaildate();
                SubHeroInvaildate();
            }
        });

    }

    public void CloseButton()
    {
        // The hero selection window is refreshed with the updated hero before backing out.
        HeroSelectionUIManager.Instance.heroSelectionWindow.SetHeroInfo(mHero, false);
        GameManager.Instance.BackUI();
    }

    public void HelpButton()
    {
    }

    private void CloseEvent()
    {
        HeroLevelTransUIManager.Instance.DestoryUI();
    }
}
