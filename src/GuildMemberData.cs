using System;

// One member of the player's guild.
public class GuildMemberData
{
	public int id;
	public string name;
	public int level;
	public int leaderId;
	public int point;
	public int donateAmount;
	public bool online;
	public DateTime logoutTime;
	public byte honorState;
	public DateTime honorTime;
	public bool onAttendance;
	public bool attendanceRewarded;
}
