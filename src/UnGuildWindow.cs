/*
 * Tabbed window shown to players without a guild. Init caches three tab buttons and the recommend,
 * apply-list and create panels and initialises each. ShowWindow stores the requested tab and
 * Invalidate highlights its button and shows only its panel; TabButtonClick switches tabs the same
 * way.
 */
using UnityEngine;
using UI.Helper;

public class UnGuildWindow : MonoBehaviour {	
	
    public GuildRecommendTab recommendTab { get; private set; }
    public GuildSearchTab applyListTab { get; private set; }
    public GuildCreateTab createTab { get; private set; }

    private UnGuildTab curTabType;

    private TabButtonHelper[] tabButton = new TabButtonHelper[3];

    private LocalizeHelper localHelper;

    public void Init() {
        Transform trans = transform;
        for (int i = 0; i < 3; i++)
            tabButton[i] = trans.Find(string.Format("TabGrid/{0}", i)).GetComponent<TabButtonHelper>();

        recommendTab = trans.Find("Main/Recommandation").GetComponent<GuildRecommendTab>();
        // The Search tab value shows this panel.
        applyListTab = trans.Find("Main/ApplyList").GetComponent<GuildSearchTab>();
        createTab = trans.Find("Main/Create").GetComponent<GuildCreateTab>();

        recommendTab.Init();
        applyListTab.Init();
        createTab.Init();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow(UnGuildTab type) {

        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
            
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);

        curTabType = type;
        gameObject.SetActive(true);
        Invalidate();
    }    

    /// <summary>
    /// Button i is highlighted when the tab's int value is i. All panels are hidden before one is
    /// shown, so a tab value outside the three cases leaves every panel hidden.
    /// </summary>
    private void Invalidate() {
        for (int i = 0; i < 3; i++)
            tabButton[i].Enable(i == (int)curTabType);

        recommendTab.HideWindow();
        applyListTab.HideWindow();
        createTab.HideWindow();

        switch (curTabType) {
            case UnGuildTab.Recommend:
                recommendTab.ShowWindow();
                break;
            case UnGuildTab.Search:
                applyListTab.ShowWindow();
                break;
            case UnGuildTab.Create:
                createTab.ShowWindow();
                break;
        }
    }

    /// <summary>
    /// The button's string index goes through int.Parse and Constant.ToEnum; choosing the current
    /// tab returns early, so the panels are not rebuilt.
    /// </summary>
    public void TabButtonClick(string _index) {
        UnGuildTab tabIndex = Constant.ToEnum<UnGuildTab>(int.Parse(_index));
        if (curTabType == tabIndex)
            return;

        curTabType = tabIndex;
        Invalidate();        
    }

    /// <summary>
    /// Closing goes through UnGuildUIManager.DestroyUI, which hands control to GameManager.BackUI.
    /// </summary>
    public void CloseButtonClick() {
        BaseUIManager<UnGuildUIManager>.Instance.DestroyUI();
    }
    public void HelpButtonClick() {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73024);
    }    
}
