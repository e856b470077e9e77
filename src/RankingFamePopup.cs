/*
 * Shows one ranking type's previous-season leaderboard and lets the player claim that season's
 * reward. ShowWindow registers HideWindow with the UI stack, sends the request through RenewWindow
 * and plays the open animation. ReceiveRankingInfo fills rankList and sorts it by rank. Invalidate
 * then sets the title and the own row and reinitializes the list view, which pulls rows through
 * OnGetRankCount and OnUpdateRank. RewardButtonClick closes the popup and sends the claim; on
 * success ReceiveReward shows the reward popup and has the board window clear that type's reward
 * badge.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using GUIAnimator;
using Sfs2X.Entities.Data;
using UnityEngine;

public class RankingFamePopup : MonoBehaviour
{
    public CUIListView RankingFamePopupListView;

    private UILabel titleLab;
    private UISprite myRankSpr;
    private UILabel myRankLab;
    private UITexture myProfileTex;
    private UILabel myNameLab;
    private UILabel myPointLab;

    private LocalizeHelper localHelper;
    private GUIAnimData GuiAnimData;

    private RankingBoardWindow.RankingType curType;

    private int curSeason;
    private long myRank;
    private double myScore;
    private bool haveReward;

    private List<BeforeRankInfo> rankList = new List<BeforeRankInfo>();

    /// <summary>
    /// Value type, so each list entry and each RenewHelper argument is a copy.
    /// </summary>
    public struct BeforeRankInfo
    {
        /// <summary>
        /// point is a double but ReceiveRankingInfo passes an int, so it widens; for example, 1200
        /// becomes 1200.0.
        /// </summary>
        public BeforeRankInfo(string name, int lv, byte rank, byte leaderHeroId, double point)
        {
            this.name = name;
            this.level = lv;
            this.rank = rank;
            this.leaderHeroId = leaderHeroId;
            this.point = point;
        }
        public string name;
        public int level;
        public byte rank;
        public byte leaderHeroId;
        public double point;
    }

    public void Init()
    {
        Transform mainTr = transform;
        titleLab = mainTr.Find("Bg/Window/Label").GetComponent<UILabel>();
        myRankSpr = mainTr.Find("MyRank/Rank/Icon").GetComponent<UISprite>();
        myRankLab = mainTr.Find("MyRank/Rank/Label").GetComponent<UILabel>();
        myProfileTex = mainTr.Find("MyRank/Profile").GetComponent<UITexture>();
        myNameLab = mainTr.Find("MyRank/Name").GetComponent<UILabel>();
        myPointLab = mainTr.Find("MyRank/Value").GetComponent<UILabel>();

        GuiAnimData = GetComponent<GUIAnimData>();

        //---------------------------------------
        // Init UIListView
        RankingFamePopupListView.OnUpdateItem = this.OnUpdateRank;
        RankingFamePopupListView.OnGetItemCount = this.OnGetRankCount;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    /// <summary>
    /// haveReward defaults to false when the caller omits it.
    /// </summary>
    public void ShowWindow(RankingBoardWindow.RankingType rt, int season, long myRank, double myScore, bool haveReward = false)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");

        GameManager.Instance.AddUI(HideWindow, false);

        gameObject.SetActive(true);

        RenewWindow(rt, season, myRank, myScore, haveReward);

        // The animation is reset and played after the request is sent, so the popup opens while
        // the response is still pending.
        GuiAnimData.SetState(false);

        GuiAnimData.PlayAnim(GUIMethod.Scale, false);
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    public void RenewWindow(RankingBoardWindow.RankingType rt, int season, long myRank, double myScore, bool haveReward)
    {
        curType = rt;
        curSeason = season;
        this.myRank = myRank;
        this.myScore = myScore;
        this.haveReward = haveReward;

        ISFSObject obj = SFSObject.NewInstance();
        // Server type bytes are 1-based, so Online (0) is sent as 1.
        int type = (int)curType + 1;
        obj.PutByte(Protocol.INTERNAL_PARAM_RANKING_TYPE, (byte)type);

        Protocol.GetBeforeSeasonRanking.Send(obj, ReceiveRankingInfo);
    }

    private void ReceiveRankingInfo(bool isSuccess, ISFSObject sfsObject, Protocol code, ReturnCode result)
    {
        if (isSuccess == true)
        {
            // Cleared only on success, so a failed response leaves the previous rows.
            rankList.Clear();

            ISFSArray rankArray = sfsObject.GetSFSArray(Protocol.INTERNAL_PARAM_RANKING_INFO);
            for (int i = 0, imax = rankArray.Count; i < imax; i++)
            {
                ISFSObject rankObj = rankArray.GetSFSObject(i);
                string name = rankObj.GetUtfString(Protocol.INTERNAL_PARAM_ID);
                int lv = rankObj.GetInt(Protocol.INTERNAL_PARAM_LEVEL);
                byte rank = rankObj.GetByte(Protocol.INTERNAL_PARAM_SEASON_RANKING_ORDER);
                // The byte read here is stored as the entry's leaderHeroId, which the row helper
                // passes to ItemIcon.
                byte leaderHeroIndex = rankObj.GetByte(Protocol.INTERNAL_PARAM_USER_LEADER_HERO_INDEX);
                int point = rankObj.GetInt(Protocol.INTERNAL_PARAM_SEASON_RANKING_POINT);

                rankList.Add(new BeforeRankInfo(name, lv, rank, leaderHeroIndex, point));
            }

            // Sorts by rank ascending with rank 1 first, using the same comparison as RankComparer
            // in RankingDescPopup.
            rankList.Sort(
                delegate (BeforeRankInfo i1, BeforeRankInfo i2)
                {
                    if (i1.rank < i2.rank)
                        return -1;
                    else if (i1.rank > i2.rank)
                        return 1;
                    else
                        return 0;
                });

            Invalidate();
        }
    }

    private void Invalidate()
    {
        titleLab.text = string.Format("{0} - {1}", localHelper.GetWord(0), LocalizationData.Instance.GetWord(RankingBoardUIManager.SCORE_TITLE_LOCALIZE_INDEX[(int)curType]));

        Invalidate_MyRank();
        RankingFamePopupListView.Init();
    }

    private void Invalidate_MyRank()
    {
        // The own row uses the values from ShowWindow and the local player's profile, not the
        // response.
        myRank.SetRank(myRankSpr, myRankLab);
        int leaderHeroID = GameDataManager.Instance.userInfo.LeaderHeroID;
        myProfileTex.ItemIcon(leaderHeroID);
        myNameLab.text = string.Format("Lv.{0} {1}", GameDataManager.Instance.userInfo.Level, GameDataManager.Instance.userInfo.NicName);
        myPointLab.text = (myScore == 0) ? LocalizationData.Instance.GetWord(90255) : RankingBoardUIManager.Instance.ToStringFromScore(curType, myScore);
    }

    /// <summary>
    /// List view callback for each visible row index; the struct is copied into the helper.
    /// </summary>
    private void OnUpdateRank(int index, GameObject go)
    {
        BeforeRankInfo data = rankList[index];

        RankingFameHelper helper = go.GetComponent<RankingFameHelper>();
        helper.RenewHelper(data, curType);
    }

    private int OnGetRankCount()
    {
        return rankList.Count;
    }

    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI(true);
    }

    public void RewardButtonClick()
    {
        // Returns early unless the board window exists and is active, because ReceiveReward calls
        // ObtainReward on it.
        if (BaseUIManager<RankingBoardUIManager>.Instance.rankingBoardWindow == null ||
            BaseUIManager<RankingBoardUIManager>.Instance.rankingBoardWindow.gameObject.activeSelf == false)
            return;

        // The popup is closed through the UI stack before the claim request is sent.
        CloseButtonClick();

        ISFSObject obj = SFSObject.NewInstance();
        // Uses the same 1-based type byte as RenewWindow.
        int type = (int)curType + 1;
        obj.PutByte(Protocol.INTERNAL_PARAM_RANKING_TYPE, (byte)type);
        Protocol.RewardSeasonRankingReward.Send(obj, ReceiveReward);
    }

    /// <summary>
    /// Only success is handled; on failure no badge changes.
    /// </summary>
    private void ReceiveReward(bool isSuccess, ISFSObject sfsObject, Protocol code, ReturnCode result)
    {
        if (isSuccess == true)
        {
            int index1 = sfsObject.GetInt("4");
            int value1 = sfsObject.GetInt("5");
            Reward reward = new Reward(index1, value1);

            // 팝업 출력
            GameDataManager.Instance.ShowRewardGetPopup(GameDataManager.Instance.playerReward);

            // 창 갱신
            BaseUIManager<RankingBoardUIManager>.Instance.rankingBoardWindow.ObtainReward(curType);
        }
    }
}
