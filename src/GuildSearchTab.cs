/*
 * Lists the guilds the player has applied to join, fetched from the server each time the tab is
 * shown. Init wires the list view callbacks. Each successful response rebuilds applyList and
 * re-initializes the list view, whose slots are GuildJoinCancelHelper components fed from that
 * list.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

/// <summary>
/// 가입 신청 리스트 탭
/// </summary>
public class GuildSearchTab : MonoBehaviour
{
    public CUIListView applyListView;                ///< 가입 신청 리스트 뷰

    private List<RecommendGuildInfo> applyList = new List<RecommendGuildInfo>();

    public void Init()
    {
        applyListView.OnUpdateItem = OnUpdateApplyList;
        applyListView.OnGetItemCount = OnGetApplyListCount;
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);

        Protocol.GetMyGuildRequestList.Send(null, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
        {
            if(isSuccess)
            {
                // If the response has no key "1", applyList and the list view keep whatever they
                // showed before.
                if(sfsObject.ContainsKey("1"))
                {
                    applyList.Clear();

                    var guildsArray = sfsObject.GetSFSArray("1");
                    for (int i = 0; i < guildsArray.Count; i++)
                    {
                        var tBase = guildsArray.GetSFSObject(i);

                        // Each entry wraps an index in field 1 and the guild fields in a nested
                        // object under "2"; the index is kept on the guild as guild.index.
                        int index = tBase.GetInt("1");
                        var tSData = tBase.GetSFSObject("2");
                        RecommendGuildInfo guild = new RecommendGuildInfo();
                        guild.id = tSData.GetInt("1");
                        guild.emblemId = tSData.GetByte("2");
                        guild.name = tSData.GetUtfString("3");
                        guild.masterName = tSData.GetUtfString("4");
                        guild.level = tSData.GetInt("5");
                        guild.member = tSData.GetByte("6");
                        guild.isFreeJoin = tSData.GetByte("7") == 2 ? true : false;  // 1인경우 가입신청, 2인 경우 바로가입
                        guild.rank = tSData.GetInt("8");
                        guild.index = index;
                        applyList.Add(guild);
                    }

                    // Reloads the list view so it reads the new count and slots.
                    Invalidate();
                }
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    private void Invalidate()
    {
        applyListView.Init(true);
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    private void OnUpdateApplyList(int index, GameObject go)
    {
        var slot = go.GetComponent<GuildJoinCancelHelper>();
        // index comes from the list view and stays below OnGetApplyListCount.
        slot.RenewSlot(applyList[index]);
    }

    private int OnGetApplyListCount()
    {
        return applyList.Count;
    }
}
