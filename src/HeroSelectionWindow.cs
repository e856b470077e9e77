/*
 * Drives a hero detail screen: it shows one hero's profile, equipment and tabbed panels, and sends
 * equip, unequip, leader-change and team-removal requests to the server, updating local hero and
 * equipment state only inside each success callback. SetHeroInfo is the central refresh: it sets
 * the current hero, recomputes stats, redraws the profile, equipment and active tab, and
 * re-renders the 3D model. Every equipment action calls it again after a successful response, so
 * the whole screen follows local data. The page list from SetPageList lets the left and right page
 * buttons cycle through heroes, fetching detail before each refresh. Awake looks up child panels
 * by fixed transform paths, so the prefab hierarchy must match those names.
 */
using Script.Data;
using CodeStage.AntiCheat.ObscuredTypes;
using SealServerCommon.DataWraper.Hero;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Script.Data.Enum;
using System.Collections.Generic;
using UI.Helper;
using UnityEngine;

public class HeroSelectionWindow : MonoBehaviour
{
    /// <summary>
    /// Top-level tabs. Values 0 to 3 match the four TabGrid buttons by index; Synthesis has no
    /// button of its own and is shown through the upgrade sub-tabs instead.
    /// </summary>
    private enum TabType
    {
        Info = 0,
        SkillInfo = 1,
        Consolidation = 2,
        Transcendence = 3,
        Synthesis = 4,
    }

    /// <summary>
    /// Sub-tabs shown only under the Consolidation tab; each value is an index into
    /// upgradeTabButton and picks one of three slots.
    /// </summary>
    private enum UpgradeTabType
    {
        Upgrade = 0,
        Evolute = 1,
        BustLimit = 2,
    }

    /// <summary>
    /// The hero currently on screen. Every panel refresh and server request reads from it, so it
    /// must be set through SetHeroInfo before other methods run.
    /// </summary>
    public Hero hero;
    private Hero tempHero;

    private LocalizeHelper localHelper;

    private HeroProfileSlot profileSlot;
    public HeroEquipSlot equipSlot;


    private UILabel titleLab;

    private GameObject rightBtnObj;
    private GameObject leftBtnObj;
    private GameObject dispatchMaskObj;

    /// <summary>
    /// Index of the current hero inside pageHero, used by the page buttons for wrap-around paging.
    /// </summary>
    public int pageNum = 0;

    #region tab

    private TabType tabType = TabType.Info;
    /// <summary>
    /// Filled in Awake_Tab from TabGrid/0 to TabGrid/3, in TabType order.
    /// </summary>
    private TabButtonHelper[] tabButton = new TabButtonHelper[4];
    public UI.HeroSelection.HeroInfoSlot heroInfoSlot { get; set; }
    public HeroSkillInfoSlot heroSkillInfoSlot { get; set; }
    public UI.HeroSelection.ConsolidationSlot consolidationSlot { get; set; }
    public BustLimitSlot bustLimitSlot { get; set; }
    public UI.HeroSelection.SynthesisSlot synthesisSlot { get; set; }
    public UI.HeroSelection.TranscendenceSlot transcendenceSlot { get; set; }

    #endregion

    #region upgradeTab

    private GameObject upgradeTabObj;
    private UpgradeTabType upgradeTabType = UpgradeTabType.Upgrade;
    /// <summary>
    /// Filled from UpgradeTabGrid/0 to UpgradeTabGrid/2, in UpgradeTabType order.
    /// </summary>
    private TabButtonHelper[] upgradeTabButton = new TabButtonHelper[3];

    #endregion

    #region equipment_inven

    public ItemList EquipmentList;
    private int saveIndex = 0;
    private List<Equipment> EquipList = new List<Equipment>();
    public UI.HeroSelection.EquipInfoSlot equipInfoSlot { get; private set; }

    #endregion



    /// <summary>
    /// Heroes the page buttons cycle through; replaced by reference in SetPageList, not copied.
    /// </summary>
    List<Hero> pageHero = new List<Hero>();

    /// <summary>
    /// Wires up the tab and sub-tab buttons before the other child slots, then localizes the
    /// labels. If a CombiUIManager instance exists, only its window is hidden; the
    /// OccupationUIManager window is hidden only when no combi instance exists.
    /// </summary>
    private void Awake()
    {
        Awake_Tab();
        Awake_UpgradeTab();
        Awake_Inven();

        // These lookups use fixed child names, so renaming a child in the prefab makes Find return
        // null and throws here.
        profileSlot = transform.Find("Profile").GetComponent<HeroProfileSlot>();
        equipSlot = transform.Find("Equip").GetComponent<HeroEquipSlot>();
        equipInfoSlot = transform.Find("EquipInfo").GetComponent<UI.HeroSelection.EquipInfoSlot>();
        equipInfoSlot.Init();

        titleLab = transform.Find("TopAnchor/BackButton/Label").GetComponent<UILabel>();


        rightBtnObj = transform.Find("RightButton").gameObject;
        leftBtnObj = transform.Find("LeftButton").gameObject;
        dispatchMaskObj = transform.Find("DispatchMask").gameObject;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
        
        if (BaseUIManager<CombiUIManager>.IsInstance)
        {
            //콤비 변환중에는 보이지 않아야 한다.
            BaseUIManager<CombiUIManager>.Instance.combiWindow.HideWindow();
        }
        else if (BaseUIManager<OccupationUIManager>.IsInstance)
        {
            BaseUIManager<OccupationUIManager>.Instance.window.HideUI();
        }
    }
    /// <summary>
    /// Notifies any subscriber of the static IngredientStateEvent whenever this window is disabled,
    /// whether through HideWindow, SetActive(false) or destruction. Nothing is sent if the event
    /// has no subscribers.
    /// </summary>
    private void OnDisable()
    {
        if (UnitIconSlot.IngredientStateEvent != null)
        {
            UnitIconSlot.IngredientStateEvent();
        }
    }

    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the list used for paging and finds the current hero's position in it by NetID. hero
    /// must already be set, because its NetID is read. If no entry matches, pageNum keeps its old
    /// value. index selects the localized title word; the inline note gives 0 for the normal view
    /// and 1 for dispatch.
    /// </summary>
    public void SetPageList(List<Hero> herolist, int index = 0/*일반 : 0 ,파견 : 1*/)
    {
        pageHero = herolist;
        for (int i = 0; i < pageHero.Count; i++)
        {
            if (hero.NetID == pageHero[i].NetID)
            {
                pageNum = i;
                break;
            }
        }

        titleLab.text = localHelper.GetWord(index);
    }

