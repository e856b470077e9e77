/*
 * Shows one ranking type's current-season leaderboard, with the local player's own row above it.
 * ShowWindow registers HideWindow with the UI stack, activates the popup and calls RenewWindow,
 * which keeps the caller's rank and score and requests the list for the 1-based type. The response
 * fills rankList and userDic and sorts by rank. Invalidate then sets the title and the own row and
 * reinitializes the list view. The list view pulls the row count from OnGetRankCount and fills
 * each row through OnUpdateRank, which joins a rank entry to its user by userId.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

public class RankingDescPopup : MonoBehaviour
{
    /// <summary>
    /// Orders by rank ascending, so rank 1 comes first. Equal ranks compare as 0 and may land in
    /// either order, because List.Sort is not stable.
    /// </summary>
    private class RankComparer : IComparer<RankingRankInfo>
    {
        public int Compare(RankingRankInfo x, RankingRankInfo y)
        {
            if (x.rank < y.rank)
                return -1;
            else if (x.rank > y.rank)
                return 1;
            else
                return 0;
        }

        public static IComparer<RankingRankInfo> instance = new RankComparer();
    }

    public CUIListView rankingListView;

    private UILabel titleLab;
    private UISprite myRankSpr;
    private UILabel myRankLab;
    private UITexture myProfileTex;
    private UILabel myNameLab;
    private UILabel myPointLab;

    private LocalizeHelper localHelper;

    private RankingBoardWindow.RankingType curType;

    private int curSeason;
    private long myRank;
    private double myScore;

    /// <summary>
    /// rankList and userDic are rebuilt together on each successful response and must stay
    /// consistent: every userId in rankList needs an entry in userDic.
    /// </summary>
    private List<RankingRankInfo> rankList = new List<RankingRankInfo>();
    private Dictionary<int, RankingUserInfo> userDic = new Dictionary<int, RankingUserInfo>();

    public class RankingRankInfo
    {
        public RankingRankInfo(int userId, long rank, double score)
        {
            this.userId = userId;
            this.rank = rank;
            this.score = score;
        }

        public int userId { get; set; }
        public long rank { get; set; }
        public double score { get; set; }
    }

    public class RankingUserInfo
    {
        public RankingUserInfo(int userId, int level, int titleId, int leaderHeroId, int leaderHeroIndex, string name)
        {
            this.userId = userId;
            this.level = level;
            this.titleId = titleId;
            this.leaderHeroId = leaderHeroId;
            this.leaderHeroIndex = leaderHeroIndex;
            this.name = name;
        }

        public int userId { get; set; }
        public int level { get; set; }
        public int titleId { get; set; }
        public int leaderHeroId { get; set; }
        public int leaderHeroIndex { get; set; }
        public string name { get; set; }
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

        //---------------------------------------
        // Init UIListView
        rankingListView.OnUpdateItem = this.OnUpdateRank;
        rankingListView.OnGetItemCount = this.OnGetRankCount;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow(RankingBoardWindow.RankingType rt, int season, long myRank, double myScore)
    {
        GameManager.Instance.AddUI(HideWindow, false);

        gameObject.SetActive(true);

        RenewWindow(rt, season, myRank, myScore);
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    public void RenewWindow(RankingBoardWindow.RankingType rt, int season, long myRank, double myScore)
    {
        curType = rt;
        curSeason = season;
        this.myRank = myRank;
        this.myScore = myScore;

        ISFSObject obj = SFSObject.NewInstance();
        // RankingType is 0-based and the server's type byte is 1-based, so Boss (2) is sent as 3.
        int type = (int)curType + 1;
        obj.PutByte("1", (byte)type);

        Protocol.GetSeasonRanking.Send(obj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess == true)
            {
                // Both collections are cleared only on success, so a failed request keeps the
                // previous list.
                rankList.Clear();
                userDic.Clear();

                ISFSArray rankArray = sfsObject.GetSFSArray("1");
                for (int i = 0, imax = rankArray.Count; i < imax; i++)
                {
                    ISFSObject rankObj = rankArray.GetSFSObject(i);
                    int userId = rankObj.GetInt("1");
                    // Rank is read as a byte and widened to long.
                    byte rank = rankObj.GetByte("2");
                    double score = rankObj.GetDouble("3");
                    rankList.Add(new RankingRankInfo(userId, rank, score));
                }

                rankArray = sfsObject.GetSFSArray("2");
                for (int i = 0, imax = rankArray.Count; i < imax; i++)
                {
                    ISFSObject userObj = rankArray.GetSFSObject(i);
                    int id = userObj.GetInt("1");
                    int lv = userObj.GetInt("2");
                    int titleId = userObj.GetInt("3");
                    int leaderHeroID = userObj.GetInt("4");
                    int leaderHeroLevel = userObj.GetInt("5");
                    string name = userObj.GetUtfString("6");

                    // Dictionary.Add throws if the response lists the same user id twice.
                    userDic.Add(id, new RankingUserInfo(id, lv, titleId, leaderHeroID, leaderHeroLevel, name));
                }

                rankList.Sort(RankComparer.instance);

                Invalidate();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    private void Invalidate()
    {
        // The title joins this popup's own word with the per-type score title from the manager's
        // table, indexed by RankingType.
        titleLab.text = string.Format("{0} - {1}", localHelper.GetWord(0), LocalizationData.Instance.GetWord(RankingBoardUIManager.SCORE_TITLE_LOCALIZE_INDEX[(int)curType]));

        Invalidate_MyRank();
        rankingListView.Init(true);
    }

    private void Invalidate_MyRank()
    {
        // The own row uses the values passed to ShowWindow and the local player's data, not the
        // response.
        myRank.SetRank(myRankSpr, myRankLab);
        int leaderHeroID = GameDataManager.Instance.userInfo.LeaderHeroID;
        myProfileTex.ItemIcon(leaderHeroID);
        myNameLab.text = string.Format("Lv.{0} {1}", GameDataManager.Instance.userInfo.Level, GameDataManager.Instance.userInfo.NicName);
        myPointLab.text = (myScore == 0) ? LocalizationData.Instance.GetWord(90255) : RankingBoardUIManager.Instance.ToStringFromScore(curType, myScore);
    }

    /// <summary>
    /// List view callback for each visible row; index must be below the value returned by
    /// OnGetRankCount.
    /// </summary>
    private void OnUpdateRank(int index, GameObject go)
    {
        RankingRankInfo rankInfo = rankList[index];
        // Throws KeyNotFoundException if a ranked user has no entry in userDic.
        RankingUserInfo userInfo = userDic[rankInfo.userId];

        RankingDescHelper helper = go.GetComponent<RankingDescHelper>();
        helper.RenewHelper(rankInfo, userInfo, curType);
    }

    private int OnGetRankCount()
    {
        return rankList.Count;
    }

    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI(true);
    }
}
