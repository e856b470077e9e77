namespace Com.Prinovan.TownMini
{
	/// <summary>
	/// The friend whose hero is taken along into a stage.
	/// </summary>
	public class HelpFriendData
	{
		public int userId;
		public string name;
		public int heroId;
	}
}
