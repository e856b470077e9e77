/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
#region Using
using UnityEngine;
using Script.Data;
using Script.Data.Enum;
#endregion

public class WorldRewardHelper : MonoBehaviour
{
}
