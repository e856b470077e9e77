/*
 * Runs the daily dungeon list window. ShowUI loads the daily dungeon data through GameManager and
 * fills the three slots. Closing the window returns to the challenge mode window and destroys the
 * whole daily dungeon UI. The help and shop buttons open shared popups.
 */
using UnityEngine;
using UI.Helper;
using Script.Data.Enum;

public class DailyDungeonWindow : Team6 {
    /// <summary>
    /// The bit values 1, 2 and 4 match the keys of GameManager.dailyDungeonData used for the three
    /// slots.
    /// </summary>
    [System.Flags]
    public enum DailyDungeon {
        None = 0,
        Dungeon1 = 1 << 0,
        Dungeon2 = 1 << 1,
        Dungeon3 = 1 << 2,
    }
    
    private bool isAwake;

    private LocalizeHelper localHelper;

    private DailyDungeon dungeonClear;

    private DailyDungeonSlot[] slot = new DailyDungeonSlot[3];
    private DailyDungeonHelper[] dailyDungeon = new DailyDungeonHelper[3];

    private int[] dungeonID = new int[3];
    
    /// <summary>
    /// Guarded so that ShowUI can run it directly if it is called before Unity has run Awake.
    /// </summary>
    void Awake() {
        if (isAwake) return;
        isAwake = true;

        InitDailyDungeon();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowUI() {
        // 데일리 던전 튜토리얼
        if (!PlayerPrefs.HasKey("TUTORIAL_DAILY")) {
            PlayerPrefs.SetInt("TUTORIAL_DAILY", 1);
            BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(UITutorialPart.Challge_Daily);
        }

        TownUIManager.Instance.topMenuWindow.InvalidateNotice();
        SoundManager.Instance.PlayEffect("Sound_Popup");

        if (!isAwake)
            Awake();

        GameManager.Instance.AddUI(CloseEvent);
        // The slots are filled in the load callback, so they show data only after it arrives. Keys
        // 1, 2 and 4 feed slots 0, 1 and 2.
        GameManager.Instance.LoadDailyDungeonData(() => {
            slot[0].Invaildate(GameManager.Instance.dailyDungeonData[1]);
            slot[1].Invaildate(GameManager.Instance.dailyDungeonData[2]);
            slot[2].Invaildate(GameManager.Instance.dailyDungeonData[4]);
        });

        GameManager.Instance.GameType = Script.Data.Enum.E_GameType.Dungeon;
    }

    void InitDailyDungeon() {
        for (int i = 0; i < 3; ++i) {
            // The slots are found under the children Dungeon0 to Dungeon2.
            slot[i] = transform.Find(string.Format("Dungeon{0}", i)).GetComponent<DailyDungeonSlot>();
        }
    }

    // 닫기 버튼
    public void BackButtonClick() {
        GameManager.Instance.BackUI();
    }

    /// <summary>
    /// Destroys the manager with isLobby set to true, so the top menu notice is refreshed as well.
    /// </summary>
    private void CloseEvent() {
        TownUIManager.Instance.challengeModeWindow.ShowWindow();
        BaseUIManager<DailyDungeonUIManager>.Instance.DestotryUI(true);
    }

    // 도움말 버튼
    public void HelpButtonClick() {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73008);
    }

    // 상점 버튼
    public void ShopButtonClick() {
        BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Dungeon);
    }

    public void SeatModeButton() {
        // The seat window calls this window's Invalidate back through seatEvent.
        BaseUIManager<Seat6UIManager>.Instance.seat6Window.seatEvent = Invalidate;
        BaseUIManager<Seat6UIManager>.Instance.seat6Window.ShowUI();
    }
}
