/*
 * Declares a component with no members of its own.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using SealServerCommon;

public class MissionHelper : MonoBehaviour
{
}
