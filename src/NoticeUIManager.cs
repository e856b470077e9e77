/*
 * Shows a series of notice images one after another. ShowUI takes a queue of URL format strings,
 * and NextNotice loads each one into a single texture with the current language filled in. Each
 * shown notice registers NextNotice with GameManager's back handling, so the close button and the
 * day opt-out button both move to the next notice. When the queue runs out, CloseEvent frees the
 * texture, opens at most one follow-up window and destroys the manager.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
public class NoticeUIManager : BaseUIManager<NoticeUIManager>, IBaseUI
{
    #region static
    public static bool isNoticeOnShow = false;
    #endregion

    LocalizeHelper localHelper;

    UIPanel uiPanel;

    Queue<string> urlQueue;
    string url;
    UITexture image;

    public void DestroyUI()
    {
        _instance = null;
        Destroy(gameObject);

        AdbrixManager.Instance.FirstTimeExperience("Close Web view page");
    }

    public void Init()
    {
        Transform t = transform.Find("Window");
        uiPanel = t.GetComponent<UIPanel>();
        // The window stays hidden until NextNotice shows the first image.
        uiPanel.alpha = 0;
        image = t.Find("Background/Texture").GetComponent<UITexture>();
    }

    public void ShowUI(Queue<string> _url)
    {
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        urlQueue = _url;
        NextNotice();
    }

    void NextNotice()
    {
        if (urlQueue.Count == 0)
        {
            CloseEvent();
            return;
        }
        url = urlQueue.Dequeue();

        // The language code is substituted into any {0} placeholder in the URL string.
        GameManager.Instance.SetURLImage(image, string.Format(url, Extensions.languageType()));

        GameManager.Instance.AddUI(NextNotice);

        isNoticeOnShow = true;
        uiPanel.alpha = 1;
    }

    void CloseEvent()
    {
        DestroyImmediate(image.mainTexture);
        // Checked in priority order: attendance first, then the event window, then the GLink home;
        // the event and GLink flags are reset when they are used.
        if (RewardDataHelper.Instance.haveAttence)
        {
            AdbrixManager.Instance.FirstTimeExperience("AttendancePopupComplete");
            DailyBonusUIManager.Instance.dailyBonusWindow.ShowWindow(DailyBonusWindow.DailyBonusType.Attendance);
        }
        else if (GameDataManager.Instance.isEventWindow)
        {
            GameDataManager.Instance.isEventWindow = false;
            EventUIManager.Instance.eventWindow.ShowWindow();
        }
        else if(GameDataManager.Instance.isNaverCafeShow)
        {
            GameDataManager.Instance.isNaverCafeShow = false; 
            GLink.sharedInstance().executeHome();
        }
        DestroyUI();
    }

    public void CloseButton()
    {
        GameManager.Instance.BackUI();
    }

    public void CheckDayNoShow()
    {
        GameDataManager.Instance.SetNoticeData(url);
        GameManager.Instance.BackUI();
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
