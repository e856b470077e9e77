/*
 * Weekly dungeon entry screen. It looks up dungeon data for the current weekday and a difficulty
 * from 1 to 4, then shows the mission, rewards, ticket cost and lock state. ShowUI registers
 * CloseEvent with GameManager, sets the game type to Dungeon, starts at the highest unlocked
 * difficulty and calls SetWeek. The arrow buttons step DifficultyIndex within 1 to 4 and call
 * SetWeek again. Entering checks availability, unlock level and honor points, then sets StartGame
 * as the server callback before the enter request is sent. StartGame destroys the town UI and
 * loads the dungeon map.
 */
using Script.Data.Enum;
using UI.Helper;
using UnityEngine;

public class WeekDungeonWindow : Team3
{
    /// <summary>
    /// This guard exists because ShowUI may call Awake by hand before Unity does, and widget
    /// binding must happen only once.
    /// </summary>
    bool isAwake = false;
    LocalizeHelper localHelper;

    int dayOfWeek;
    /// <summary>
    /// Valid range is 1 to 4, enforced by ShowUI, RightButton and LeftButton.
    /// </summary>
    int DifficultyIndex = 1;
    DungeonInfo WeekInfo;

    UILabel missionLab;

    UIGrid rewardGrid;
    RewardIconHelper[] rewardHelper = new RewardIconHelper[4];

    UILabel keyCountLab;
    UILabel noticeLab;

    GameObject enterButtonMaskObj;
    GameObject repeatButtonMaskObj;

    UILabel difficultLab;

    UILabel titleLab;
    UITexture backTex;

    private void Awake()
    {
        if (isAwake)
        {
            return;
        }
        isAwake = true;

        Init();
        InitDoungeonInfo();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowUI()
    {
        // The tutorial plays only on the first visit, since the PlayerPrefs key is written before
        // the tutorial starts.
        if (PlayerPrefs.HasKey("TUTORIAL_WEEK") == false)
        {
            PlayerPrefs.SetInt("TUTORIAL_WEEK", 1);
            BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(UITutorialPart.Challge_Day);
        }

        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

        // While the object is still inactive, Unity has not called Awake. Calling it here binds
        // the widgets before SetWeek uses them.
        if (!isAwake)
        {
            Awake();
        }

        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);
        InvalidateUnit();

        dayOfWeek = NonCreateSingleton<GameManager>.Instance.challengeModeInfo.GetWeekNum();
        // Starts on the highest unlocked level and is clamped to 4. For example, weekDungeonLevel
        // 6 shows difficulty 4.
        DifficultyIndex = NonCreateSingleton<GameManager>.Instance.challengeModeInfo.weekDungeonLevel;
        NonCreateSingleton<GameManager>.Instance.GameType = E_GameType.Dungeon;
        if (DifficultyIndex > 4)
        {
            DifficultyIndex = 4;
        }
        SetWeek();

        gameObject.SetActive(true);
    }

    void InitDoungeonInfo()
    {
        Transform tr = transform;

        missionLab = tr.Find("Week/Mission/Label").GetComponent<UILabel>();

        rewardGrid = tr.Find("Week/Reward/Grid").GetComponent<UIGrid>();
        for (int i = 0; i < 4; ++i)
        {
            rewardHelper[i] = tr.Find(string.Format("Week/Reward/Grid/{0}", i)).GetComponent<RewardIconHelper>();
        }

        keyCountLab = tr.Find("Week/EnterButton/Cost").GetComponent<UILabel>();
        noticeLab = tr.Find("Week/Notice").GetComponent<UILabel>();
        enterButtonMaskObj = tr.Find("Week/EnterButton/Mask").gameObject;
        repeatButtonMaskObj = tr.Find("Week/RepeatButton/Mask").gameObject;
        
        difficultLab = tr.Find("Week/Difficult/Label").GetComponent<UILabel>();

        titleLab = tr.Find("TopAnchor/Title").GetComponent<UILabel>();
        backTex = tr.Find("Background/Mask").GetComponent<UITexture>();
    }

