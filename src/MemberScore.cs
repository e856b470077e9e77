// A guild member's guild dungeon score and rank inside the guild.
public class MemberScore
{
	public GuildMemberData data;
	public int rank;
	public int score;
}
