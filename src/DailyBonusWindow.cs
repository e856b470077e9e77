/*
 * Two-tab daily bonus window with attendance and online reward tabs. ShowWindow hides the
 * friendship window, records the requested tab and shows only that tab. Tab clicks switch between
 * the tabs, and closing hands teardown to DailyBonusUIManager and may then open a follow-up
 * window. Init must run first to find the tab buttons and both tabs and initialize them.
 */
using System;
using UI.Helper;
using UnityEngine;

public class DailyBonusWindow : MonoBehaviour
{
    //====================================================================
    #region Variables
    private LocalizeHelper localHelper;

    [NonSerialized]
    private DailyBonusType _curType;
    public OnlineRewardTab _onlineReward;
    private AttendanceTab _attendance;

    /// <summary>
    /// Matches the two DailyBonusType values; tab button i stands for type i.
    /// </summary>
    private const int TAB_COUNT = 2;
    private TabButtonHelper[] tabButton = new TabButtonHelper[TAB_COUNT];
    #endregion

    #region Method - Initialize
    public void Init()
    {
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        Init_Tab();
    }
    #endregion

    #region Method - Message
    public void ShowWindow(DailyBonusType type)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");

        if (BaseUIManager<FriendShipUIManager>.IsInstance)
        {
            BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.HideWindow();
        }
		
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        _curType = type;
        Invaildate_Tab();
        gameObject.SetActive(true);
    }
    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    #endregion

    #region 내용 - 탭
    private void Init_Tab()
    {
        Transform tran = transform;

        for (int i = 0; i < TAB_COUNT; ++i)
        {
            tabButton[i] = transform.Find("TabGrid/" + i).GetComponent<TabButtonHelper>();
        }

        _onlineReward = tran.Find("Main/OnlineReward").GetComponent<OnlineRewardTab>();
        _attendance = tran.Find("Main/Attendance").GetComponent<AttendanceTab>();

        _onlineReward.Init();
        _attendance.Init();
    }
    /// <summary>
    /// Button i is enabled only for the selected type, and both tabs are hidden before the selected
    /// one is shown, so at most one is visible.
    /// </summary>
    private void Invaildate_Tab()
    {
        for (int i = 0; i < TAB_COUNT; ++i)
        {
            tabButton[i].Enable(_curType == (DailyBonusType)i);
        }

        Invaildate_New();

        _onlineReward.HideWindow();
        _attendance.HideWindow();

        switch (_curType)
        {
            case DailyBonusType.OnlineReward:
                _onlineReward.ShowWindow();
                break;
            case DailyBonusType.Attendance:
                _attendance.ShowWindow();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The "new" badge sits only on the online reward tab and follows isNewLoginReward.
    /// </summary>
    public void Invaildate_New()
    {
        tabButton[(int)DailyBonusType.OnlineReward].Invalidate_New(RewardDataHelper.Instance.isNewLoginReward);
    }
    #endregion

    #region 버튼
    public void TabButtonClick(string _index)
    {
        if (Globals.tutorialClickEvent)
        {
            Globals.tutorialClickEvent = false;
        }

        // The parsed index is both the tab button slot and the DailyBonusType value.
        int index = int.Parse(_index);

        // Clicking the tab that is already active does nothing.
        if (tabButton[index].IsActive())
        {
            return;
        }

        _curType = (DailyBonusType)index;
        Invaildate_Tab();
    }

    public void CloseButtonClick()
    {
        HideWindow();
        BaseUIManager<DailyBonusUIManager>.Instance.DestroyUI();
        // After teardown, nothing more happens during the Mail_1 and Fish tutorial parts.
        // Otherwise at most one follow-up runs: the event window if its flag is set, or else the
        // other flagged branch's external calls. Each flag is cleared first, so each follow-up
        // runs once.
        if(Globals.curTutorialPart == UITutorialPart.Mail_1)
            return;
        if(Globals.curTutorialPart == UITutorialPart.Fish)
            return;

        if(GameDataManager.Instance.isEventWindow)
        {
            GameDataManager.Instance.isEventWindow = false;
            BaseUIManager<EventUIManager>.Instance.eventWindow.ShowWindow();
        }
        else if (GameDataManager.Instance.isNaverCafeShow)
        {
            GameDataManager.Instance.isNaverCafeShow = false;
            AdbrixManager.Instance.FirstTimeExperience("CallNaverCafeComplete");
            GLink.sharedInstance().executeHome();
        }
    }

    public void HelpButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73032);
    }


    /// <summary>
    /// The values double as tab button indices: Attendance is 0 and OnlineReward is 1.
    /// </summary>
    public enum DailyBonusType
    {
        Attendance = 0,
        OnlineReward,
    }
    #endregion

}
