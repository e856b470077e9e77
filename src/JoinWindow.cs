/*
 * Three-tab window for joining a guild. Awake caches the tab buttons and the recommend, search and
 * create panels and initialises each panel. ShowWindow highlights the chosen tab's button, hides
 * every panel and shows the matching one. A button's index equals the int value of its UnGuildTab,
 * so TabButtonClick and the highlight loop agree on which tab is which.
 */
using UnityEngine;

public class JoinWindow : MonoBehaviour {
    private bool awake = false;

    private UnGuildTab tabType;

    private LocalizeHelper localHelper;

    private UI.Helper.TabButtonHelper[] tabButton = new UI.Helper.TabButtonHelper[3];

    private GuildRecommendTab recommendTab;

    private GuildSearchTab searchTab;

    private GuildCreateTab createTab;

    void Awake() {
        awake = true;

        Transform trans = transform;
        for (int i = 0; i < 3; i++)
            tabButton[i] = trans.Find(string.Format("TabGrid/{0}", i)).GetComponent<UI.Helper.TabButtonHelper>();
        recommendTab = trans.Find("ContentTab/Recommend").GetComponent<GuildRecommendTab>();
        searchTab = trans.Find("ContentTab/Search").GetComponent<GuildSearchTab>();
        createTab = trans.Find("ContentTab/Create").GetComponent<GuildCreateTab>();

        recommendTab.Init();
        searchTab.Init();
        createTab.Init();

        localHelper = this.GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    /// <summary>
    /// Awake is called here if Unity has not run it, because the tabs must exist before the window
    /// is hidden or shown.
    /// </summary>
    public void Init() {
        if (!awake)
            Awake();

        HideWindow();
    }

    private void HideTab() {
        recommendTab.HideWindow();
        searchTab.HideWindow();
        createTab.HideWindow();
    }

    public void ShowWindow(UnGuildTab type) {
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);

        gameObject.SetActive(true);

        tabType = type;

        for (int i = 0; i < 3; i++)
            tabButton[i].Enable(i == (int)type);

        // All panels are hidden first, so only the chosen one is visible; a tab value outside the
        // three cases leaves every panel hidden.
        HideTab();
        switch (tabType) {
            case UnGuildTab.Recommend:
                recommendTab.ShowWindow();
                break;
            case UnGuildTab.Search:
                searchTab.ShowWindow();
                break;
            case UnGuildTab.Create:
                createTab.ShowWindow();
                break;
        }
    }
    public void HideWindow() {
        gameObject.SetActive(false);
    }

    public void TabButtonClick(string _index) {
        int index = int.Parse(_index);
        // Clicking the tab that is already active does nothing.
        if (tabButton[index].IsActive())
            return;

        ShowWindow(Constant.ToEnum<UnGuildTab>(index));
    }   

    /// <summary>
    /// Destroys GuildUIManager's UI, and in the "Lobby" scene also shows the town window again.
    /// </summary>
    public void CloseButtonClick() {
        BaseUIManager<GuildUIManager>.Instance.DestroyUI();
        if (Application.loadedLevelName == "Lobby") {
            TownUIManager.Instance.townWindow.SetActive(true);
        }
    }
    public void HelpButtonClick() {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73024);
    }
}
