using Script.Data.Enum;

// The player's own guild as shown in the guild windows.
public class GuildInfoData
{
	public int id;
	public string name;
	public int level;
	public int curExp;
	public int point;
	public int memberNum;
	public int masterId;
	public string notice;
	public bool isFreeJoin;
	public int emblemId;
	public int rank;
	public int win;
	public int lose;
	public int yesterdayAttendanceCount;

	public bool isMaster
	{
		get { return masterId == GameDataManager.Instance.userInfo.ID; }
	}

	// curExp counts within the level; each level needs GUILD_LEVELUP_NEED_POINT of the next level.
	public void RenewExp(int point)
	{
		curExp += point;
		while (level < BasisType.GUILD_MAX_LEVEL.GetInt() && curExp >= BasisType.GUILD_LEVELUP_NEED_POINT.GetInt(level + 1))
		{
			curExp -= BasisType.GUILD_LEVELUP_NEED_POINT.GetInt(level + 1);
			level++;
		}
	}
}
