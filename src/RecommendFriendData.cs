/// <summary>
/// A player offered by the friend search or recommendation list.
/// </summary>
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
