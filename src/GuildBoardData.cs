using System;

/// <summary>
/// One post on the guild board.
/// </summary>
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
