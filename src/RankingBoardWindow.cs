/*
 * Drives a three-tab ranking window: the current season's standings per ranking type, the previous
 * season's standings, and a season reward table. Init must run once before ShowWindow. It caches
 * the child widgets, builds one RankingPage per type for the current and previous tables, and sets
 * localHelper, and the tab refresh depends on all three. Each tab switch goes through
 * Invalidate_Tab, which activates one panel and refreshes it. The two ranking tabs fill the shared
 * myRankArr and myScoreArr from server responses, and the button handlers pass those values,
 * curSeason and the reward flags on to the detail popups.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

public class RankingBoardWindow : MonoBehaviour
{
    /// <summary>
    /// Order matters because the server identifies types by a 1-based byte: byte 1 maps to Online
    /// and byte 6 to Money once one is subtracted. The same index then selects the table child, the
    /// array slot and the RankingPage title.
    /// </summary>
    public enum RankingType
    {
        Online = 0,
        Adventure,
        Boss,
        Training,
        Battle,
        Money
    }

    /// <summary>
    /// Values match the tab child names 0 to 2 and the number passed to TabButtonClick.
    /// </summary>
    public enum TabType
    {
        RankingBoard = 0,
        HallOfFame,
        RewardInfo
    }

    /// <summary>
    /// Season number from the last current-season response, and 0 until one arrives; the fame tab
    /// and fame popup show it minus one.
    /// </summary>
    private int curSeason = 0;

    private const int RANKING_TYPE_COUNT = 6;

    private LocalizeHelper localHelper;
    /// <summary>
    /// Per-type rank and score slots indexed by RankingType. Both tab responses overwrite them, so
    /// they hold whichever tab was fetched last.
    /// </summary>
    private long[] myRankArr = new long[RANKING_TYPE_COUNT];
    private double[] myScoreArr = new double[RANKING_TYPE_COUNT];
    private bool[] haveReward = new bool[RANKING_TYPE_COUNT];
    /// <summary>
    /// Starts as RankingBoard by default and is kept across hide and show, so the window reopens on
    /// the last chosen tab.
    /// </summary>
    private TabType curTabType;

    private UILabel seasonLab;
    private UILabel timerLab;
    private UILabel[] tabLab = new UILabel[3];
    private UISprite[] tabSpr = new UISprite[3];
    private GameObject rankingObj;
    private GameObject fameObj;
    private GameObject rewardObj;
    private GameObject haveRewardObj;

    private readonly Color SELECTED_TAB_COLOR = new Color(1f, 0.73333335f, 0f);

    private RankingPage[] curPage = new RankingPage[RANKING_TYPE_COUNT];
    private RankingPage[] beforePage = new RankingPage[RANKING_TYPE_COUNT];

    private const int REWARD_COUNT = 12;
    private UILabel[] rewardLab = new UILabel[REWARD_COUNT];
    private UILabel[] countLab = new UILabel[REWARD_COUNT];

    /// <summary>
    /// Init_Fame must run before any ranking refresh, because Invalidate_Ranking also toggles the
    /// reward badges on beforePage.
    /// </summary>
    public void Init()
    {
        Init_Tab();
        Init_Ranking();
        Init_Fame();
        Init_Reward();

        // localHelper is read by every tab refresh, so ShowWindow must not be called before Init.
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow()
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");

        // Registers CloseEvent as this window's close callback with the UI stack.
        GameManager.Instance.AddUI(CloseEvent, false);

        gameObject.SetActive(true);
        
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        // The top menu stays hidden while the window is open; HideWindow turns it back on.
        TownUIManager.Instance.topMenuWindow.SetActive(false);

        Invalidate_Tab();
    }

    public void HideWindow()
    {
        TownUIManager.Instance.topMenuWindow.SetActive(true);
        
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 랭킹 화면의 탭 초기화.
    /// </summary>
    private void Init_Tab()
    {
        Transform mainTr = transform;
        for (int i = 0; i < 3; i++)
        {
            tabLab[i] = mainTr.Find(string.Format("Tab/Grid/{0}/Label", i)).GetComponent<UILabel>();
            tabSpr[i] = mainTr.Find(string.Format("Tab/Grid/{0}/On", i)).GetComponent<UISprite>();
        }

        seasonLab = mainTr.Find("Bg/Season").GetComponent<UILabel>();
        timerLab = mainTr.Find("Bg/Timer").GetComponent<UILabel>();

        rankingObj = mainTr.Find("Main/Ranking").gameObject;
        fameObj = mainTr.Find("Main/Fame").gameObject;
        rewardObj = mainTr.Find("Main/Reward").gameObject;
        // Badge on tab 1 (Hall of Fame), shown while any previous-season reward is unclaimed.
        haveRewardObj = mainTr.Find("Tab/Grid/1/New").gameObject;
    }

    /// <summary>
    /// 랭킹 화면의 탭 갱신.
    /// </summary>
    private void Invalidate_Tab()
    {
        for (int i = 0; i < 3; i++)
        {
            tabSpr[i].enabled = i == (int)curTabType;
            tabLab[i].color = i == (int)curTabType ? new Color(1f, 0.83137256f, 0f) : new Color(0.69803923f, 0.5254902f, 0.34901962f);
        }

        rankingObj.SetActive(false);
        fameObj.SetActive(false);
        rewardObj.SetActive(false);

        switch (curTabType)
        {
            case TabType.RankingBoard:
                rankingObj.SetActive(true);
                Invalidate_Ranking();
                break;

            case TabType.HallOfFame:
                fameObj.SetActive(true);
                Invalidate_Fame();
                break;

            case TabType.RewardInfo:
                rewardObj.SetActive(true);
                Invalidate_Reward();
                break;
        }
    }

    /// <summary>
    /// 랭킹 오버뷰 초기화.
    /// </summary>
    private void Init_Ranking()
    {
        Transform mainTr = transform;
        for (int i = 0; i < RANKING_TYPE_COUNT; i++)
        {
            curPage[i] = new RankingPage();
            curPage[i].Init(mainTr.Find(string.Format("Main/Ranking/Table/{0}", i)));
        }
    }

    /// <summary>
    /// 랭킹 오버뷰 갱신.
    /// </summary>
    private void Invalidate_Ranking()
    {
        Protocol.GetSeasonRankingInfo.Send(null, (isSuccess, sfsObject, code, result) =>
        {
            // A failed call leaves the labels as they were.
            if (!isSuccess || sfsObject == null)
            {
                return;
            }
            curSeason = sfsObject.GetInt("1");

            long realDate = sfsObject.GetLong("2");
            // Key "2" holds the season end as a long converted by ToDateTime; the remaining time
            // is measured against GameKeyManager's CurTime.
            System.DateTime endDate = realDate.ToDateTime();
            System.DateTime CurTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
            var temp = endDate - CurTime;

            seasonLab.text = string.Format(localHelper.GetWord(0), curSeason);
            // TimeSpan.Days drops the remainder, so 2 days 23 hours shows 2, and an end date
            // already past gives a negative count.
            timerLab.text = string.Format(localHelper.GetWord(1), temp.Days);

            ISFSArray rankInfoArray = sfsObject.GetSFSArray("3");
            // Clearing first leaves 0 for any type missing from the response.
            System.Array.Clear(myRankArr, 0, myRankArr.Length);
            System.Array.Clear(myScoreArr, 0, myScoreArr.Length);
            for (int i = 0; i < rankInfoArray.Count; i++)
            {
                ISFSObject rankInfo = rankInfoArray.GetSFSObject(i);
                // Server type bytes are 1-based, so byte 3 gives index 2, Boss. A byte of 0 or
                // above 6 indexes outside the arrays and throws.
                int index = rankInfo.GetByte("1") - 1;
                long rank = rankInfo.GetLong("2");
                double score = rankInfo.GetDouble("3");

                myRankArr[index] = rank;
                myScoreArr[index] = score;
                curPage[index].Invalidate((RankingType)index, rank);
            }

            // Every reward flag and badge is reset before key "4" is applied, so a reward that is
            // no longer in the response stops showing.
            for (int i = 0; i < RANKING_TYPE_COUNT; i++)
            {
                haveReward[i] = false;
                beforePage[i].SetActiveHaveReward(false);
            }
            haveRewardObj.SetActive(false);

            if (sfsObject.ContainsKey("4"))
            {
                rankInfoArray = sfsObject.GetSFSArray("4");
                for (int i = 0; i < rankInfoArray.Count; i++)
                {
                    ISFSObject rankInfo = rankInfoArray.GetSFSObject(i);
                    int index = rankInfo.GetByte("1") - 1;
                    haveReward[index] = true;
                    beforePage[index].SetActiveHaveReward(true);
                    
                    if(haveRewardObj.activeSelf == false)
                    {
                        haveRewardObj.SetActive(true);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Called after a reward claim succeeds. It clears that type's flag and badge, then recomputes
    /// the tab badge from all six flags; for example, clearing Boss while Money is still true
    /// leaves the badge on.
    /// </summary>
    public void ObtainReward(RankingType type)
    {
        haveReward[(int)type] = false;
        beforePage[(int)type].SetActiveHaveReward(false);

        haveRewardObj.SetActive(false);

        for (int i = 0; i < RANKING_TYPE_COUNT; i++)
        {
            if (haveReward[i] == true)
            {
                haveRewardObj.SetActive(true);
                break;
            }
        }
    }

    private void Init_Fame()
    {
        Transform mainTr = transform;
        for (int i = 0; i < RANKING_TYPE_COUNT; i++)
        {
            beforePage[i] = new RankingPage();
            beforePage[i].Init(mainTr.Find(string.Format("Main/Fame/Table/{0}", i)));
        }
    }

    /// <summary>
    /// Fills the previous-season table and replaces the per-type values in myRankArr and myScoreArr
    /// with previous-season ones.
    /// </summary>
    private void Invalidate_Fame()
    {
        Protocol.GetBeforeSeasonRankingInfo.Send(null, (isSuccess, sfsObject, code, result) =>
        {
            if (!isSuccess || sfsObject == null)
            {
                return;
            }
            // Uses curSeason from the last ranking response, so if none has arrived yet the label
            // shows 0 minus one, that is -1.
            seasonLab.text = string.Format(localHelper.GetWord(0), curSeason - 1);
            timerLab.text = string.Empty;

            ISFSArray rankInfoArray = sfsObject.GetSFSArray("1");

            System.Array.Clear(myRankArr, 0, myRankArr.Length);
            System.Array.Clear(myScoreArr, 0, myScoreArr.Length);
            for (int i = 0; i < rankInfoArray.Count; i++)
            {
                ISFSObject rankInfo = rankInfoArray.GetSFSObject(i);
                int index = rankInfo.GetByte("1") - 1;
                // Rank arrives as a byte and score as an int here, and both are widened into the
                // long and double arrays.
                byte rank = rankInfo.GetByte("2");
                int score = rankInfo.GetInt("3");

                myRankArr[index] = rank;
                myScoreArr[index] = score;
                beforePage[index].Invalidate((RankingType)index, rank);
            }
        });
    }

    private void Init_Reward()
    {
        Transform mainTr = transform;
        for (int i = 0; i < REWARD_COUNT; i++)
        {
            rewardLab[i] = mainTr.Find(string.Format("Main/Reward/Grid/{0}/Rank", i)).GetComponent<UILabel>();
            countLab[i] = mainTr.Find(string.Format("Main/Reward/Grid/{0}/Count", i)).GetComponent<UILabel>();
        }
    }

    private void Invalidate_Reward()
    {
        // The reward tab's timer label uses a fixed day count of 7 rather than server data.
        int dayCount = 7;

        seasonLab.text = string.Format(localHelper.GetWord(0), curSeason);
        timerLab.text = string.Format(localHelper.GetWord(2), dayCount);

        // Fills one row per SeasonRank reward entry. Rows past list.Count keep their earlier text,
        // and more than REWARD_COUNT (12) entries would index past the label arrays.
        var list = RewardDataHelper.Instance.GetRewardList(RewardCategoryType.SeasonRank);
        for(int i=0;i<list.Count;++i)
        {
            countLab[i].text = list[i].rewardData[0].count.ToString();
			// Equal bounds show a single rank such as 1; otherwise a range such as 4~10 is shown.
			// The [FFBF80]...[-] markup colors the cash word.
			if(list[i].condition1 == list[i].condition2)
			{
				rewardLab[i].text = string.Format("{0}{1} [FFBF80]{2}[-]",list[i].condition1, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.RANK), LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.CASH));
			}
			else
			{
				rewardLab[i].text = string.Format("{0}~{1}{2} [FFBF80]{3}[-]", list[i].condition1, list[i].condition2, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.RANK), LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.CASH));
			}
        }
    }

    /// <summary>
    /// Parses the tab index sent by the button; clicking the active tab returns early, so no new
    /// request is sent.
    /// </summary>
    public void TabButtonClick(string _index)
    {
        TabType ntt = Constant.ToEnum<TabType>(int.Parse(_index));
        if(curTabType == ntt)
        {
            return;
        }

        curTabType = ntt;
        Invalidate_Tab();
    }

    public void RankingButtonClick(string _index)
    {
        int index = int.Parse(_index);
        RankingType type = Constant.ToEnum<RankingType>(index);
        // Reads myRankArr and myScoreArr as the last ranking or fame response left them.
        RankingBoardUIManager.Instance.rankingDescPopup.ShowWindow(type, curSeason, myRankArr[index], myScoreArr[index]);
    }

    /// <summary>
    /// Opens the previous-season popup with curSeason minus one and the type's unclaimed-reward
    /// flag.
    /// </summary>
    public void FameButtonClick(string _index)
    {
        int index = int.Parse(_index);
        RankingType type = Constant.ToEnum<RankingType>(index);
        RankingBoardUIManager.Instance.rankingFamePopup.ShowWindow(type, curSeason - 1, myRankArr[index], myScoreArr[index], haveReward[index]);
    }

    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI(true);
    }

    /// <summary>
    /// Close callback registered in ShowWindow; it restores the top menu and hands the window to
    /// the manager's DestroyUI.
    /// </summary>
    private void CloseEvent()
    {
        HideWindow();
        RankingBoardUIManager.Instance.DestroyUI();
    }

    /// <summary>
    /// View over one table cell: title, rank icon and label, and reward badge. Init must receive a
    /// transform with Title, Rank, Icon and New children.
    /// </summary>
    public class RankingPage
    {
        private static readonly int[] RANKING_TITLE_LOCALIZE_INDEX = new int[]
        {
            90234,
            90235,
            90236,
            90237,
            90238,
            90239,
        };

        private UILabel titleLab;
        private UILabel rankLab;
        private UISprite rankSpr;
        private GameObject haveRewardObj;

        public void Init(Transform t)
        {
            titleLab = t.Find("Title").GetComponent<UILabel>();
            rankLab = t.Find("Rank").GetComponent<UILabel>();
            rankSpr = t.Find("Icon").GetComponent<UISprite>();
            haveRewardObj = t.Find("New").gameObject;
        }

        public void Invalidate(RankingType rt, long rank)
        {
            rank.SetRank(rankSpr, rankLab);
            titleLab.text = LocalizationData.Instance.GetWord(RANKING_TITLE_LOCALIZE_INDEX[(int)rt]);
        }

        public void SetActiveHaveReward(bool active)
        {
            haveRewardObj.SetActive(active);
        }
    }

}
