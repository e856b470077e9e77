using System;

// One post on the guild board.
public class GuildBoardData
{
	public int id;
	public string name;
	public int leaderHeroId;
	public string text;
	public DateTime date;

	public void Log()
	{
	}
}