    /// <summary>
    /// Central refresh. It assigns the hero, recomputes final stats, then redraws the profile,
    /// equipment and tab panels, in that order, so every panel sees the renewed stats. When a
    /// DispatchUIManager instance exists, stats are renewed with HeroSettingType.None instead of
    /// the current setting type. Adventure heroes get the dispatch mask. Visit mode switches the
    /// title to word 5 and hides both arrow buttons; a later call without isVisit does not show
    /// them again.
    /// </summary>
    public void SetHeroInfo(Hero mHero, bool isVisit = false)
    {
        hero = mHero;

        //파견 중...인 경우 스탯이 전투부분과 상이해짐. 강제로 갱신처리하도록 한다.
        if (BaseUIManager<DispatchUIManager>.IsInstance == false)
            hero.ForceRenewFinalStat(GameDataManager.Instance.GetHeroSettingType());
        else
            hero.ForceRenewFinalStat(HeroSettingType.None);

        Invaildate_Protfile();
        Invaildate_Equip();
        Invalidate_Tab();
        if (mHero.IsAdventure)
            dispatchMaskObj.SetActive(true);
        else
            dispatchMaskObj.SetActive(false);

        if (isVisit == true)
        {
            titleLab.text = localHelper.GetWord(5);
            rightBtnObj.SetActive(false);
            leftBtnObj.SetActive(false);
        }

        // Re-renders the hero model and replays its win motion on every refresh, including
        // refreshes after each equip change.
        NonCreateSingleton<GameManager>.Instance.RenderHero(hero, false);
        NonCreateSingleton<GameManager>.Instance.StartWinMotion();
    }

    public void Invaildate_Protfile()
    {
        profileSlot.Invalidate(hero);
    }

    public void Invaildate_Equip()
    {
        equipSlot.Invalidate(hero);
    }

    //뒤로가기 버튼
    public void BackButton()
    {
        BaseUIManager<PopupUIManager>.Instance.skillInfoWindow.HideUI();
        EquipmentDataHelper.Instance.RemoveNewMark();
        BaseUIManager<HeroSelectionUIManager>.Instance.DestoryUI();
        HeroDataHelper.Instance.HeroListRefrash();
    }

