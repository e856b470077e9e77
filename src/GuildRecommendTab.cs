/*
 * Shows a list of recommended guilds and lets the player search guilds by name, with both features
 * filling one shared list from server responses. Init wires the list view callbacks and must run
 * before ShowWindow. The first ShowWindow fetches recommendations once, and ResetButtonClick or
 * SearchButtonClick later replace them. Each successful response goes through GetData, which
 * rebuilds recommendationList and re-initializes the list view. The list view then pulls items
 * back through OnGetRecommendationCount and OnUpdateRecommendation.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

/// <summary>
/// 추천 탭 (가입 신청 X)
/// </summary>
public class GuildRecommendTab : MonoBehaviour
{
    public CUIListView recommendationListView;  ///< 추천 길드 리스트 뷰

    /// <summary>
    /// Set before the first request is sent, so later ShowWindow calls never refetch, even if that
    /// first request failed; ResetButtonClick is what loads the list again.
    /// </summary>
    private bool onLoad = false;

    private UIInput searchIpt;              ///< 길드 명 입력
    private LocalizeHelper localHelper;

    private List<RecommendGuildInfo> recommendationList = new List<RecommendGuildInfo>();

    /// <summary>
    /// Time.time before which ResetButtonClick ignores clicks; it starts at 0, so the first click
    /// always goes through.
    /// </summary>
    private float clickTimer;

    public void Init()
    {
        var zTf = transform;

        searchIpt = zTf.Find("Search/Name").GetComponent<UIInput>();

        // The list view asks for its item count and slot contents through these callbacks, so both
        // read recommendationList.
        recommendationListView.OnUpdateItem = OnUpdateRecommendation;
        recommendationListView.OnGetItemCount = OnGetRecommendationCount;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    /// <summary>
    /// UI 활성화 시 처음 한번만 불리운다.
    /// </summary>
    public void ShowWindow()
    {
        gameObject.SetActive(true);

        if (onLoad == false)
        {
            onLoad = true;
            // 추천 리스트 최초 1회 서버 요청
            Protocol.GetGuildList.Send(null, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
            {
                if (isSuccess)
                {
                    GetData(sfsObject);
                }
                else
                {
                    LocalizationData.Instance.GetSeverErrorToString(code, result);
                }
            });
        }
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 리스트 초기화
    /// </summary>
    private void Invalidate()
    {
        recommendationListView.Init(true);
    }

    /// <summary>
    /// 추천 리스트 슬롯 업데이트
    /// </summary>
    /// <param name="index"></param>
    /// <param name="go"></param>
    private void OnUpdateRecommendation(int index, GameObject go)
    {
        var slot = go.GetComponent<GuildJoinHelper>();
        // index comes from the list view and stays below the count returned by
        // OnGetRecommendationCount.
        slot.RenewSlot(recommendationList[index]);
    }

    /// <summary>
    /// 추천 리스트 카운트 체크
    /// </summary>
    private int OnGetRecommendationCount()
    {
        return recommendationList.Count;
    }

    /// <summary>
    /// 길드 검색 버튼 클릭
    /// </summary>
    public void SearchButtonClick()
    {
        // Only names of 1 to 7 characters are sent: an empty field or an 8-character name returns
        // without any request.
        if (searchIpt.value.Length == 0 || searchIpt.value.Length > 7)
        {
            return;
        }

        var sendData = SFSObject.NewInstance();
        sendData.PutByte("1", 1);  // type - 1 (길드 이름), 2 (길드 ID)
        sendData.PutUtfString("2", searchIpt.value);
        sendData.PutInt("3", 0);
        Protocol.SerchGuild.Send(sendData, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
        {
            if(isSuccess)
            {
                GetData(sfsObject);
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    private void GetData(SFSObject sfsObject)
    {
        // Cleared before parsing, so search results replace the recommendations instead of being
        // appended to them.
        recommendationList.Clear();
        var guildsArray = sfsObject.GetSFSArray("1");
        for (int i = 0; i < guildsArray.Count; i++)
        {
            var tBase = guildsArray.GetSFSObject(i);

            RecommendGuildInfo guild = new RecommendGuildInfo();
            guild.id = tBase.GetInt("1");
            guild.emblemId = tBase.GetByte("2");
            guild.name = tBase.GetUtfString("3");
            guild.masterName = tBase.GetUtfString("4");
            guild.level = tBase.GetInt("5");
            guild.member = tBase.GetByte("6");
            guild.isFreeJoin = tBase.GetByte("7") == 2 ? true : false;  // 1인경우 가입신청, 2인 경우 바로가입
            guild.rank = tBase.GetInt("8");

            recommendationList.Add(guild);
        }

        // Rebuilds the list view so it re-reads the new count and slot data.
        Invalidate();
    }

    /// <summary>
    /// 초기화 버튼 클릭
    /// </summary>
    public void ResetButtonClick()
    {
        // Allows at most one refresh request per second: a click at Time.time 10.0 sets clickTimer
        // to 11.0, and clicks up to and including 11.0 do nothing.
        if (Time.time > clickTimer)
        {
            clickTimer = Time.time + 1;
            Protocol.GetGuildList.Send(null, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
            {
                if(isSuccess)
                {
                    GetData(sfsObject);
                }
                else
                {
                    LocalizationData.Instance.GetSeverErrorToString(code, result);
                }
            });
        }
    }
}
