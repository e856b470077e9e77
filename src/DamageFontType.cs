/*
 * Damage font kinds with None last at 2, so the default is Attack.
 */
using UnityEngine;

public enum DamageFontType
{
    Attack,
    Damage,
    None,
}
