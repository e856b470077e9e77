/*
 * Lists guilds the player has applied to join. SetGuildJoinStateList replaces the list, shows the
 * window and rebuilds the list view, which pulls the row count and each row through OnGetItemCount
 * and OnUpdateItem. CancelGuildJoinState drops one request by id and refreshes the view.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using SealServerCommon;
using SealServerCommon.DataWraper.Guild;

public class JoinStateWindow : MonoBehaviour {
    private bool awake = false;

    private List<GuildRequest> guildjoinList = new List<GuildRequest>();
    public CUIListView guildjoinView;

    private LocalizeHelper localHelper = null; 

    void Awake() {
        awake = true;

        Awake_JoinState();

        //가입 대기중인 길드 창 입니다.
        localHelper = this.GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    /// <summary>
    /// Awake is called here if Unity has not run it, so the list view callbacks are wired before
    /// the window is hidden.
    /// </summary>
    public void Init() {
        if (!awake)
            Awake();

        HideWindow();
    }

    public void ShowWindow() {
        gameObject.SetActive(true);
    }
    public void HideWindow() {
        gameObject.SetActive(false);
    }

    public void SetGuildJoinStateList(List<GuildRequest> dataList) {
        // The caller's list is kept by reference, so removals in CancelGuildJoinState also change
        // that list.
        guildjoinList = dataList;

        gameObject.SetActive(true);
        guildjoinView.Init(true);
    }

    /// <summary>
    /// Only the first request with a matching RequestId is removed; an unknown id leaves the list
    /// as it is, but the view still refreshes.
    /// </summary>
    public void CancelGuildJoinState(int id) {
        int count = guildjoinList.Count;
        for(int i = 0; i < count; i++) {
            if(guildjoinList[i].RequestId == id) {
                guildjoinList.RemoveAt(i);
                break;
            }
        }

        guildjoinView.Refresh();
    }

    //--------------------------------
    private void Awake_JoinState() {
        guildjoinView.OnUpdateItem = OnUpdateItem;
        guildjoinView.OnGetItemCount = OnGetItemCount;
    }

    public void OnUpdateItem(int index, GameObject go) {
        JoinStateHelper helper = go.GetComponent<JoinStateHelper>();
        // Rows are numbered from 1 and the background shows on even indexes: index 0 is row "1"
        // with a background, index 1 is row "2" without one.
        helper.Init(guildjoinList[index], index+1, index%2== 0);
    }

    public int OnGetItemCount() {
        return guildjoinList.Count;
    }
    //--------------------------------

    public void CloseButtonClick() {
        HideWindow();
    }
    public void HelpButtonClick() {
    }
}
