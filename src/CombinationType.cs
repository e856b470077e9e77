/*
 * Explicit values 1 to 3, so a zeroed CombinationType names no member.
 */
using UnityEngine;

public enum CombinationType
{
    Hero = 1,
    Equip = 2,
    Pet = 3,
}
