// A friend placed in one of the special friend slots; date is when the bond started and
// rewardCount how many bond rewards have been taken.
public class SpecialFriendData : FriendData
{
	public void Log()
	{
	}
}
