// A player offered by the friend search or recommendation list.
public class RecommendFriendData
{
	public int userId;
	public string name;
	public int titleId;
	public int leaderId;
	public int level;

	public void Log()
	{
	}
}
