/*
 * Holds the ranking board window and its two popups, the per-type localization index tables, and
 * the score formatting for each ranking type. Init finds and initializes all three children.
 * DestroyUI clears the singleton, refreshes the top-menu notice for the ranking board and destroys
 * the object directly.
 */
using System;
using UnityEngine;

public class RankingBoardUIManager : BaseUIManager<RankingBoardUIManager>, IBaseUI
{
	/// <summary>
	/// Each table has six entries indexed by the integer value of RankingBoardWindow.RankingType.
	/// This one supplies the label placed before every formatted score.
	/// </summary>
	public static readonly int[] SCORE_TITLE_LOCALIZE_INDEX = {
        90253,
        90246,
        90247,
        90248,
        85232,
        90250
    };

    public static readonly int[] SCORE_TOP_TITLE_LOCALIZE_INDEX = {
        87511,
        87521,
        87531,
        87541,
        87551,
        87561
    };

    public static readonly int[] SCORE_TOP_INFO_LOCALIZE_INDEX = {
        87512,
        87522,
        87532,
        87542,
        87552,
        87562
    };

    public static readonly int[] SCORE_TOP_INFO2_LOCALIZE_INDEX = {
        87513,
        87523,
        87533,
        87543,
        87553,
        87563
    };

	public RankingBoardWindow rankingBoardWindow { get; set; }
	public RankingDescPopup rankingDescPopup { get; set; }
    public RankingFamePopup rankingFamePopup { get; set; }

	public void Init ()
	{
        Transform trans = base.transform;
        rankingBoardWindow = trans.Find("RankingBoardWindow").GetComponent<RankingBoardWindow>();
        rankingDescPopup = trans.Find("RankingDescPopup").GetComponent<RankingDescPopup>();
        rankingFamePopup = trans.Find("RankingFamePopup").GetComponent<RankingFamePopup>();

        rankingBoardWindow.Init();
        rankingDescPopup.Init();
        rankingFamePopup.Init();
	}

    public string ToStringFromScore(RankingBoardWindow.RankingType curType, double score)
    {
        // This lookup runs before the switch, so a type value outside 0 to 5 throws
        // IndexOutOfRangeException even though the switch has a default case.
        string scoreText = LocalizationData.Instance.GetWord(SCORE_TITLE_LOCALIZE_INDEX[(int)curType]);
        switch (curType)
        {
            case RankingBoardWindow.RankingType.Online:
                // The score is treated as minutes: 135 gives hour 2 and min 15, and any fractional
                // minutes are dropped by the int casts.
                int hour = (int)(score / 60);
                int min = (int)(score - hour * 60);
                return string.Format("{0} : [FFBF80]{1}{2} {3}{4}[-]", scoreText, hour, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HOUR), min, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.MIN));
            case RankingBoardWindow.RankingType.Adventure:
                // Adventure and Training print the raw double followed by the localized count
                // word, so a score of 12 shows as 12 plus that word.
                return string.Format("{0} : [FFBF80]{1}{2}[-]", scoreText, score, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.COUNT));
            case RankingBoardWindow.RankingType.Boss:
                return string.Format("{0} : [FFBF80]{1}[-]", scoreText, score);
            case RankingBoardWindow.RankingType.Training:
                return string.Format("{0} : [FFBF80]{1}{2}[-]", scoreText, score, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.COUNT));
            case RankingBoardWindow.RankingType.Battle:
                // Battle appends a literal P instead of a localized unit word.
                return string.Format("{0} : [FFBF80]{1}P[-]", scoreText, score);
            case RankingBoardWindow.RankingType.Money:
                return string.Format("{0} : [FFBF80]{1}{2}[-]", scoreText, score, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.CASH));
            default:
                return string.Empty;
        }
    }

	public void DestroyUI()
	{
		_instance = null;
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.RankingBoard);
		UnityEngine.Object.Destroy(base.gameObject);
	}

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
