/*
 * Owns the daily bonus window. Init finds and initializes the window and registers DestoryEvent
 * with GameManager.AddUI, while DestroyUI leaves through GameManager.BackUI.
 */
using UnityEngine;

public class DailyBonusUIManager : BaseUIManager<DailyBonusUIManager>, IBaseUI
{
    public DailyBonusWindow dailyBonusWindow;

    // =========================================================
    #region 초기화
    public void Init()
    {
        dailyBonusWindow = transform.Find("DailyBonusWindow").GetComponent<DailyBonusWindow>();

        dailyBonusWindow.Init();

        GameManager.Instance.AddUI(DestoryEvent);
    }

    public void DestroyUI()
    {
        GameManager.Instance.BackUI();
    }

    /// <summary>
    /// Teardown: shows the friendship window that DailyBonusWindow.ShowWindow hid, clears the
    /// singleton instance, refreshes the daily bonus notice, starts the Fish tutorial during Mail_1
    /// with quest 75005, then destroys this object.
    /// </summary>
    void DestoryEvent()
    {
        if(BaseUIManager<FriendShipUIManager>.IsInstance)
        {
            BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.ShowWindow();
        }
		
        _instance = null;
		
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.DailyBonus);

        if (Globals.curTutorialPart == UITutorialPart.Mail_1
            && QuestDataHelper.Instance.curQuest.index == 75005)
        {
            BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(UITutorialPart.Fish);
        }

        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
    #endregion

}
