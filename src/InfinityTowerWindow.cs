/*
 * Drives the infinity tower screen. InfinityTowerInit wakes the window once, registers CloseEvent
 * with GameManager, caps the selected floor to the floor table and binds the scrolling list to one
 * InfinityTowerHelper row per floor. SetTowerInfo stores the chosen DungeonInfo, which the later
 * button handlers read, and refreshes the button masks and the ticket label. StartButton runs a
 * chain of entry checks, each ending in a popup and return on failure. If all pass, it sets
 * StartGame as Protocol's server callback and then sends the enter request. RepeatButtonClick
 * sends the conquer request and refreshes the masks when a reward object comes back.
 */
using Script.Data;
using Script.Data.Enum;
using UnityEngine;

public class InfinityTowerWindow : Team3
{
    /// <summary>
    /// Lets InfinityTowerInit call Awake directly while the window is still inactive without the
    /// lookups running a second time later.
    /// </summary>
    private bool isAwake;

    public CUIListView ItemList;

    /// <summary>
    /// Floor currently shown. Only SetTowerInfo sets it; the entry checks, StartGame and the
    /// conquer callback read it.
    /// </summary>
    private DungeonInfo dungeonInfo;

    private GameObject enterBtnMaskObj;
    private GameObject repeatBtnMaskObj;

