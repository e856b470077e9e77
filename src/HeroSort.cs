/*
 * Orders dictionary entries of heroes by their Hero values, and the int keys are ignored. New
 * heroes come first, then equipped ones, then leaders. Remaining ties go to level and grade in the
 * order byLevel chooses, each direction set by its own flag. A null hero on either side makes the
 * pair compare equal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class HeroSort : Comparer<KeyValuePair<int, Hero>>
{
    bool byLevel;
    /// <summary>
    /// True puts higher levels first (item1 higher returns -1); false puts lower levels first.
    /// ascGrade works the same way for grade.
    /// </summary>
    bool ascLevel;
    bool ascGrade;

    public HeroSort(bool byLevel, bool ascLevel, bool ascGrade)
    {
        this.byLevel = byLevel;
        this.ascLevel = ascLevel;
        this.ascGrade = ascGrade;
    }

    public override int Compare(KeyValuePair<int, Hero> item1, KeyValuePair<int, Hero> item2)
    {
        if (item1.Value == null || item2.Value == null)
        {
            return 0;
        }

        if (item1.Value.isNew == true && item2.Value.isNew == false)
            return -1;
        else if (item1.Value.isNew == false && item2.Value.isNew == true)
            return 1;

        if (item1.Value.isEquipOn == true && item2.Value.isEquipOn == false)
            return -1;
        else if (item1.Value.isEquipOn == false && item2.Value.isEquipOn == true)
            return 1;

        if (item1.Value.isLeaderOn == true && item2.Value.isLeaderOn == false)
            return -1;
        else if (item1.Value.isLeaderOn == false && item2.Value.isLeaderOn == true)
            return 1;

        int result;
        if (byLevel)
        {
            result = SortLevel(item1, item2);
            // SortLevel returns 0 only when level and ID both match, because equal levels already
            // fall back to ID; so the grade check runs only for entries holding heroes with the
            // same ID.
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

    int SortGrade(KeyValuePair<int, Hero> item1, KeyValuePair<int, Hero> item2)
    {
        if (item1.Value.curGrade > item2.Value.curGrade)
        {
            return ascGrade ? -1 : 1;
        }
        else if (item1.Value.curGrade < item2.Value.curGrade)
        {
            return ascGrade ? 1 : -1;
        }
        else
        {
            // Equal grades fall back to ascending ID whatever ascGrade says; e.g. IDs 5 and 9 give
            // -1, so 5 sorts first.
            if (item1.Value.ID > item2.Value.ID)
            {
                return 1;
            }
            else if (item1.Value.ID < item2.Value.ID)
            {
                return -1;
            }
        }
        return 0;
    }

    int SortLevel(KeyValuePair<int, Hero> item1, KeyValuePair<int, Hero> item2)
    {
        if (item1.Value.curLevel > item2.Value.curLevel)
        {
            return ascLevel ? -1 : 1;
        }
        else if (item1.Value.curLevel < item2.Value.curLevel)
        {
            return ascLevel ? 1 : -1;
        }
        else
        {
            if (item1.Value.ID > item2.Value.ID)
            {
                return 1;
            }
            else if (item1.Value.ID < item2.Value.ID)
            {
                return -1;
            }
        }
        return 0;
    }
}