    //해소 버튼
    public void WalkingPapersButtonClick()
    {
        //튜토리얼 중
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;

        bool isEquipmentEquip = false;
        for (int i = 0; i < hero.equipment.Length; i++)
        {
            if (hero.equipment[i] != null)
            {
                isEquipmentEquip = true;
                break;
            }
        }

        if (isEquipmentEquip == true || hero.isEquip == true || hero.isLeaderOn)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83015);
            return;
        }

        BaseUIManager<PopupUIManager>.Instance.dissolveWindow.ShowPopup(hero);
    }

    //캐릭터 해소
    public void DecomposeCompleteUI()
    {
        BackButton();
    }

    //미리보기 버튼
    public void PreviewButtonClick()
    {
        Globals.isTestMap = true;
        NonCreateSingleton<GameManager>.Instance.stage = StageDataHelper.Instance.GetStageByMixID(1);
        LoadingManager.Load("TestMap", LoaingType.Simple, () =>
        {
            TownUIManager.Instance.DestotryUI();
            BaseUIManager<HeroSelectionUIManager>.Instance.DestoryUI();
            BaseUIManager<Seat3UIManeger>.Instance.Destory();
        });
    }

    //도움말 버튼
    public void HelpButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73012);
    }

    public void ComboButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.comboInfoPopup.ShowWindow(hero);
    }

    //평가버튼
    public void EvaluationButtonClick()
    {
        BaseUIManager<HeroScoreUIManager>.Instance.heroScoreWindow.ShowWindow((int)hero.ID);
    }

    /// <summary>
    /// 영웅 리더변경
    /// </summary>
    public void LeaderButton()
    {
        //튜토리얼 중
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;
        
        var popup = LocalizationData.Instance.GetPopupWord(83013);
        var message = string.Format(LocalizationData.Instance.GetWord(110104), LocalizationData.Instance.GetWord(hero.Data.nameCode));
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(popup.title, message, popup.pivot, (isYes) =>
        {
            if (isYes == false)
                return;

            var param = SFSObject.NewInstance();
            param.PutInt("1", (int)hero.NetID);
            Protocol.ChangeGuildRoomHero.Send(param, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess == false)
                    return;

                int mIdx = sfsObject.GetInt("1");
                int mHeroId = sfsObject.GetInt("2");
                int mHeroNetId = sfsObject.GetInt("3");
                GameDataManager.Instance.userInfo.LeaderID = (ObscuredInt)mHeroNetId;
                TownUIManager.Instance.topMenuWindow.SetIcon();

                NonCreateSingleton<MultiManager>.Instance.MultiCharDatas[mIdx].heroId = mHeroId;
                NonCreateSingleton<MultiManager>.Instance.MultiCharDatas[mIdx].heroNetId = mHeroNetId;
                NonCreateSingleton<MultiManager>.Instance.CreateHeroMine(NonCreateSingleton<MultiManager>.Instance.MultiCharDatas[mIdx]);

                if (BaseUIManager<HeroUIManager>.IsInstance)
                    BaseUIManager<HeroUIManager>.Instance.window.HeroInit();
            });

        }, 0, true, string.Empty);
    }

    /// <summary>
    /// 부대전체 장착해제
    /// </summary>
    public void UnEquipAllHeroButton()
    {
        var popup = LocalizationData.Instance.GetPopupWord(84909);
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(popup.title, popup.info, popup.pivot, (isYes) =>
        {
            if (isYes == false)
                return;

            if (hero.isSeat3)
            {
                for (int i = 0; i < 3; i++)
                    UnEquipHeroSeat3(i, (int)hero.NetID, (isOk) =>
                    {
                        if (isOk == false)
                            return;
                    });
            }

            if (hero.isSeat6)
            {
                UnEquipHeroSeat6((int)hero.NetID, (isOk) =>
                {
                    if (isOk == false)
                        return;
                });
            }
            
        }, 0, false, string.Empty);
    }
    /// <summary>
    /// Finds the hero's position among the team's three slots; if absent, it reports success with
    /// no request. The request rebuilds the six-entry setting list: slots 0 to 2 come from the
    /// team, 3 and 4 are -1, 5 is the pet, and the hero's own slot is then set to -1. Example: team
    /// [11, 25, 40] and id 25 give [11, -1, 40, -1, -1, pet]. On a failed response the callback is
    /// never called.
    /// </summary>
    private void UnEquipHeroSeat3(int teamIndex, int id, System.Action<bool> callback)
    {
        int index = -1;
        for (int i = 0; i < 3; i++)
        {
            if (id == GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i])
            {
                index = i;
                break;
            }
        }
        if (index == -1)
        {
            callback(true);
            return;
        }

        var param = SFSObject.NewInstance();

        HeroSettingDataObject heroSettingDataObject = new HeroSettingDataObject();
        heroSettingDataObject.SettingIdx = (byte)teamIndex;
        heroSettingDataObject.SettingIdxList = new int[6];
        for (int i = 0; i < 3; i++)
            heroSettingDataObject.SettingIdxList[i] = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[i];
        heroSettingDataObject.SettingIdxList[3] = -1;
        heroSettingDataObject.SettingIdxList[4] = -1;
        heroSettingDataObject.SettingIdxList[5] = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipPet;
        heroSettingDataObject.SettingIdxList[index] = -1;

        param.PutSFSObject("6", heroSettingDataObject.ToSFSObject());

        Protocol.ChangeHeroSetting.Send(param, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess == false)
                return;

            // CheckHeroEquip runs before the local slot is cleared, so the slot being removed
            // still counts toward its total.
            HeroDataHelper.Instance.GetHero(id).isSeat3 = this.CheckHeroEquip(id);
            // The local 3-slot entry is cleared to 0, while the 6-slot removal below writes -1.
            GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex).EquipHeroList[index] = 0;

            callback(true);
        });


    }

    /// <summary>
    /// Scans all three 3-slot teams and returns true as soon as id is found a second time. Example:
    /// id 25 in team 0 slot 1 and team 2 slot 0 gives true; a single occurrence gives false.
    /// </summary>
    private bool CheckHeroEquip(int id)
    {
        int equipCount = 0;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (GameDataManager.Instance.userInfo.teamInfo[i].EquipHeroList[j] == id)
                {
                    equipCount++;
                    if (equipCount > 1)
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same as UnEquipHeroSeat3 for the 5-slot team, which is sent with SettingIdx 3. Slots 0 to 4
    /// come from teamSixInfo and the pet goes in slot 5. Example: [7, 25, 9, 3, 14] with id 25
    /// gives [7, -1, 9, 3, 14, pet]. On success isSeat6 is set false and the slot becomes -1.
    /// </summary>
    private void UnEquipHeroSeat6(int id, System.Action<bool> callback)
    {
        int index = -1;
        for (int i = 0; i < 5; i++)
        {
            if (id == GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i])
            {
                index = i;
                break;
            }
        }

        if (index == -1)
        {
            callback(true);
            return;
        }

        var param = SFSObject.NewInstance();

        HeroSettingDataObject heroSettingDataObject = new HeroSettingDataObject();
        heroSettingDataObject.SettingIdx = (byte)3;
        heroSettingDataObject.SettingIdxList = new int[6];
        for (int i = 0; i < 5; i++)
            heroSettingDataObject.SettingIdxList[i] = GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i];
        heroSettingDataObject.SettingIdxList[5] = GameDataManager.Instance.userInfo.teamSixInfo.EquipPet;
        heroSettingDataObject.SettingIdxList[index] = -1;

        param.PutSFSObject("6", heroSettingDataObject.ToSFSObject());

        Protocol.ChangeHeroSetting.Send(param, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess == false)
                return;

            HeroDataHelper.Instance.GetHero(id).isSeat6 = false;
            GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[index] = -1;

            callback(true);
        });
    }

    /// <summary>
    /// Forwards the left-arrow click to the Battle3 window if it exists, otherwise to the Battle6
    /// window. If neither instance exists, nothing happens.
    /// </summary>
    public void LeftButtonClick()
    {
        if (BaseUIManager<Battle3UIManager>.IsInstance)
        {
            BaseUIManager<Battle3UIManager>.Instance.battl3Window.LeftButtonClick();
        }
        else if (BaseUIManager<Battle6UIManager>.IsInstance)
        {
            BaseUIManager<Battle6UIManager>.Instance.battl6Window.LeftButtonClick();
        }
    }
    /// <summary>
    /// Mirror of LeftButtonClick for the right arrow, with the same Battle3-first priority.
    /// </summary>
    public void RightButtonClick()
    {
        if (BaseUIManager<Battle3UIManager>.IsInstance)
        {
            BaseUIManager<Battle3UIManager>.Instance.battl3Window.RightButtonClick();
        }
        else if (BaseUIManager<Battle6UIManager>.IsInstance)
        {
            BaseUIManager<Battle6UIManager>.Instance.battl6Window.RightButtonClick();
        }
    }

    //튜토리얼용 이벤트 생성
    public GameObject GetSelectIcon(SelectIconType sit, out Vector3 pos, out Vector3 localScale)
    {
        GameObject obj = null;

        switch (sit)
        {
            case SelectIconType.UI_Leader:
                obj = transform.Find("HeroInfo/BottomButtons/1").gameObject;
                break;
            case SelectIconType.UI_Dissolve:
                obj = transform.Find("HeroInfo/TopButtons/1").gameObject;
                break;
        }

        pos = obj.transform.position;
        localScale = obj.transform.localScale;
        return obj;
    }

    //********** Tab **********

    private void Awake_Tab()
    {
        Transform root = this.transform;
        for (int i = 0; i < 4; ++i)
        {
            tabButton[i] = root.Find(string.Format("TabGrid/{0}", i)).GetComponent<TabButtonHelper>();
        }

        heroInfoSlot = root.Find("Info").GetComponent<UI.HeroSelection.HeroInfoSlot>();
        heroSkillInfoSlot = root.Find("SkillInfo").GetComponent<HeroSkillInfoSlot>();
        consolidationSlot = root.Find("Consolidation").GetComponent<UI.HeroSelection.ConsolidationSlot>();
        bustLimitSlot = root.Find("BustLimit").GetComponent<BustLimitSlot>();
        synthesisSlot = root.Find("Synthesis").GetComponent<UI.HeroSelection.SynthesisSlot>();
        transcendenceSlot = root.Find("Transcendence").GetComponent<UI.HeroSelection.TranscendenceSlot>();
    }

    /// <summary>
    /// Resets the sub-tab to Upgrade on every call, so any SetHeroInfo refresh returns the
    /// Consolidation tab to its first sub-tab. Tabs 2 and 3 are masked while a Training or Dispatch
    /// UI manager exists. Otherwise only tab 3 is masked, and only once curTranscend equals the
    /// configured maximum transcend count.
    /// </summary>
    public void Invalidate_Tab(bool ignoreRenewInven = false)
    {
        upgradeTabType = UpgradeTabType.Upgrade;

        if (BaseUIManager<TrainingUIManager>.IsInstance ||
            BaseUIManager<DispatchUIManager>.IsInstance)
        {
            tabButton[2].Invalidate_Mask(true);
            tabButton[3].Invalidate_Mask(true);
        }
        else
        {
            tabButton[3].Invalidate_Mask(hero.curTranscend == BasisType.TRANS_MAX_COUNT.GetInt(-1));
        }

        for (int i = 0; i < 4; ++i)
        {
            tabButton[i].Enable(i == (int)tabType);
        }

        // Tab 2's new mark combines evolution and trans-level readiness, which are shown
        // separately on sub-tabs 1 and 2.
        tabButton[1].Invalidate_New(hero.CanSkillLevelUp1 || hero.CanSkillLevelUp2);
        tabButton[2].Invalidate_New(hero.CanEvolution || hero.CanTransLevel);
        tabButton[3].Invalidate_New(hero.CanTrans);

        // All six slots are hidden first so that exactly one panel is visible after the switch.
        // Synthesis and BustLimit are shown only through the Consolidation tab's sub-tabs.
        heroInfoSlot.gameObject.SetActive(false);
        heroSkillInfoSlot.gameObject.SetActive(false);
        transcendenceSlot.gameObject.SetActive(false);
        consolidationSlot.gameObject.SetActive(false);
        synthesisSlot.gameObject.SetActive(false);
        bustLimitSlot.gameObject.SetActive(false);

        upgradeTabObj.SetActive(tabType == TabType.Consolidation);

        switch (tabType)
        {
            case TabType.Info:
                heroInfoSlot.gameObject.SetActive(true);
                heroInfoSlot.Invalidate(hero);
                break;

            case TabType.SkillInfo:
                heroSkillInfoSlot.gameObject.SetActive(true);
                heroSkillInfoSlot.Invalidate(hero);
                break;

            case TabType.Consolidation:
                Invaildate_UpgradeTab();
                break;

            case TabType.Transcendence:
                transcendenceSlot.gameObject.SetActive(true);
                transcendenceSlot.Invalidate(hero);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// The index arrives as a string from the UI button and is parsed to a TabType. Clicking the
    /// already active tab does nothing; any other value triggers a full tab refresh.
    /// </summary>
    public void TabButtonClick(string _index)
    {
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;


        int index = int.Parse(_index);
        if (index == (int)tabType)
        {
            return;
        }

        {
            tabType = (TabType)index;
            Invalidate_Tab();
        }
    }

    /// <summary>
    /// 이전영웅보기 버튼
    /// </summary>
    public void LeftPageButton()
    {
        if (pageHero.Count <= 1)
            return;
        
        if (pageNum - 1 < 0)
            pageNum = pageHero.Count - 1;
        else
            pageNum--;

        HeroDataHelper.Instance.GetHeroDetailInfo((int)pageHero[pageNum].NetID, () =>
        {
            SetHeroInfo(pageHero[pageNum]);
        });
    }

    /// <summary>
    /// 다음영웅보기 버튼
    /// </summary>
    public void RightPageButton()
    {
        if (pageHero.Count <= 1)
            return;

        if (pageNum + 1 >= pageHero.Count)
            pageNum = 0;
        else
            pageNum++;

        HeroDataHelper.Instance.GetHeroDetailInfo((int)pageHero[pageNum].NetID, () =>
        {
            SetHeroInfo(pageHero[pageNum]);
        });
    }

    //********** UpgradeTab **********

    private void Awake_UpgradeTab()
    {
        Transform root = this.transform;
        upgradeTabObj = root.Find("UpgradeTabGrid").gameObject;
        for (int i = 0; i < 3; ++i)
        {
            upgradeTabButton[i] = root.Find(string.Format("UpgradeTabGrid/{0}", i)).GetComponent<TabButtonHelper>();
        }
    }

    /// <summary>
    /// Parses the sub-tab index from the button's string and ignores a click on the sub-tab that is
    /// already active.
    /// </summary>
    public void UpgradeTabButtonClick(string _index)
    {
        int index = int.Parse(_index);
        if (index == (int)upgradeTabType)
        {
            return;
        }

        {
            upgradeTabType = (UpgradeTabType)index;
            Invaildate_UpgradeTab();
        }
    }

    /// <summary>
    /// Highlights the chosen sub-tab, sets new marks from CanEvolution (sub-tab 1) and
    /// CanTransLevel (sub-tab 2), hides the three upgrade slots, and shows only the slot for
    /// upgradeTabType.
    /// </summary>
    private void Invaildate_UpgradeTab()
    {
        for (int i = 0; i < 3; ++i)
        {
            upgradeTabButton[i].EnableByObject(i == (int)upgradeTabType);
        }

        upgradeTabButton[1].Invalidate_New(hero.CanEvolution);
        upgradeTabButton[2].Invalidate_New(hero.CanTransLevel);

        consolidationSlot.gameObject.SetActive(false);
        synthesisSlot.gameObject.SetActive(false);
        bustLimitSlot.gameObject.SetActive(false);

        if (upgradeTabType == UpgradeTabType.Upgrade)
        {
            consolidationSlot.gameObject.SetActive(true);
            consolidationSlot.Invalidate(hero);
        }
        else if (upgradeTabType == UpgradeTabType.Evolute)
        {
            synthesisSlot.gameObject.SetActive(true);
            synthesisSlot.Invalidate(hero);
        }
        else if (upgradeTabType == UpgradeTabType.BustLimit)
        {
            bustLimitSlot.gameObject.SetActive(true);
            bustLimitSlot.Invalidate(hero);
        }
    }

    //********** Inven **********

    private void Awake_Inven()
    {
    }

    #region event


    //슬롯 버튼 클릭 이벤트
    public void EquipSlotButtonClick(string _index)
    {
        // The string is parsed as the numeric value of E_EquipmentParts; the info panel shows that
        // part and the matching equip slot is marked as checked.
        E_EquipmentParts _equipParts = (E_EquipmentParts)int.Parse(_index);

        equipInfoSlot.ShowSlot(_equipParts);

        equipSlot.SetCheck(_equipParts.ToInt());

    }

    private SFSObject RemovalEquip()
    {
        var param = SFSObject.NewInstance();

        int[] equipNetIdList = new int[hero.equipment.Length];

        for (int i = 0; i < hero.equipment.Length; i++)
        {
            if (hero.equipment[i] == null)
                equipNetIdList[i] = -1;
            else
                equipNetIdList[i] = (int)hero.equipment[i].NetID;
        }

        equipNetIdList[saveIndex] = -1;


        param.PutInt("1", (int)hero.NetID);
        param.PutIntArray("2", equipNetIdList);

        return param;
    }



    /// <summary>
    /// 자동장착 버튼 클릭
    /// </summary>
    public void AutoEquipButtonClick()
    {
        EquipmentDataHelper.Instance.RemoveNewMark();

        SFSObject param = SFSObject.NewInstance();
        SFSArray equipList = new SFSArray();

        Equipment head = GetBestEquipByParts(Script.Data.Enum.E_EquipmentParts.Head);
        if (head != null)
        {
            if (hero.equipment[0] == null || head.FightPoint > hero.equipment[0].FightPoint)
            {
                SFSObject reward = new SFSObject();
                reward.PutByte("1", (byte)(int)head.Data.Parts);
                reward.PutInt("2", (int)head.NetID);
                equipList.AddSFSObject(reward);
            }
            else
                head = null;
        }

        Equipment Body = GetBestEquipByParts(Script.Data.Enum.E_EquipmentParts.Body);
        if (Body != null)
        {
            if (hero.equipment[1] == null || Body.FightPoint > hero.equipment[1].FightPoint)
            {
                SFSObject reward = new SFSObject();
                reward.PutByte("1", (byte)(int)Body.Data.Parts);
                reward.PutInt("2", (int)Body.NetID);
                equipList.AddSFSObject(reward);
            }
            else
                Body = null;
        }

        Equipment Weapon = GetBestEquipByParts(Script.Data.Enum.E_EquipmentParts.Weapon);
        if (Weapon != null)
        {
            if (hero.equipment[2] == null || Weapon.FightPoint > hero.equipment[2].FightPoint)
            {
                SFSObject reward = new SFSObject();
                reward.PutByte("1", (byte)(int)Weapon.Data.Parts);
                reward.PutInt("2", (int)Weapon.NetID);
                equipList.AddSFSObject(reward);
            }
            else
                Weapon = null;
        }

        Equipment Access = GetBestEquipByParts(Script.Data.Enum.E_EquipmentParts.Access);
        if (Access != null)
        {
            if (hero.equipment[3] == null || Access.FightPoint > hero.equipment[3].FightPoint)
            {
                SFSObject reward = new SFSObject();
                reward.PutByte("1", (byte)(int)Access.Data.Parts);
                reward.PutInt("2", (int)Access.NetID);
                equipList.AddSFSObject(reward);
            }
            else
                Access = null;
        }

        // Slot indices are fixed here: 4 is wing, 6 attack relic, 5 defence relic and 7 support
        // relic, matching the indices the callback writes back.
        Equipment Wing = null;
        if (hero.canEquipWing)
        {
            Wing = GetBestEquipByParts(Script.Data.Enum.E_EquipmentParts.Wing);
            if (Wing != null)
            {
                if (hero.equipment[4] == null || Wing.FightPoint > hero.equipment[4].FightPoint)
                {
                    SFSObject reward = new SFSObject();
                    reward.PutByte("1", (byte)(int)Wing.Data.Parts);
                    reward.PutInt("2", (int)Wing.NetID);
                    equipList.AddSFSObject(reward);
                }
                else
                    Wing = null;
            }
        }

        Equipment Relic_Attack = null;
        if (hero.canEquipAttackRelic)
        {
            Relic_Attack = GetBestEquipByParts(Script.Data.Enum.E_EquipmentParts.Relic_Attack);
            if (Relic_Attack != null)
            {
                if (hero.equipment[6] == null || Relic_Attack.FightPoint > hero.equipment[6].FightPoint)
                {
                    SFSObject reward = new SFSObject();
                    reward.PutByte("1", (byte)(int)Relic_Attack.Data.Parts);
                    reward.PutInt("2", (int)Relic_Attack.NetID);
                    equipList.AddSFSObject(reward);
                }
                else
                    Relic_Attack = null;
            }
        }

        Equipment Relic_Defence = null;
        if (hero.canEquipDefendRelic)
        {
            Relic_Defence = GetBestEquipByParts(Script.Data.Enum.E_EquipmentParts.Relic_Defence);
            if (Relic_Defence != null)
            {
                if (hero.equipment[5] == null || Relic_Defence.FightPoint > hero.equipment[5].FightPoint)
                {
                    SFSObject reward = new SFSObject();
                    reward.PutByte("1", (byte)(int)Relic_Defence.Data.Parts);
                    reward.PutInt("2", (int)Relic_Defence.NetID);
                    equipList.AddSFSObject(reward);
                }
                else
                    Relic_Defence = null;
            }
        }

        Equipment Relic_Support = null;
        if (hero.canEquipSupportRelic)
        {
            Relic_Support = GetBestEquipByParts(Script.Data.Enum.E_EquipmentParts.Relic_Support);
            if (Relic_Support != null)
            {
                if (hero.equipment[7] == null || Relic_Support.FightPoint > hero.equipment[7].FightPoint)
                {
                    SFSObject reward = new SFSObject();
                    reward.PutByte("1", (byte)(int)Relic_Support.Data.Parts);
                    reward.PutInt("2", (int)Relic_Support.NetID);
                    equipList.AddSFSObject(reward);
                }
                else
                    Relic_Support = null;
            }
        }

        if (equipList.Size() == 0)
        {
            return;
        }
        // The fight point is recorded before the request; ShowFightPointChange is called in the
        // callback after local equipment has changed.
        GameDataManager.Instance.SaveBeforeFightPoint(false);

        param.PutInt("1", (int)hero.NetID);
        param.PutSFSArray("2", equipList);

        // Local state changes only on success. For each part that was sent, the replaced item is
        // marked unequipped, both through EquipmentDataHelper's lookup and on the hero's own
        // reference. Then the new item is bound to the hero and its new flag is cleared.
        // SetHeroInfo then redraws everything.
        Protocol.SetHeroEquip.Send(param, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess == false)
                return;
            if (head != null)
            {
                //대체된 장비 장착해제 처리
                if (hero.equipment[0] != null)
                {
                    EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[0].NetID).isEquip = false;
                    hero.equipment[0].isEquip = false;
                    hero.equipment[0] = null;
                }
                head.HeroId = (int)hero.NetID;
                head.isEquip = true;
                head.isNew = false;
                hero.equipment[0] = head;
            }

            if (Body != null)
            {
                //대체된 장비 장착해제 처리
                if (hero.equipment[1] != null)
                {
                    EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[1].NetID).isEquip = false;
                    hero.equipment[1].isEquip = false;
                    hero.equipment[1] = null;
                }
                Body.HeroId = (int)hero.NetID;
                Body.isEquip = true;
                Body.isNew = false;
                hero.equipment[1] = Body;
            }

            if (Weapon != null)
            {
                //대체된 장비 장착해제 처리
                if (hero.equipment[2] != null)
                {
                    EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[2].NetID).isEquip = false;
                    hero.equipment[2].isEquip = false;
                    hero.equipment[2] = null;
                }
                Weapon.HeroId = (int)hero.NetID;
                Weapon.isEquip = true;
                Weapon.isNew = false;
                hero.equipment[2] = Weapon;
            }

            if (Access != null)
            {
                //대체된 장비 장착해제 처리
                if (hero.equipment[3] != null)
                {
                    EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[3].NetID).isEquip = false;
                    hero.equipment[3].isEquip = false;
                    hero.equipment[3] = null;
                }
                Access.HeroId = (int)hero.NetID;
                Access.isEquip = true;
                Access.isNew = false;
                hero.equipment[3] = Access;
            }

            if (Wing != null)
            {
                //대체된 장비 장착해제 처리
                if (hero.equipment[4] != null)
                {
                    EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[4].NetID).isEquip = false;
                    hero.equipment[4].isEquip = false;
                    hero.equipment[4] = null;
                }
                Wing.HeroId = (int)hero.NetID;
                Wing.isEquip = true;
                Wing.isNew = false;
                hero.equipment[4] = Wing;
            }


            if (Relic_Attack != null)
            {
                //대체된 장비 장착해제 처리
                if (hero.equipment[6] != null)
                {
                    EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[6].NetID).isEquip = false;
                    hero.equipment[6].isEquip = false;
                    hero.equipment[6] = null;
                }
                Relic_Attack.HeroId = (int)hero.NetID;
                Relic_Attack.isEquip = true;
                Relic_Attack.isNew = false;
                hero.equipment[6] = Relic_Attack;
            }

            if (Relic_Defence != null)
            {
                //대체된 장비 장착해제 처리
                if (hero.equipment[5] != null)
                {
                    EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[5].NetID).isEquip = false;
                    hero.equipment[5].isEquip = false;
                    hero.equipment[5] = null;
                }
                Relic_Defence.HeroId = (int)hero.NetID;
                Relic_Defence.isEquip = true;
                Relic_Defence.isNew = false;
                hero.equipment[5] = Relic_Defence;
            }

            if (Relic_Support != null)
            {
                //대체된 장비 장착해제 처리
                if (hero.equipment[7] != null)
                {
                    EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[7].NetID).isEquip = false;
                    hero.equipment[7].isEquip = false;
                    hero.equipment[7] = null;
                }
                Relic_Support.HeroId = (int)hero.NetID;
                Relic_Support.isEquip = true;
                Relic_Support.isNew = false;
                hero.equipment[7] = Relic_Support;
            }
            

            SetHeroInfo(hero);
            if (equipInfoSlot.gameObject.activeSelf) equipInfoSlot.ShowSlot(Script.Data.Enum.E_EquipmentParts.None);
            GameDataManager.Instance.ShowFightPointChange(true, false);
            NonCreateSingleton<GameManager>.Instance.RenewHeroEquipEffect(hero);
        });
    }

    /// <summary>
    /// 전체 장착해제 버튼 클릭
    /// </summary>
    public void AllRemovalEquipButtonClick()
    {
        EquipmentDataHelper.Instance.RemoveNewMark();

        var param = SFSObject.NewInstance();
        SFSArray equipList = new SFSArray();

        for (int i = 0; i < hero.equipment.Length; i++)
        {
            if (hero.equipment[i] != null)
            {
                SFSObject reward = new SFSObject();
                reward.PutByte("1", (byte)(int)hero.equipment[i].Data.Parts);
                reward.PutInt("2", 0);
                equipList.AddSFSObject(reward);
            }
        }

        if (equipList.Size() == 0)
        {
            return;
        }

        // check inventory
        if (GameDataManager.Instance.CheckInvenSpace(RewardDataType.Equipment, equipList.Size(), true) == false)
            return;

        GameDataManager.Instance.SaveBeforeFightPoint(false);

        param.PutInt("1", (int)hero.NetID);
        param.PutSFSArray("2", equipList);

        Protocol.SetHeroEquip.Send(param, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess == false)
                return;
            // The loop walks a fixed eight slots, the same eight indices AutoEquipButtonClick
            // writes.
            for (int i = 0; i < 8; i++)
            {
                if (hero.equipment[i] != null)
                {
                    //대체된 장비 장착해제 처리
                    EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[i].NetID).isEquip = false;
                    hero.equipment[i].isEquip = false;
                    hero.equipment[i] = null;
                }
            }

            SetHeroInfo(hero);
            if (equipInfoSlot.gameObject.activeSelf) equipInfoSlot.ShowSlot(Script.Data.Enum.E_EquipmentParts.None);
            GameDataManager.Instance.ShowFightPointChange(true, false);
            NonCreateSingleton<GameManager>.Instance.RenewHeroEquipEffect(hero);
        });
    }



    /// <summary>
    /// 가장 효율좋은 장비중 특정 파츠에 대한 개체 반환
    /// </summary>
    private Equipment GetBestEquipByParts(Script.Data.Enum.E_EquipmentParts parts)
    {

        EquipList.Clear();

        foreach (var item in EquipmentDataHelper.Instance.GetEquipDic())
        {
            if (item.Value.Data.Parts == parts)
            {
                if (item.Value.isEquip == false)
                {
                    if (item.Value.isEquipCollection == false)
                        EquipList.Add(item.Value);
                }
            }
        }



        if (EquipList.Count > 0)
        {
            EquipList.Sort(new EquipmentFightPoinDown());
            return EquipList[0];
        }

        return null;
    }

    /// <summary>
    /// 특정영웅의 장착중인 장비 해제
    /// </summary>
    public void SetUnequipItem(Equipment e)
    {
        // check inventory
        if (GameDataManager.Instance.CheckInvenSpace(RewardDataType.Equipment, 1, true) == false)
            return;

        GameDataManager.Instance.SaveBeforeFightPoint(false);

        var param = SFSObject.NewInstance();
        SFSArray equipList = new SFSArray();
        SFSObject reward = new SFSObject();
        byte index = (byte)(int)e.Data.Parts;
        reward.PutByte("1", index);
        reward.PutInt("2", 0);
        equipList.AddSFSObject(reward);

        param.PutInt("1", (int)hero.NetID);
        param.PutSFSArray("2", equipList);


        Protocol.SetHeroEquip.Send(param, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess == false)
                return;
            e.isEquip = false;
            hero.equipment[(int)index] = null;
            SetHeroInfo(hero);

            equipInfoSlot.ShowSlot(Script.Data.Enum.E_EquipmentParts.None);
            GameDataManager.Instance.ShowFightPointChange(true, false);

            NonCreateSingleton<GameManager>.Instance.RenewHeroEquipEffect(hero);
        });
    }

    /// <summary>
    /// 특정영웅의 장비 교체
    /// </summary>
    public void SetEquipItem(Equipment mEquipment)
    {
        var Popup = LocalizationData.Instance.GetPopupWord(83037);
        if (mEquipment.Data.Parts == E_EquipmentParts.Relic_Attack)
        {
            if (hero.canEquipAttackRelic == false)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83037);
                return;
            }
        }
        else if (mEquipment.Data.Parts == E_EquipmentParts.Relic_Defence)
        {
            if (hero.canEquipDefendRelic == false)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83037);
                return;
            }
        }
        else if (mEquipment.Data.Parts == E_EquipmentParts.Relic_Support)
        {
            if (hero.canEquipSupportRelic == false)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83037);
                return;
            }
        }
        else if (mEquipment.Data.Parts == E_EquipmentParts.Wing && hero.canEquipWing == false)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83037);
            return;
        }




        var param = SFSObject.NewInstance();
        SFSArray equipList = new SFSArray();
        SFSObject reward = new SFSObject();
        byte index = (byte)(int)mEquipment.Data.Parts;
        reward.PutByte("1", index);
        reward.PutInt("2", (int)mEquipment.NetID);
        equipList.AddSFSObject(reward);

        param.PutInt("1", (int)hero.NetID);
        param.PutSFSArray("2", equipList);

        GameDataManager.Instance.SaveBeforeFightPoint(false);

        // On success, the replaced item's record in EquipmentDataHelper is marked unequipped only
        // when its NetID is not 0. The new item is then bound to the hero and the screen
        // refreshes.
        Protocol.SetHeroEquip.Send(param, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess == false)
                return;

            //대체된 장비 장착해제 처리
            if (hero.equipment[(int)index] != null && (int)hero.equipment[(int)index].NetID != 0)
            {
                EquipmentDataHelper.Instance.GetEquipment((int)hero.equipment[(int)index].NetID).isEquip = false;
            }

            mEquipment.HeroId = (int)hero.NetID;
            mEquipment.isEquip = true;
            mEquipment.isNew = false;
            hero.equipment[(int)index] = mEquipment;

            SetHeroInfo(hero);


            equipInfoSlot.ShowSlot(Script.Data.Enum.E_EquipmentParts.None);
            GameDataManager.Instance.ShowFightPointChange(true, false);
            NonCreateSingleton<GameManager>.Instance.RenewHeroEquipEffect(hero);
        });
    }


    #endregion

    #region skillLevel

    /// <summary>
    /// Opens the skill level-up window for the current hero, passing 1 as its second argument.
    /// </summary>
    public void SkillLevelUpButton()
    {
        BaseUIManager<PopupUIManager>.Instance.skillLevelUpWindow.ShowUI(hero, 1);
    }
    #endregion

    /// <summary>
    /// Opens the level-transfer window for the current hero.
    /// </summary>
    public void LevelTransButtonClick()
    {
        BaseUIManager<HeroLevelTransUIManager>.Instance.window.ShowUI(hero);
    }
}
