/*
 * Holds one friend entry's data: IDs, friend type, hour value, stat buff values and a reward.
 */
using UnityEngine;
using Script.Data.Enum;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

public class FriendShip
{
	public int ID;
	public int stringID;
	public FriendType friendType;
	/// <summary>
	/// ObscuredInt and ObscuredFloat keep these values encoded in memory and convert implicitly to
	/// int and float.
	/// </summary>
	public ObscuredInt hour;
	public E_StatType friendBuff;
	public ObscuredFloat buffValue;
	public ObscuredFloat btBuffValue;
	public RewardSimpleData reward;
}
