/*
 * Shows the guild ranking as a paged list inside the guild window. Invalidate requests page 0 and
 * has GuildData replace its ranking list. NextPage runs when CUIListView reports the end of its
 * pages; it requests the next page and has GuildData append it. Both read isNextPage from byte "2"
 * of the reply, then point rankList at GuildData.guildRankData, so the list view draws what
 * GuildData holds.
 */
using UnityEngine;
using System.Collections.Generic;
using SealServerCommon.DataWraper.Guild;
using Sfs2X.Entities.Data;
using SealServerCommon.DataWraper.User;

public class GuildRankTab : MonoBehaviour
{
    //! ListView 
    public CUIListView listViewRank;
    /// <summary>
    /// Zero-based index of the last page loaded.
    /// </summary>
    private int curPage;

    //! Refenence
    UIScrollView scrollView;

    //! variable
    bool isNextPage = true;
    private bool isInit = false;
    List<GuildRankData> rankList = new List<GuildRankData>();

    public void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;

        listViewRank.OnUpdateItem = OnUpdateItemRank;
        listViewRank.OnGetItemCount = OnGetItemRankCount;

        listViewRank.OnEndOfPages  = OnEndScroll;

        scrollView = this.transform.Find("ScrollBg/Scroll").GetComponent<UIScrollView>();
    }

    public void Invalidate()
    {
        Init();
        this.gameObject.SetActive(true);

        // Reopening always starts again from page 0.
        curPage = 0;
        SFSObject sendObj = SFSObject.NewInstance();
        sendObj.PutInt("1", curPage);
        Protocol.GetGuildRanking.Send(sendObj, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
        {
            if( isSuccess )
            {
                isNextPage = sfsObject.GetByte("2").ToBool();

                // Passes true here, while NextPage passes false.
                GuildData.Instance.SetGuildRankInfo(sfsObject.GetSFSArray("1"), true);
                rankList = GuildData.Instance.guildRankData;
                listViewRank.Init(true);
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString( code, result);
            }
        });
    }

    //! ListView 
    public void OnUpdateItemRank(int index, GameObject go)
    {
        GuildRankHelper helper = go.GetComponent<GuildRankHelper>();
        helper.RenewHelper(rankList[index]);
    }

    //! ListView 
    public int OnGetItemRankCount()
    {
        return rankList.Count;
    }

    //! 윈도우 닫기
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    //! 드래그 끝났을때 체크
    void OnDragFinished()
    {
        if ( isNextPage )
        {
            // The threshold grows with the pages loaded: -530 after page 0 and -1060 after page 1.
            // The center of the scroll bounds must fall below it before more is loaded.
            if (scrollView.bounds.center.y < -530 * (curPage + 1))
            {
                NextPage();
            }
        }
    }

    void OnEndScroll()
    {
        if (isNextPage)
        {
            // NextPage repeats this check, so a direct call is also guarded.
            NextPage();
        }
    }

    //! 다음 페이지
    public void NextPage()
    {
        if ( !isNextPage ) { return; }

        // The page number is advanced only once the request succeeds (a refused one gets no callback,
        // and Send drops a second request while one waits), and the list is appended with false
        // rather than replaced.
        int nextPage = curPage + 1;
        SFSObject sendObj = SFSObject.NewInstance();
        sendObj.PutInt("1", nextPage);
        Protocol.GetGuildRanking.Send(sendObj, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
        {
            if( isSuccess )
            {
                curPage = nextPage;
                isNextPage = sfsObject.GetByte("2").ToBool();

                GuildData.Instance.SetGuildRankInfo(sfsObject.GetSFSArray("1"), false);
                rankList = GuildData.Instance.guildRankData;
                // Uses Refresh here, where the page 0 load uses Init(true).
                listViewRank.Refresh();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString( code, result);
            }
        });
    }

}