    void SetWeek()
    {
        WeekInfo = DungeonDataHelper.Instance.GetWeekDungeonData(dayOfWeek, DifficultyIndex);

        titleLab.text = GetDayOfWeekString(dayOfWeek);
        // The day number is appended after "00". Day 3, for example, loads
        // ui_bg_challenge_week_003.
        backTex.mainTexture = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<Texture>("challenge.unity3d", string.Format("ui_bg_challenge_week_00{0}", dayOfWeek));

        // Each dungeon type formats its own localized mission word with time, NPC name or monster
        // count. A type not listed keeps the previous mission text.
        switch (WeekInfo.DungeonType)
        {
            case E_DungeonType.AttackWave:
                missionLab.text = string.Format(localHelper.GetWord(0), WeekInfo.Time);
                break;
            case E_DungeonType.EndureWave:
                missionLab.text = localHelper.GetWord(1);
                break;
            case E_DungeonType.GetCoin:
                missionLab.text = string.Format(localHelper.GetWord(2), WeekInfo.Time);
                break;
            case E_DungeonType.GuardNPC:
                missionLab.text = string.Format(localHelper.GetWord(3), WeekInfo.NPCname);
                break;
            case E_DungeonType.HoldTime:
                missionLab.text = string.Format(localHelper.GetWord(4), WeekInfo.Time);
                break;
            case E_DungeonType.KillBoss:
                missionLab.text = string.Format(localHelper.GetWord(5), WeekInfo.Time);
                break;
            case E_DungeonType.TimeAttack:
                missionLab.text = string.Format(localHelper.GetWord(6), WeekInfo.Time, WeekInfo.CountMonster);
                break;
        }

        // A difficulty above the unlocked level shows word 7 and masks both the enter and repeat
        // buttons. The difficulty label then uses word 8 instead of word 9.
        if (DifficultyIndex > NonCreateSingleton<GameManager>.Instance.challengeModeInfo.weekDungeonLevel)
        {
            noticeLab.text = localHelper.GetWord(7);

            enterButtonMaskObj.SetActive(true);
            repeatButtonMaskObj.SetActive(true);

            difficultLab.text = string.Format(localHelper.GetWord(8), GetDifficultString(DifficultyIndex));
        }
        else
        {
            noticeLab.text = string.Empty;

            enterButtonMaskObj.SetActive(false);
            repeatButtonMaskObj.SetActive(false);

            difficultLab.text = string.Format(localHelper.GetWord(9), GetDifficultString(DifficultyIndex));
        }

        // The reward row is looked up by this dungeon's ID, and the loop below reads four entries
        // from it.
        Reward rd = RewardDataHelper.Instance.GetReward(RewardCategoryType.WeeklyDungeon, WeekInfo.ID, 0);

        for (int i = 0; i < 4; ++i)
        {
            if(rd.rewardData[i].type == RewardDataType.BattlePoint)
            {
                // Battle points are scaled by the event multiplier and truncated. For example, 100
                // at 1.5 shows 150, and 7 at 1.5 shows 10.
                int value = (int)(rd.rewardData[i].count * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Week_Dungeon_Reward));
                rewardHelper[i].Invalidate(rd.rewardData[i], value);
            }
            else
            {
                rewardHelper[i].Invalidate(rd.rewardData[i]);
            }            
        }

        // The grid is repositioned after the icons change.
        rewardGrid.repositionNow = true;

