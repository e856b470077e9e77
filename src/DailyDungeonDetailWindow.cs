/*
 * Shows the detail view of one daily dungeon and passes its content to DailyDungeonHelper, which
 * fills the boss, reward, ticket and difficulty widgets. The list card hides the list window
 * before it calls ShowUI(data). CloseEvent is registered with GameManager.AddUI, so when
 * GameManager.BackUI pops this window, the list is shown again and this window is hidden.
 */
using UI.Helper;
using UnityEngine;
using Script.Data.Enum;

public class DailyDungeonDetailWindow : Team6 {
    private DailyDungeonData data;
    private DungeonInfo dungeonInfo;
    private DailyDungeonHelper dungeonHelper;

    private UILabel titleLab;
    private UITexture backTex;

    private LocalizeHelper localHelper;

    private bool isInit = false;
    
    /// <summary>
    /// Runs only once. It calls Init, caches the title label, background texture and helper from
    /// fixed child paths, and localizes the static text.
    /// </summary>
    private void DailyInit() {
        if (isInit) return;
        isInit = true;

        Init();

        var trans = transform;
        titleLab = trans.Find("TopAnchor/Title").GetComponent<UILabel>();
        backTex = trans.Find("Background/Mask").GetComponent<UITexture>();
        dungeonHelper = trans.Find("Dungeon").GetComponent<DailyDungeonHelper>();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowUI(DailyDungeonData _data) {
        DailyInit();

        GameManager.Instance.AddUI(CloseEvent);

        Invalidate();
        data = _data;
        dungeonInfo = data.GetDungeonInfo();

        titleLab.text = LocalizationData.Instance.GetWord(dungeonInfo.NameCode);
        // The background asset name takes the dungeon's index, so index 2 loads
        // "ui_bg_challenge_daily_002" from the challenge bundle.
        backTex.mainTexture = AssetBundleManager.Instance.LoadAsset<Texture>("challenge.unity3d", string.Format("ui_bg_challenge_daily_00{0}", data.index));

        dungeonHelper.Invaildate(data);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Reopens the window without reading any data, so it shows whatever an earlier ShowUI(data)
    /// put into the widgets.
    /// </summary>
    public void ShowUI() {
        GameManager.Instance.AddUI(CloseEvent);

        Invalidate();
        gameObject.SetActive(true);
    }

    private void CloseEvent() {
        BaseUIManager<DailyDungeonUIManager>.Instance.dailyDungeonWindow.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    // 닫기 버튼
    public void CloseButton() {
        // Closing goes through the GameManager UI stack, which then runs CloseEvent.
        GameManager.Instance.BackUI();      // 여기서 부터 창이 보이고 닫히는 과정은 GameManager.BackUI를 통해서 실행한다.
    }

    // 도움말 버튼
    public void HelpButton() {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73008);
    }

    // 상점 버튼
    public void ShopButton() {
        BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Dungeon);
    }
    
    /// <summary>
    /// Pops this window from the GameManager stack, passing false to BackUI, then hides it directly
    /// before opening the hero window.
    /// </summary>
    public void HeroChangeButton() {
        GameManager.Instance.BackUI(false);
        gameObject.SetActive(false);
        BaseUIManager<HeroUIManager>.Instance.window.ShowUI(3);
    }
}
