/*
 * Requests the guild history from the server each time the window is shown and keeps the parsed
 * entries in guildHistoryList for a list view. Init runs Awake if it has not run, which wires the
 * list view callbacks and localizes, and then hides the window. ShowWindow checks guild exit state
 * first. On success it rebuilds the list and re-initializes the list view.
 */
using UnityEngine;
using SealServerCommon.DataWraper.Guild;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

/// <summary>
/// 히스토리
/// </summary>
public class HistoryWindow : MonoBehaviour
{
    private bool awake = false;

    private LocalizeHelper localHelper;

    public CUIListView listViewHistory;

    private List<GuildHistoryData> guildHistoryList = new List<GuildHistoryData>();

    private void Awake()
    {
        // Set first so that Init does not call Awake again once it has run.
        awake = true;

        // 리스트 뷰 초기화
        Awake_History();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void Init()
    {
        if (awake == false)
        {
            Awake();
        }

        HideWindow();
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);
        // 길드 탈퇴 상태 체크
        if (GuildData.Instance.IsExitGuild() == true)
        {
            // After leaving the guild the window is shown, but no history is requested.
            return;
        }

        Protocol.GetGuildHistory.Send(null, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
        {
            if (isSuccess)
            {
                // Cleared only on success, so a failed request leaves the previous entries in
                // place.
                guildHistoryList.Clear();

                var historyArray = sfsObject.GetSFSArray("1");
                for (int i = 0; i < historyArray.Count; i++)
                {
                    var tBase = historyArray.GetSFSObject(i);

                    GuildHistoryData hsitoryData = new GuildHistoryData();
                    hsitoryData.leaderHeroId = tBase.GetInt("1");
                    hsitoryData.name = tBase.GetUtfString("2");
                    // Field 3 is a byte converted to HistoryType, and field 4 is a long converted
                    // to DateTime.
                    hsitoryData.type = tBase.GetByte("3").ToEnum<HistoryType>();
                    hsitoryData.time = tBase.GetLong("4").ToDateTime();

                    guildHistoryList.Add(hsitoryData);
                    hsitoryData.Log();
                }
                // Re-initializing makes the list view re-read its count from guildHistoryList.
                listViewHistory.Init(true);
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 길드 히스토리 리스트 설정
    /// </summary>
    /// <param name="data"></param>
    public void SetGuildHistoryList(List<GuildHistroyWrapper> data)
    {
    }

    private void Awake_History()
    {
        listViewHistory.OnUpdateItem = OnUpdateItem;
        listViewHistory.OnGetItemCount = OnGetItemCount;
    }

    public void OnUpdateItem(int index, GameObject go)
    {
        var slot = go.GetComponent<HistoryHelper>();
    }

    public int OnGetItemCount()
    {
        // Count from the last successful fetch; zero before any fetch.
        return guildHistoryList.Count;
    }

    public void CloseButtonClick()
    {
        HideWindow();
    }

    public void HelpButtonClick()
    {
    }
}
