namespace Com.Prinovan.TownMini
{
	// The friend whose hero is taken along into a stage.
	public class HelpFriendData
	{
		public int userId;
		public string name;
		public int heroId;
	}
}
