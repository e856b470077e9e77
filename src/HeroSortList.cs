/*
 * Sorts Hero objects by level and grade, optionally first putting heroes that are available for a
 * task ahead of unavailable ones. The type passed in picks which availability flag counts:
 * Dispatch uses ImpossibleDispatch, Training uses ImpossibleTraining, and any other value skips
 * that step. Unlike HeroSort and HeroSortByValue, new, equipped and leader status play no part.
 * Ties end with ascending hero ID, and a null hero compares equal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class HeroSortList : Comparer<Hero>
{
    bool byLevel;
    bool ascLevel;
    bool ascGrade;

    /// <summary>
    /// Defaults to HeroSortType.None, under which only level, grade and ID decide the order.
    /// </summary>
    HeroSortType type;

    public
        HeroSortList(bool byLevel, bool ascLevel, bool ascGrade, HeroSortType type = HeroSortType.None)
    {
        this.byLevel = byLevel;
        this.ascLevel = ascLevel;
        this.ascGrade = ascGrade;
        this.type = type;
    }

    public override int Compare(Hero item1, Hero item2)
    {
        if (item1 == null || item2 == null)
        {
            return 0;
        }

        if (type == HeroSortType.Dispatch)
        {
            // Heroes with the flag false come first; if both share the flag, the comparison moves
            // on to level and grade.
            if (item1.ImpossibleDispatch == false && item2.ImpossibleDispatch == true)
                return -1;
            else if (item1.ImpossibleDispatch == true && item2.ImpossibleDispatch == false)
                return 1;
        }
        else if (type == HeroSortType.Training)
        {
            if (item1.ImpossibleTraining == false && item2.ImpossibleTraining == true)
                return -1;
            else if (item1.ImpossibleTraining == true && item2.ImpossibleTraining == false)
                return 1;
        }

        int result;
        // byLevel picks which helper runs first; since each helper ends on an ID tie-break, the
        // second one decides only for heroes with equal IDs.
        if (byLevel)
        {
            result = SortLevel(item1, item2);
            if (result == 1 || result == -1)
            {
                return result;
            }
            result = SortGrade(item1, item2);
            if (result == 1 || result == -1)
            {
                return result;
            }
        }
        else
        {
            result = SortGrade(item1, item2);
            if (result == 1 || result == -1)
            {
                return result;
            }
            result = SortLevel(item1, item2);
            if (result == 1 || result == -1)
            {
                return result;
            }
        }
        return 0;
    }

    int SortGrade(Hero item1, Hero item2)
    {
        if (item1.curGrade > item2.curGrade)
        {
            return ascGrade ? -1 : 1;
        }
        else if (item1.curGrade < item2.curGrade)
        {
            return ascGrade ? 1 : -1;
        }
        else
        {
            if (item1.ID > item2.ID)
            {
                return 1;
            }
            else if (item1.ID < item2.ID)
            {
                return -1;
            }
        }
        return 0;
    }

    int SortLevel(Hero item1, Hero item2)
    {
        if (item1.curLevel > item2.curLevel)
        {
            return ascLevel ? -1 : 1;
        }
        else if (item1.curLevel < item2.curLevel)
        {
            return ascLevel ? 1 : -1;
        }
        else
        {
            if (item1.ID > item2.ID)
            {
                return 1;
            }
            else if (item1.ID < item2.ID)
            {
                return -1;
            }
        }
        return 0;
    }
}
