/*
 * Quest progress states valued 0 to 3 in order, acceptable through rewarded.
 */
using UnityEngine;


public enum DungeonQuestState
{
    IsAcceptable = 0,
    WasAccepted = 1,
    WasCompleted = 2,
    WasRewarded = 3,
}
