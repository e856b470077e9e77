/*
 * Sorts Hero objects by the same rules as HeroSort, but takes heroes directly instead of
 * dictionary entries. New, then equipped, then leader heroes come first. Level and grade follow in
 * the order byLevel chooses, each direction set by its own flag, with ascending ID breaking ties.
 * A null on either side makes the pair compare equal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class HeroSortByValue : Comparer<Hero>
{
    bool byLevel;
    /// <summary>
    /// True sorts higher levels first, false lower levels first.
    /// </summary>
    bool ascLevel;
    /// <summary>
    /// True sorts higher grades first, false lower grades first.
    /// </summary>
    bool ascGrade;

    public HeroSortByValue(bool byLevel, bool ascLevel, bool ascGrade)
    {
        this.byLevel = byLevel;
        this.ascLevel = ascLevel;
        this.ascGrade = ascGrade;
    }

    public override int Compare(Hero item1, Hero item2)
    {
        if (item1 == null || item2 == null)
        {
            return 0;
        }

        if (item1.isNew == true && item2.isNew == false)
            return -1;
        else if (item1.isNew == false && item2.isNew == true)
            return 1;

        if (item1.isEquipOn == true && item2.isEquipOn == false)
            return -1;
        else if (item1.isEquipOn == false && item2.isEquipOn == true)
            return 1;

        if (item1.isLeaderOn == true && item2.isLeaderOn == false)
            return -1;
        else if (item1.isLeaderOn == false && item2.isLeaderOn == true)
            return 1;

        int result;
        // Because each Sort helper already falls back to ID, the second helper only changes the
        // result when both heroes share an ID.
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
            // A tie on grade is broken by ascending ID, independent of ascGrade.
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
        // e.g. levels 30 and 20 with ascLevel true return -1, placing the level-30 hero first.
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
