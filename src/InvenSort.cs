/*
 * Three comparers order the inventory tabs, each exposed as a shared static instance for
 * List.Sort. Summon items put ID 49145 first, then ID 49199, then items whose owned count reaches
 * pieceNum. Hero pieces put summonable heroes first, then higher grades, and ties return 0.
 */
using System.Collections.Generic;

public class SummonSort : IComparer<ItemInfoData>
{
    public static IComparer<ItemInfoData> instance = new SummonSort();

    public int Compare(ItemInfoData x, ItemInfoData y)
    {
        // A flag is true when the owned count reaches pieceNum, so 10 owned with pieceNum 10
        // counts as summonable.
        bool ih_x = ItemDataHelper.Instance.GetItem(x.ID) >= x.pieceNum;
        bool ih_y = ItemDataHelper.Instance.GetItem(y.ID) >= y.pieceNum;

        // 소환패_일반 우선 정렬
        if ((x.ID == 49145 && y.ID != 49145))
            return -1;
        else if ((x.ID != 49145 && y.ID == 49145))
            return 1;

        // 49199 소환패 우선 정렬
        if (x.ID == 49199 && y.ID != 49199)
            return -1;
        else if (x.ID != 49199 && y.ID == 49199)
            return 1;

        // 소환가능 여부 정렬
        if (ih_x && !ih_y)
            return -1;
        else if (!ih_x && ih_y)
            return 1;

        // Items equal under all three rules have no fixed relative order, because List.Sort is not
        // stable.
        return 0;
    }
}

public class ItemInfoSort : IComparer<ItemInfoData>
{
    public static IComparer<ItemInfoData> instance = new ItemInfoSort();

    public int Compare(ItemInfoData x, ItemInfoData y)
    {
        // Returns -1 when only x is ID 49145 or 49146, so those two move ahead of every other
        // item.
        if (priorityItem(x) && !priorityItem(y))
            return -1;
        else if (!priorityItem(x) && priorityItem(y))
            return 1;

        return 0;
    }

    private bool priorityItem(ItemInfoData item)
    {
        // 소환패_일반, 소환패_특선
        return item.ID == 49145 || item.ID == 49146;
    }
}

public class PieceSort : IComparer<HeroInfoData>
{
    public static IComparer<HeroInfoData> instance = new PieceSort();

    public int Compare(HeroInfoData x, HeroInfoData y)
    {
        // Uses the same summonable test as SummonSort, keyed by hero index.
        bool ih_x = ItemDataHelper.Instance.GetItem(x.index) >= x.pieceNum;
        bool ih_y = ItemDataHelper.Instance.GetItem(y.index) >= y.pieceNum;

        // 소환가능 여부 정렬
        if (ih_x && !ih_y)
            return -1;
        else if (!ih_x && ih_y)
            return 1;

        // 등급 내림차순 정렬
        if (x.grade > y.grade)
            return -1;
        else if (x.grade < y.grade)
            return 1;

        // Heroes with the same summonable state and grade compare equal.
        return 0;
    }
}
