/*
 * Friend relations valued 1 to 4, so a zeroed value names no member.
 */
using UnityEngine;

public enum FriendType
{
    Couple = 1,
    BestFriend = 2,
    Mento = 3,
    Competition = 4,
}
