/*
 * Two-tab event shop window, with tab 0 the special trade shop and tab 1 the spoon shop, which
 * also shows VIP progress. ShowWindow records the tab, asks the server for that tab's events,
 * stores them in EventDataHelper, then shows the matching panel, title and list. Both list views
 * share OnUpdateItem and OnGetItemCount, which switch on TabType, so the tab must be set before a
 * view is built. Tapping another tab goes back through ShowWindow, and closing destroys the whole
 * UI through SpecialShopUIManager.
 */
using Sfs2X.Entities.Data;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UI.Helper;

public class SpecialShopWindow : MonoBehaviour
{
    /// <summary>
    /// Sizes tabButton and tabObjs; a tab's index equals its SpecialShopTab value cast to int.
    /// </summary>
    const int MAX_TAB = 2;

    //Windows
    SpecialShopTab TabType;
    TabButtonHelper[] tabButton = new TabButtonHelper[MAX_TAB];
    GameObject[] tabObjs = new GameObject[MAX_TAB];
    public CUIListView specialShopView;
    public CUIListView spoonView;
    GameObject noEventObj;
    LocalizeHelper localHelper;
    UILabel titleLab;

    //SpoonTab
    UILabel spoonLab;
    UISliderExtention spoonGaugeSli;
    UILabel spoonProgressLab;
    UILabel nextSpoonLab;
    UILabel nextInfoLab;

