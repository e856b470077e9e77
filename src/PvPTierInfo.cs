/*
 * Copies one PvP tier row into properties that only the constructor sets.
 */
using Script.Data.DNData;
public class PvPTierInfo
{
    /// <summary>
    /// The table key, used as the key in pvpTierDic.
    /// </summary>
    public int id
    {
        get;
        private set;
    }

    public int minScore
    {
        get;
        private set;
    }

    public int maxScore
    {
        get;
        private set;
    }

    public int resetScore
    {
        get;
        private set;
    }

    public int downGradeScore
    {
        get;
        private set;
    }

    public PvPTierInfo(PvPTierData data)
    {
        id = data.id;
        minScore = data.min_score;
        maxScore = data.max_score;
        resetScore = data.reset_score;
        downGradeScore = data.down_grade_score;
    }
}
