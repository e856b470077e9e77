/*
 * Minimap kinds 0 to 3; Monster1 and Monster2 alias values 1 and 2.
 */
using UnityEngine;

public enum DrawMinimapType
{
    Party,
    OpenWorldBoss,
    EliteMonster,
    NPC,
    Monster1 = OpenWorldBoss,
    Monster2 = EliteMonster,
}
