using System;

namespace SealServerCommon.DataWraper.Guild
{
	/// <summary>
	/// A guild the player has applied to and is waiting on.
	/// </summary>
	public class GuildRequest
	{
		public int RequestId;
		public string Name;
		public DateTime ExpireDate;
		public int CurrentNum;
		public int MaxNum;
	}
}
