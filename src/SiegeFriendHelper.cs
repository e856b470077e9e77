/*
 * Declares a MonoBehaviour component that has no fields or methods of its own.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Script.Data.Enum;
using UI.Slot;

public class SiegeFriendHelper : MonoBehaviour
{
}
