using System;

// One friend of the player (game or LINE friend), with the honor exchange state and, when the
// friend is set as a special friend, its type and reward progress.
public class FriendData
{
	public int userId;
	public string name;
	public int level;
	public int titleId;
	public int leaderId;
	public byte type;
	public DateTime date;
	public int rewardCount;
	public bool isOnline;
	public DateTime logOutTime;
	// A heart can be sent once the send cooldown (honorTime) has passed.
	public bool isSendHonor
	{
		get { return honorTime < NonCreateSingleton<GameKeyManager>.Instance.CurTime; }
	}
	public byte honorState;
	public DateTime honorTime;
	public string lineId;
	public string lineName;
	public string pictureUrl;
}