        keyCountLab.text = string.Format("x{0}", WeekInfo.Ticket);
    }

    public void HeroChangeButtonClick()
    {
        // The GameManager UI entry is popped and this window is hidden, then the hero screen opens
        // for the current team index.
        NonCreateSingleton<GameManager>.Instance.BackUI();
        gameObject.SetActive(false);

        BaseUIManager<HeroUIManager>.Instance.window.ShowUI(GameDataManager.Instance.userInfo.teamIndex);
    }

    /// <summary>
    /// 닫기 버튼
    /// </summary>
    public void BackButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    /// <summary>
    /// Registered in ShowUI. It destroys the manager with the lobby notice refresh and reopens the
    /// challenge mode window.
    /// </summary>
    void CloseEvent()
    {
        BaseUIManager<WeekDungeonUIManager>.Instance.DestoryUI(true);
        TownUIManager.Instance.challengeModeWindow.ShowWindow();
    }

    public void HelpButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73003);
    }

    public void RightButton()
    {
        if (DifficultyIndex >= 4)
        {
            return;
        }
        ++DifficultyIndex;
        SetWeek();
    }

    public void LeftButton()
    {
        if (DifficultyIndex <= 1)
        {
            return;
        }
        --DifficultyIndex;
        SetWeek();
    }

    /// <summary>
    /// 입장 버튼
    /// </summary>
    public void BattleStartButtonClick(bool isRepeat = false)
    {
        // The checks run in order: content availability (83054), locked difficulty (83052) and
        // honor points against the ticket cost (83041).
        if (Extensions.CheckNobody(E_InGameType.Weekly))
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83054);
            return;
        }

        if (DifficultyIndex > NonCreateSingleton<GameManager>.Instance.challengeModeInfo.weekDungeonLevel)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83052);
            return;
        }

        if (NonCreateSingleton<GameKeyManager>.Instance.GetHonorPoint() < WeekInfo.Ticket)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83041);
            return;
        }

        // Repeat mode is set before the enter request is sent.
        if (isRepeat)
        {
            NonCreateSingleton<GameManager>.Instance.StartStageRepeat(AutoRepeatType.Infinite);
        }

        // The callback must be assigned before sending, so the server response triggers StartGame.
        Protocol.ServerCallbackEvent = StartGame;
        NonCreateSingleton<GameManager>.Instance.SendEnterDungeon(E_InGameType.Weekly, WeekInfo.ID, -1);
    }

    void StartGame()
    {
        TownUIManager.Instance.DestotryUI();

        NonCreateSingleton<GameManager>.Instance.dungeonInfo = WeekInfo;

        // Group is 1-based and the index is 0-based. Group 2, for example, becomes index 1.
        MonsterGroupType.index = WeekInfo.Group - 1;
        LoadingManager.Load(WeekInfo.Map);
    }

    /// <summary>
    /// 반복 버튼
    /// </summary>
    public void RepeatButtonClick()
    {
        BattleStartButtonClick(true);
    }

    public void ShopButton()
    {
        GoShop();
    }
   
    private void GoShop()
    {
        // Any callback left by an earlier enter attempt is cleared before the shop opens.
        Protocol.ServerCallbackEvent = null;
        BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Dungeon);
    }

    /// <summary>
    /// Values 1 to 4 map to their localized names, and anything else gives an empty string.
    /// </summary>
    string GetDifficultString(int difficult)
    {
        switch (difficult)
        {
            case 1: return LocalizationData.Instance.GetWord(84431);
            case 2: return LocalizationData.Instance.GetWord(84432);
            case 3: return LocalizationData.Instance.GetWord(84433);
            case 4: return LocalizationData.Instance.GetWord(84434);
        }

        return string.Empty;
    }

    /// <summary>
    /// Days 1 to 7 map to localized titles, and any other value leaves the title empty.
    /// </summary>
    string GetDayOfWeekString(int dayofWeek)
    {
        switch (dayofWeek)
        {
            case 1: return LocalizationData.Instance.GetWord(84443);
            case 2: return LocalizationData.Instance.GetWord(84444);
            case 3: return LocalizationData.Instance.GetWord(84445);
            case 4: return LocalizationData.Instance.GetWord(84446);
            case 5: return LocalizationData.Instance.GetWord(84447);
            case 6: return LocalizationData.Instance.GetWord(84448);
            case 7: return LocalizationData.Instance.GetWord(84449);
        }

        return string.Empty;
    }
}
