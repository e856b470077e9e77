/*
 * A separate guild ranking window that parses the ranking reply into its own rankList, where
 * GuildRankTab goes through GuildData. Awake wires the list view callbacks and localizes; Init
 * runs Awake itself if Unity has not yet, then hides the window. ShowWindow loads page 0 and
 * replaces rankList, and NextPage appends later pages and moves focus to the new rows. Both stop
 * early when GuildData.IsExitGuild() is true.
 */
using UnityEngine;
using System.Collections.Generic;
using SealServerCommon.DataWraper.Guild;
using Sfs2X.Entities.Data;
using SealServerCommon.DataWraper.User;

public class GuildRankWindow : MonoBehaviour
{
    /// <summary>
    /// Set by Awake so Init can tell whether Awake has run; Unity runs Awake only once an object
    /// becomes active.
    /// </summary>
    bool awake;
    LocalizeHelper localHelper;
    //! ListView 
    public CUIListView listViewRank;
    private int curPage;

    bool isNextPage = true;
    List<GuildRankData> rankList = new List<GuildRankData>();

    void Awake()
    {
        awake = true;
        Awake_GuildRank();
        localHelper = GetComponent<LocalizeHelper>();

        localHelper.Localize();
    }

    //! 초기화
    public void Init()
    {
        if (!awake) { Awake(); }
        HideWindow();
    }

    //! 윈도우 열기
    public void ShowWindow()
    {
        this.gameObject.SetActive(true);

        // The window is activated before this check, so on exit it stays open showing whatever
        // rankList already held.
        if ( GuildData.Instance.IsExitGuild() )
        {
            return;
        }

        curPage = 0;
        SFSObject sendObj = SFSObject.NewInstance();
        sendObj.PutInt("1", curPage);
        Protocol.GetGuildRanking.Send(sendObj, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
        {
            if( isSuccess )
            {
                isNextPage = sfsObject.GetByte("2").ToBool();
                // Page 0 replaces the list, while NextPage only adds to it.
                rankList.Clear();
                ISFSArray arr = sfsObject.GetSFSArray("1");

                // Each entry uses numbered keys: 1 rank, 2 name, 3 level, 4 point, and 5 member
                // count read as a byte.
                for(int i=0; i<arr.Count;++i)
                {
                    ISFSObject obj = arr.GetSFSObject(i);

                    GuildRankData rankData = new GuildRankData();
                    rankData.rank = obj.GetInt("1");
                    rankData.name = obj.GetUtfString("2");
                    rankData.level = obj.GetInt("3");
                    rankData.point = obj.GetInt("4");
                    rankData.member = obj.GetByte("5");
                    // The first page reads the emblem from field "6" and the master name from
                    // field "7", as later pages do.
                    rankData.emblemId = obj.GetByte("6");
                    rankData.masterName = obj.GetUtfString("7");
                    rankList.Add(rankData);
                    // Log runs after the entry is added to the list.
                    rankData.Log();
                }
                listViewRank.Init(true);
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString( code, result);
            }
        });
    }

    //! 윈도우 닫기
    public void HideWindow()
    {
        this.gameObject.SetActive(false);
    }

    public void SetGuildRankList( List<GuildRankWrapper> data )
    {
    }

    //! ------------------------------------------------------------------------------------
    //! 길드 랭킹
    //! ------------------------------------------------------------------------------------
    private void Awake_GuildRank()
    {
        // Both callbacks read rankList, so the list view draws what the latest reply put there.
        listViewRank.OnUpdateItem = OnUpdateItem;
        listViewRank.OnGetItemCount = OnGetItemCount;
    }

    //! ListView 
    public void OnUpdateItem(int index, GameObject go)
    {
        GuildRankHelper helper = go.GetComponent<GuildRankHelper>();
        helper.RenewHelper(rankList[index]);
    }

    //! ListView 
    public int OnGetItemCount()
    {
        return rankList.Count;
    }

    //! 닫기
    public void CloseButtonClick()
    {
        HideWindow();
    }

    //! 도움말
    public void HelpButtonClick()
    {
    }

    //! 다음 페이지
    public void NextPage()
    {
        // Both checks return before any request is sent, leaving curPage unchanged.
        if ( !isNextPage ) { return; }

        if (GuildData.Instance.IsExitGuild())
        {
            return;
        }

        // The page number is advanced only once the request succeeds (a refused one gets no
        // callback, and Send drops a second request while one waits).
        int nextPage = curPage + 1;
        SFSObject sendObj = SFSObject.NewInstance();
        sendObj.PutInt("1", nextPage);
        Protocol.GetGuildRanking.Send(sendObj, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
        {
            if( isSuccess )
            {
                curPage = nextPage;
                isNextPage = sfsObject.GetByte("2").ToBool();

                ISFSArray arr = sfsObject.GetSFSArray("1");
                for(int i=0; i<arr.Count;++i)
                {
                    ISFSObject obj = arr.GetSFSObject(i);
                    GuildRankData rankData = new GuildRankData();
                    rankData.rank = obj.GetInt("1");
                    rankData.name = obj.GetUtfString("2");
                    rankData.level = obj.GetInt("3");
                    rankData.point = obj.GetInt("4");
                    rankData.member = obj.GetByte("5");
                    rankData.emblemId = obj.GetByte("6");
                    rankData.masterName = obj.GetUtfString("7");
                    rankList.Add(rankData);
                    rankData.Log();
                }

                listViewRank.Refresh();
                // The focus index is curPage * 10 - 1: 9 after page 1 and 19 after page 2.
                listViewRank.SetFocus(curPage * 10 - 1);
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString( code, result);
            }
        });
    }
}
