/*
 * Orders secret shop items by ascending SortValue, and equal values compare as 0; the static
 * instance is shared by every caller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SecretShopItemSort : IComparer<ISecretShopItem>
{
    public static IComparer<ISecretShopItem> instance = new SecretShopItemSort();

    public int Compare(ISecretShopItem x, ISecretShopItem y)
    {
        if (x.SortValue < y.SortValue) { return -1; }
        if (x.SortValue > y.SortValue) { return 1; }
        return 0;
    }
}
