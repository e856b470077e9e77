/*
 * Chooses when to apply something: OnStart (0, the default), OnAwake, or Never.
 */
using UnityEngine;

public enum AutoApplySchedule
{
    OnStart,
    OnAwake,
    Never,
}
