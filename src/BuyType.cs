/*
 * Three purchase kinds: Key (0, the default), Coin (1) and Social (2).
 */
using UnityEngine;

public enum BuyType
{
    Key,
    Coin,
    Social,
}
