// A friend request, sent or received; requestId identifies the request on the server.
public class RequestFriendData
{
	public int requestId;
	public int userId;
	public string name;
	public int level;
	public int titleId;
	public int leaderId;

	public void Log()
	{
	}
}
