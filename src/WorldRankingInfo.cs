// A player's share of the damage dealt to a raid boss; percent is the share in percent.
public class WorldRankingInfo
{
	public string name;
	public int score;
	public float percent;
}
