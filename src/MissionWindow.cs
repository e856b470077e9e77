/*
 * Runs the mission screen with three tabs: daily, weekly and achievements. Each tab change asks
 * the server for that group's missions, rebuilds missionList from the reply and redraws. Both
 * scrolling list views share missionList through OnGetMissionCount and OnUpdateMission, and a
 * MissionSlotHelper fills each row. On the daily and weekly tabs, a strip of nine cells and three
 * milestone reward slots is drawn from counts in the last reply. The per-group new flags kept in
 * MissionDataHelper drive the badges on the tabs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UI.Helper;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

public class MissionWindow : MonoBehaviour
{
    /// <summary>
    /// Number of cells in the completion strip; both the cells and the milestones come in groups of
    /// three.
    /// </summary>
    private static readonly int DAILY_MISSION_COUNT = 9;
    private static readonly string COMPLETE_OFF_SPRITENAME = "ui_base_gage_001";
    private static readonly string COMPLETE_ON_SPRITENAME = "ui_box_gage_001";
    private static readonly string COMPLETE_REWARD_SPRITENAME = "ui_box_gage_001_on";
    /// <summary>
    /// Used as lookup keys for RewardDataHelper.GetReward, one per milestone slot, in slot order.
    /// </summary>
    private static readonly int[] COMPLETE_POINT = new int[3] { 30, 60, 100 };

    public CUIListView missionListView;
    public CUIListView achievementListView;

    List<Mission> missionList = new List<Mission>();

    public MissionGroup tabType;

    TabButtonHelper[] tabHelper = new TabButtonHelper[3];
    GameObject missionObj;
    GameObject achievementObj;
    GameObject completeObj;
    UISprite[] completeSpr = new UISprite[DAILY_MISSION_COUNT];
    MissionCompleteSlot[] completeSlot = new MissionCompleteSlot[3];
    UILabel completeTitleLab;

    /// <summary>
    /// Filled by each reply: completeCount counts missions in state 2, newCount counts those in
    /// state 1, and rewardCount is the byte stored under key 1.
    /// </summary>
    int completeCount;
    int rewardCount;
    int newCount;

    LocalizeHelper localHelper;

    /// <summary>
    /// Binds the children and the list callbacks. It has no guard against a second run, so it is
    /// expected to run once, before ShowWindow.
    /// </summary>
    public void Init()
    {
        Transform t = transform;
        for (int i = 0; i < 3; i++)
        {
            tabHelper[i] = t.Find(string.Format("TabGrid/{0}", i)).GetComponent<TabButtonHelper>();
            tabHelper[i].Init();
        }
        missionObj = t.Find("Mission").gameObject;
        achievementObj = t.Find("Achievement").gameObject;
        completeObj = t.Find("Complete").gameObject;
        for (int i = 0; i < DAILY_MISSION_COUNT; i++)
        {
            // Children are taken in reverse order: completeSpr[0] is child 8 and completeSpr[8] is
            // child 0.
            completeSpr[i] = t.Find(string.Format("Complete/CompleteGrid/{0}", (DAILY_MISSION_COUNT - (i+1)))).GetComponent<UISprite>();
        }
        for (int i = 0; i < 3; i++)
        {
            // Also in reverse order: completeSlot[0] is RewardGrid child 2 and completeSlot[2] is
            // child 0.
            completeSlot[i] = t.Find(string.Format("Complete/RewardGrid/{0}", (3 - (i+1)))).GetComponent<MissionCompleteSlot>();
            completeSlot[i].Init();
        }
        completeTitleLab = t.Find("Complete/Bg/Title/Label").GetComponent<UILabel>();

        // Both views read the same missionList; Invalidate initialises only the view for the
        // active tab.
        missionListView.OnUpdateItem = OnUpdateMission;
        missionListView.OnGetItemCount = OnGetMissionCount;
        achievementListView.OnUpdateItem = OnUpdateMission;
        achievementListView.OnGetItemCount = OnGetMissionCount;
    }

    #region Window
    /// <summary>
    /// 미션 창을 보여주는 함수
    /// </summary>
    public void ShowWindow(MissionGroup type = MissionGroup.Daily)
    {
        SoundManager.Instance.PlayEffect(SoundName.Sound_Popup);
        gameObject.SetActive(true);

        TownUIManager.Instance.topMenuWindow.InvalidateNotice();

        tabType = type;
        RenewWindow();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    /// <summary>
    /// 미션 창을 숨기는 함수
    /// </summary>
    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 미션 창 상태를 현재 유저 정보로 업데이트하는 함수
    /// </summary>
    public void RenewWindow()
    {
        // Emptied before the request is sent; SetMission then adds the reply's missions through
        // its ref argument.
        missionList.Clear();

        SFSObject sendObj = SFSObject.NewInstance();
        sendObj.PutByte("1", (byte)tabType);
        // Captured so the callback can tell whether the tab changed while the request was pending.
        MissionGroup requestedTab = tabType;
        Protocol.MissionList.Send(sendObj, (isSuccess, sfsObject, code, result) =>
        {
            // A reply for a tab the user has since left is dropped. A request made while this one
            // was pending was not sent, so the current tab is asked for now.
            if (requestedTab != tabType)
            {
                RenewWindow();
                return;
            }
            newCount = 0;
            completeCount = 0;

            rewardCount = sfsObject.GetByte("1");
            ISFSArray missionListArray = sfsObject.GetSFSArray("2");
            for (int i = 0; i < missionListArray.Count; i++)
            {
                ISFSObject missionListObj = missionListArray.GetSFSObject(i);
                int missionID = missionListObj.GetInt("1");
                int missionCount = missionListObj.GetInt("2");
                byte missionState = missionListObj.GetByte("3");
                // State 1 counts as new and state 2 as complete; missions in any other state are
                // only passed to SetMission.
                if (missionState == 1)
                {
                    newCount++;
                }
                else if (missionState == 2)
                {
                    completeCount++;
                }
                MissionDataHelper.Instance.SetMission(missionID, missionCount, missionState, ref missionList);
            }

            if (tabType == MissionGroup.Daily)
            {
                // The daily and weekly tabs replace the list with MissionDataHelper's stored set
                // for that group; the achievement tab keeps the list that SetMission built.
                missionList = MissionDataHelper.Instance.GetMission(tabType);
                MissionDataHelper.Instance.isNewDaily = (newCount > 0);
            }
            else if (tabType == MissionGroup.Weekly)
            {
                missionList = MissionDataHelper.Instance.GetMission(tabType);
                MissionDataHelper.Instance.isNewWeekly = (newCount > 0);
            }
            else if (tabType == MissionGroup.Achievement)
            {
                MissionDataHelper.Instance.isNewAchievement = (newCount > 0);
            }

            // Sorted with MissionUp before the redraw, so each row index follows this order.
            missionList.Sort(new MissionUp());
            Invalidate();
        });
    }

    /// <summary>
    /// 미션 창 갱신 함수
    /// </summary>
    void Invalidate()
    {
        Invalidate_Tab();
        if (tabType == MissionGroup.Daily || tabType == MissionGroup.Weekly)
        {
            missionObj.SetActive(true);
            achievementObj.SetActive(false);
            missionListView.Init(true);
            completeObj.SetActive(true);
            Invalidate_Complete();
        }
        else if (tabType == MissionGroup.Achievement)
        {
            missionObj.SetActive(false);
            achievementObj.SetActive(true);
            achievementListView.Init(true);
            completeObj.SetActive(false);
        }
    }
    /// <summary>
    /// 미션 탭 갱신 함수
    /// </summary>
    void Invalidate_Tab()
    {
        // Tab buttons 0 to 2 stand for group values 1 to 3, the reverse of the mapping in
        // TabButtonClick.
        int index = tabType.ToInt() - 1;
        for (int i = 0; i < 3; i++)
        {
            tabHelper[i].Enable(index == i);
        }

        tabHelper[0].Invalidate_New(MissionDataHelper.Instance.isNewDaily);
        tabHelper[1].Invalidate_New(MissionDataHelper.Instance.isNewWeekly);
        tabHelper[2].Invalidate_New(MissionDataHelper.Instance.isNewAchievement);
    }
    /// <summary>
    /// 출석 미션 갱신 함수
    /// </summary>
    void Invalidate_Complete()
    {
        for (int i = 0; i < DAILY_MISSION_COUNT; i++)
        {
            if (i < completeCount)
            {
                // Every third lit cell uses the reward sprite. For example, a completeCount of 4
                // lights cells 0 to 3, with cell 2 using the reward sprite, and leaves cells 4 to
                // 8 off.
                completeSpr[i].spriteName = (i + 1) % 3 == 0 ? COMPLETE_REWARD_SPRITENAME : COMPLETE_ON_SPRITENAME;
            }
            else
            {
                completeSpr[i].spriteName = COMPLETE_OFF_SPRITENAME;
            }
        }
        for (int i = 0; i < 3; i++)
        {
            Reward reward = RewardDataHelper.Instance.GetReward(tabType == MissionGroup.Daily ? RewardCategoryType.DailyMission : RewardCategoryType.WeeklyMission, COMPLETE_POINT[i]);
            bool isGet = rewardCount > i;
            bool isEnd = completeCount >= 3 * (i + 1);
            // State 2 means milestone i's reward has been taken, 1 means its 3*(i+1) completions
            // have been reached, and 0 means neither. For example, rewardCount 1 and completeCount
            // 7 give slots 0, 1 and 2 the states 2, 1 and 0.
            int state = isGet ? 2 : isEnd ? 1 : 0;
            completeSlot[i].RenewSlot(tabType, reward, state, 3 * (i + 1));
        }
        // Word 0 titles the daily strip and word 1 the weekly strip; only these two tabs reach
        // this method.
        completeTitleLab.text = tabType == MissionGroup.Daily ? localHelper.GetWord(0) : localHelper.GetWord(1);
    }
    #endregion

    void OnUpdateMission(int index, GameObject go)
    {
        var script = go.GetComponent<MissionSlotHelper>();
        // index comes from the list view and stays below the count returned by OnGetMissionCount.
        script.RenewSlot(missionList[index]);
    }

    int OnGetMissionCount()
    {
        return missionList.Count;
    }

    #region Button
    /// <summary>
    /// _index is the tab number as text, 0 to 2. Clicking the tab that is already active does
    /// nothing, so no request is sent.
    /// </summary>
    public void TabButtonClick(string _index)
    {
        int index = int.Parse(_index);
        MissionGroup index2 = Constant.ToEnum<MissionGroup>(index + 1);
        if (index2 == tabType)
        {
            return;
        }

        tabType = index2;
        RenewWindow();
    }

    /// <summary>
    /// 닫기 버튼
    /// </summary>
    public void CloseButtonClick()
    {
        HideWindow();
        MissionUIManager.Instance.DestoryUI();

        TownUIManager.Instance.townWindow.SetActive(true);
    }
    /// <summary>
    /// 도움말 버튼
    /// </summary>
    public void HelpButtonClick()
    {
        PopupUIManager.Instance.helpWindow.ShowPopup(73030);
    }
    #endregion
}