    LocalizeHelper localHelper;
    UILabel keyNumLab;

    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }

    // Awake is called before Start()
    void Awake()
    {
        if (isAwake) return;
        isAwake = true;

        Init();
        Awake_basic();
        // Both child paths must exist under this transform, or the .gameObject access throws.
        enterBtnMaskObj = transform.Find("EnterButton/Mask").gameObject;
        repeatBtnMaskObj = transform.Find("RepeatButton/Mask").gameObject; 
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void InfinityTowerInit()
    {
        // The key's presence is all that is checked, so the tutorial starts only the first time
        // this runs on the device.
        if (!PlayerPrefs.HasKey("TUTORIAL_INFINITY"))
        {
            PlayerPrefs.SetInt("TUTORIAL_INFINITY", 1);
            BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(UITutorialPart.Challge_Infinite);
        }

        // An inactive window has not had Awake yet, and SetTowerInfo below needs the masks and the
        // cost label it finds.
        if (!isAwake)
            Awake();

        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
        NonCreateSingleton<GameManager>.Instance.GameType = E_GameType.Dungeon;

        InvalidateUnit();
        SetActive(true);

        // Rows are built by OnUpdateItem and counted by OnGetItemCount; both are hooked before
        // ItemList.Init runs.
        ItemList.OnUpdateItem = OnUpdateItem;
        ItemList.OnGetItemCount = OnGetItemCount;

        // Opens on the player's current level, capped at the table size: with 30 floors and a
        // level of 31, floor 30 is shown.
        InfinityTowerHelper.infinitySelectId = NonCreateSingleton<GameManager>.Instance.challengeModeInfo.infinityDungeonLevel;
        int dicCount = DungeonDataHelper.Instance.dungeonInfiniteDic.Count;
        if (InfinityTowerHelper.infinitySelectId > dicCount)
        {
            InfinityTowerHelper.infinitySelectId = dicCount;
        }
        SetTowerInfo(DungeonDataHelper.Instance.dungeonInfiniteDic[InfinityTowerHelper.infinitySelectId]);

        ItemList.Init(true);
        // Focus uses zero-based rows, so floor n maps to row n - 1; floor 1 keeps the default
        // scroll. With 30 floors, floor 12 focuses row 11 and floor 30 focuses row 29.
        if (InfinityTowerHelper.infinitySelectId > 1)
        {
            if (InfinityTowerHelper.infinitySelectId > dicCount - 1)
            {
                ItemList.SetFocus(dicCount - 1);
            }
            else
            {
                ItemList.SetFocus(InfinityTowerHelper.infinitySelectId - 1);
            }
        }
    }

    private void OnUpdateItem(int index, GameObject go)
    {
        InfinityTowerHelper helper = go.GetComponent<InfinityTowerHelper>();
        // Row index is zero-based, and the current level is passed converted to the same
        // zero-based terms.
        helper.Init(index, NonCreateSingleton<GameManager>.Instance.challengeModeInfo.infinityDungeonLevel - 1);
    }

    private int OnGetItemCount()
    {
        return DungeonDataHelper.Instance.dungeonInfiniteDic.Count;
    }

    public void SetTowerInfo(DungeonInfo info)
    {
        dungeonInfo = info;

        // The repeat button is unmasked only when the conquer flag is not 1 and the level is above
        // 1.
        repeatBtnMaskObj.SetActive(GameDataManager.Instance.GetStatData(GameStatKey.INFINITY_TOWER_CONQUER_FLAG) == 1 || !(NonCreateSingleton<GameManager>.Instance.challengeModeInfo.infinityDungeonLevel > 1));
        // ID minus 52000 is compared with the current level, so ID 52007 with level 7 clears the
        // enter mask and any other floor keeps it.
        enterBtnMaskObj.SetActive(!(((dungeonInfo.ID - 52000) == NonCreateSingleton<GameManager>.Instance.challengeModeInfo.infinityDungeonLevel)));
        RenewBasicInfo();
    }

    public void ShowUI()
    {
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
        InvalidateUnit();
        SetActive(true);
    }

    private bool CheckEnterFihgtPoint()
    {
        // Entry passes when the team fight point equals or exceeds the floor's limit.
        if (GameDataManager.Instance.userInfo.TeamFightPoint < dungeonInfo.limitFightPoint)
        {
            return false;
        }

        return true;
    }

    public void HeroChangeButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI();
        gameObject.SetActive(false);

        BaseUIManager<HeroUIManager>.Instance.window.ShowUI(GameDataManager.Instance.userInfo.teamIndex);
    }

    public void BackButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    private void CloseEvent()
    {
        // Runs as the handler registered in InfinityTowerInit and ShowUI. DestroyUI(true) also
        // clears the manager's instance and refreshes the Infinity notice.
        TownUIManager.Instance.challengeModeWindow.ShowWindow();
        BaseUIManager<InfinityUIManager>.Instance.DestroyUI(true);
    }

    public void HelpButton()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73042);
    }

    /// <summary>
    /// The first failing check shows its popup and returns, so a player with several problems sees
    /// only the earliest one.
    /// </summary>
    public void StartButton(bool isRepeat = false)
    {
        if (Extensions.CheckNobody(E_InGameType.InfiniteTower))
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83054);
            return;
        }

        // The required stage id comes from CONTENTS_OPEN_LEVEL. The popup text names that stage,
        // with chapterNum - 1 passed to GetStageName.
        if (GameDataManager.Instance.userInfo.CurrentMaxStage < BasisType.CONTENTS_OPEN_LEVEL.GetInt((int)CONTENTS_OPEN.INFINITY))
        {
            int stageId = BasisType.CONTENTS_OPEN_LEVEL.GetInt((int)CONTENTS_OPEN.INFINITY);
            Stage stage = StageDataHelper.Instance.stageDic[stageId];
            PopupData popData = LocalizationData.Instance.GetPopupWord(83113);
            string str = string.Format(popData.info, Extensions.GetStageName(stage.chapterNum - 1, (int)stage.stageNum));
            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popData.title, str, UIWidget.Pivot.Center, null);
            return;
        }

        // Together with the next check, this allows entry only when ID minus 52000 equals the
        // current level. Higher floors and lower floors each get their own popup.
        if ((dungeonInfo.ID - 52000) > NonCreateSingleton<GameManager>.Instance.challengeModeInfo.infinityDungeonLevel)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83053);
            return;
        }

        if ((dungeonInfo.ID - 52000) < NonCreateSingleton<GameManager>.Instance.challengeModeInfo.infinityDungeonLevel)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83060);
            return;
        }

        if (NonCreateSingleton<GameKeyManager>.Instance.GetHonorPoint() < dungeonInfo.Ticket)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83041);
            return;
        }

        if (!CheckEnterFihgtPoint())
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85417);
            return;
        }

        Reward reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.InfinityTower, dungeonInfo.ID);
        // Stops without a popup of its own when the reward would not fit the inventory.
        if (!reward.CheckInvenSpace())
        {
            return;
        }

        // Auto repeat is switched on before the enter request is sent.
        if (isRepeat)
        {
            NonCreateSingleton<GameManager>.Instance.StartStageRepeat(AutoRepeatType.Infinite);
        }

        // Set before the send, so the reply to this request runs StartGame.
        Protocol.ServerCallbackEvent = StartGame;
        NonCreateSingleton<GameManager>.Instance.SendEnterDungeon(E_InGameType.InfiniteTower, dungeonInfo.ID);
    }

    private void StartGame()
    {
        TownUIManager.Instance.DestotryUI();
        // Town UI is destroyed first. The floor is then handed to GameManager and the monster
        // group index is set to Group - 1, so Group 3 gives index 2. The map load comes last.
        NonCreateSingleton<GameManager>.Instance.dungeonInfo = dungeonInfo;
        MonsterGroupType.index = dungeonInfo.Group - 1;
        LoadingManager.Load(dungeonInfo.Map);
    }

    public void RepeatButtonClick()
    {
        // Does nothing once the tower is flagged conquered, the same condition that keeps the
        // repeat mask on.
        if (GameDataManager.Instance.GetStatData(GameStatKey.INFINITY_TOWER_CONQUER_FLAG) == 1)
            return;

        Protocol.ConquerInfinityTower.Send(null, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                // The flag is set on any success. The masks are refreshed only when the reply
                // carries the reward object under key "1".
                GameDataManager.Instance.SetStatData(GameStatKey.INFINITY_TOWER_CONQUER_FLAG, 1);

                if (sfsObject.ContainsKey("1"))
                {
                    GameUpdateData data = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
                    data.Renew(false);
                    data.ShowRewardPopupSimple();
                    SetTowerInfo(dungeonInfo);
                }
            }
        });
    }

    public void ShopButton()
    {
        BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Dungeon);
    }

    // =============================================================           
    // Basic UI
    // =============================================================  
    private void Awake_basic()
    {
		keyNumLab = transform.Find("EnterButton/Cost").GetComponent<UILabel>();
    }
    private void RenewBasicInfo()
    {
		// Shows the floor's ticket cost as X followed by the count, for example X5.
		keyNumLab.text = "X" + dungeonInfo.Ticket;
    }

}