    /// <summary>
    /// Called by SpecialShopUIManager.Init; it also localizes and plays the popup sound.
    /// </summary>
    public void Init()
    {
        Transform tr = transform;
        for (int i = 0; i < MAX_TAB; ++i)
            tabButton[i] = tr.Find($"TabGrid/{i}").GetComponent<TabButtonHelper>();
        tabObjs[0] = tr.Find("SpecialTab").gameObject;
        tabObjs[1] = tr.Find("SpoonTab").gameObject;

        // Both views are bound to the same callbacks, which pick their data through TabType.
        specialShopView.OnUpdateItem = OnUpdateItem;
        specialShopView.OnGetItemCount = OnGetItemCount;
        spoonView.OnUpdateItem = OnUpdateItem;
        spoonView.OnGetItemCount = OnGetItemCount;

        noEventObj = tr.Find("NoEvent").gameObject;
        titleLab = tr.Find("Main/Title").GetComponent<UILabel>();

        spoonLab = tr.Find("SpoonTab/Spoon/Label").GetComponent<UILabel>();
        spoonGaugeSli = tr.Find("SpoonTab/Spoon/Gage").GetComponent<UISliderExtention>();
        spoonProgressLab = tr.Find("SpoonTab/Spoon/Gage/Label").GetComponent<UILabel>();
        nextSpoonLab = tr.Find("SpoonTab/Spoon/Next").GetComponent<UILabel>();
        nextInfoLab = tr.Find("SpoonTab/Spoon/Gage/Next").GetComponent<UILabel>();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
        SoundManager.Instance.PlayEffect("Sound_Popup");
    }
    public void ShowWindow(SpecialShopTab type)
    {
        TabType = type;
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        GameManager.Instance.AddUI(CloseEvent);
        // Only the button whose index equals the tab value is enabled.
        for (int i = 0; i < 2; ++i)
            tabButton[i].Enable((int)TabType == i);

        ISFSObject req = SFSObject.NewInstance();
        // The request asks for 1 on the special shop tab and 4 otherwise.
        req.PutByte("1", TabType == SpecialShopTab.SpecialShop ? (byte)1 : (byte)4);
        Protocol.GetGameEventList.Send(req, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                // Stored before any count is read, because OnGetItemCount reads from
                // EventDataHelper.
                EventDataHelper.Instance.SetEventData(TabType.ToEvenTab(), sfsObject.GetSFSArray("1"));
                switch (TabType)
                {
                    case SpecialShopTab.SpecialShop:
                        tabObjs[0].SetActive(true);
                        tabObjs[1].SetActive(false);
                        // The first event supplies the date range, which appears in the title only
                        // when the list is not empty, shown in local time as yyyy.MM.dd HH:mm.
                        EventData specialEvent = EventDataHelper.Instance.GetEventData(evenTab.TradeEvent, 0);
                        if (specialShopView.OnGetItemCount() == 0)
                            titleLab.text = $"[BF6000]{localHelper.GetWord(0)}[-]";
                        else
                            titleLab.text = $"[BF6000]{localHelper.GetWord(0)}[-]({specialEvent.startTime.ToLocal():yyyy.MM.dd HH:mm} ~ {specialEvent.endTime.ToLocal():yyyy.MM.dd HH:mm})";
                        // An empty list shows the NoEvent object instead.
                        noEventObj.SetActive(specialShopView.OnGetItemCount() == 0);
                        specialShopView.Init(true);
                        break;
                    case SpecialShopTab.SpoonShop:
                        tabObjs[0].SetActive(false);
                        tabObjs[1].SetActive(true);
                        // The VIP progress is drawn before the title and list.
                        InvaileateSpoon();


                        EventData sponsorEvent = EventDataHelper.Instance.GetEventData(evenTab.SponserEvent, 0);
                        if (spoonView.OnGetItemCount() == 0)
                            titleLab.text = $"[BF6000]{localHelper.GetWord(1)}[-]";
                        else
                            titleLab.text = $"[BF6000]{localHelper.GetWord(1)}[-]({sponsorEvent.startTime.ToLocal():yyyy.MM.dd HH:mm} ~ {sponsorEvent.endTime.ToLocal():yyyy.MM.dd HH:mm})";
                        noEventObj.SetActive(spoonView.OnGetItemCount() == 0);
                        spoonView.Init(true);
                        break;
                }
            }
        });
    }
    /// <summary>
    /// Fills one list row: the slot component and the event type both follow the current tab.
    /// </summary>
    public void OnUpdateItem(int index, GameObject go)
    {
        switch (TabType)
        {
            case SpecialShopTab.SpecialShop:
                TradeEventSlot tradeEventSlot = go.GetComponent<TradeEventSlot>();
                tradeEventSlot.Invalidate(EventDataHelper.Instance.GetEventReward1(evenTab.TradeEvent, index));
                break;
            case SpecialShopTab.SpoonShop:
                SponsorEventSlot sponsorEventSlot = go.GetComponent<SponsorEventSlot>();
                sponsorEventSlot.Invalidate(EventDataHelper.Instance.GetEventReward1(evenTab.SponserEvent, index));
                break;
        }
    }
    /// <summary>
    /// Counts the stored events for the current tab.
    /// </summary>
    public int OnGetItemCount() => EventDataHelper.Instance.GetCount(TabType.ToEvenTab());
    public void Refresh()
    {
        switch (TabType)
        {
            case SpecialShopTab.SpecialShop:
                // With five or more rows the view refreshes in place; with fewer it is rebuilt
                // through Init(true).
                if (specialShopView.OnGetItemCount() >= 5)
                    specialShopView.Refresh();
                else
                    specialShopView.Init(true);
                break;
            case SpecialShopTab.SpoonShop:
                if (spoonView.OnGetItemCount() >= 5)
                    spoonView.Refresh();
                else
                    spoonView.Init(true);
                break;
        }
    }
    /// <summary>
    /// Shows VIP progress. Below max level the gauge is current exp over the next level's exp, for
    /// example 150 / 600 = 0.25 with the label reading 150/600.
    /// </summary>
    public void InvaileateSpoon()
    {
        MyVIP myVIP = VIPDataHelper.Instance.myVip;
        VIP vip = VIPDataHelper.Instance.GetVIP(myVIP.curLevel);
        if (!myVIP.isMaxLevel)
        {
            VIP nextVIP = VIPDataHelper.Instance.GetVIP(myVIP.curLevel + 1);
            spoonLab.text = $"{localHelper.GetWord(2)} Lv.{myVIP.curLevel}";
            spoonGaugeSli.value = (float)myVIP.curExp / (float)nextVIP.exp;
            spoonProgressLab.text = $"[FF2A00]{myVIP.curExp}[-][FFFFFF]/{nextVIP.exp}[-]";
            nextSpoonLab.text = $"{localHelper.GetWord(2)} Lv.{myVIP.curLevel + 1}";
            nextInfoLab.text = string.Empty;
        }
        else
        {
            // At max level the gauge is full, the current level's exp is shown as both numbers,
            // and the next-level label is blank.
            VIP nextVIP = VIPDataHelper.Instance.GetVIP(myVIP.curLevel);
            spoonLab.text = $"{localHelper.GetWord(2)} Lv.{myVIP.curLevel}";
            spoonGaugeSli.value = 1;
            spoonProgressLab.text = $"{nextVIP.exp}/{nextVIP.exp}";
            nextSpoonLab.text = string.Empty;
            nextInfoLab.text = string.Empty;
        }
    }
    /// <summary>
    /// name is the tab index as text; int.Parse throws on anything else, and tapping the tab
    /// already shown does nothing.
    /// </summary>
    public void TapButton(string name)
    {
        int count = int.Parse(name);
        if (tabButton[count].IsActive()) return;
        ShowWindow(count.ToEnum<SpecialShopTab>());
    }
    public void CloseButton() => GameManager.Instance.BackUI();
    /// <summary>
    /// Registered through AddUI in ShowWindow; closing destroys the whole shop UI instead of just
    /// hiding it.
    /// </summary>
    void CloseEvent() => BaseUIManager<SpecialShopUIManager>.Instance.DestroyUI();
    public void HelpButton() => BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73035);
}
