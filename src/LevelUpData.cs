/*
 * Maps each level id to six per-grade values from the experience table. The queries index that
 * array with curGrade - 1, so grades run from 1 to 6. GetNextExp sums values for levels 1 through
 * curLevel. GetNextLevelExp and GetGage walk the dictionary's entries against a total experience.
 */
using System.Collections.Generic;
using Script.Data.DNData;
using Script.Data.Enum;
using UnityEngine;

public class LevelUpData
{
    private static LevelUpData instance;

    public static LevelUpData Instance
    {
        get
        {
            if (instance == null) instance = new LevelUpData();
            return instance;
        }
    }

    public Dictionary<int, int[]> levelUpDic;

    public void SetDataLoad()
    {
        List<ExpData> dData = SQLiteManager.Instance.GameDatabase.ReadTable<ExpData>();
        if (dData == null) return;

        int count = dData.Count;

        if (levelUpDic == null)
            levelUpDic = new Dictionary<int, int[]>();

        levelUpDic.Clear();

        for (int i = 0; i < count; i++)
        {
            if (dData[i] == null) continue;

            int index = dData[i].id;

            int[] value = new int[6];

            value[0] = dData[i].grade1;
            value[1] = dData[i].grade2;
            value[2] = dData[i].grade3;
            value[3] = dData[i].grade4;
            value[4] = dData[i].grade5;
            value[5] = dData[i].grade6;

            levelUpDic.Add(index, value);
        }
    }

    public int GetNextExp(int curLevel, int curGrade)
    {
        // Level 0 returns 0. For example, with grade-1 values of 100 and 150, level 2 returns 250.
        // Every key from 1 to curLevel must exist.
        if (curLevel == 0)
        {
            return 0;
        }

        int result = 0;

        for (int i = 1; i <= curLevel; i++)
        {
            result += levelUpDic[i][curGrade - 1];
        }

        return result;
    }

    /// <summary>
    /// Keeps a running sum and returns how far the first sum above totalExp lies beyond it. With
    /// values 100 and 150 and totalExp 120, it returns 250 - 120 = 130. It returns 0 if totalExp is
    /// never passed.
    /// </summary>
    public int GetNextLevelExp(int totalExp, int curGrade)
    {
        int result = 0;
        int curTotalExp = 0;

        foreach (var exp in levelUpDic)
        {
            curTotalExp += exp.Value[curGrade - 1];

            if (curTotalExp > totalExp)
            {
                result = curTotalExp - totalExp;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Counts entries, in enumeration order, until the first value that exceeds totalExp, and caps
    /// the count at maxLevel. With values 100 and 150 and totalExp 120, it returns 1. A totalExp of
    /// 0 returns 1, but a positive totalExp below the first value returns 0.
    /// </summary>
    public int GetLevel(int totalExp, int curGrade, int maxLevel)
    {
        if (totalExp == 0)
        {
            return 1;
        }

        int id = 0;
        int total = 0;
        foreach (var exp in levelUpDic)
        {
            total = exp.Value[curGrade - 1];
            if (totalExp >= total)
            {
                id++;
            }
            else
            {
                break;
            }
        }

        if (id >= maxLevel)
            return maxLevel;

        return id;
    }

    /// <summary>
    /// Uses the same count as GetLevel, then gives the fraction between the values at id and id +
    /// 1. With values 100 and 150 and totalExp 120, the result is (120 - 100) / 50 = 0.4. A capped
    /// level returns 1, and id 0 returns totalExp divided by the level-1 value.
    /// </summary>
    public float GetGage(int totalExp, int curGrade, int maxLevel)
    {
        if (totalExp == 0)
        {
            return 0;
        }

        int id = 0;
        int total = 0;
        foreach (var exp in levelUpDic)
        {
            total = exp.Value[curGrade - 1];
            if (totalExp >= total)
            {
                id++;
            }
            else
            {
                break;
            }
        }

        if (id >= maxLevel)
            return 1;

        if (id == 0)
            return (float)totalExp / (float)levelUpDic[1][curGrade - 1];

        return (float)(totalExp - levelUpDic[id][curGrade - 1]) / (float)(levelUpDic[id + 1][curGrade - 1] - levelUpDic[id][curGrade - 1]);
    }
}
