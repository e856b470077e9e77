using System;

namespace SealServerCommon.DataWraper.Guild
{
	// A guild the player has applied to and is waiting on.
	public class GuildRequest
	{
		public int RequestId;
		public string Name;
		public DateTime ExpireDate;
		public int CurrentNum;
		public int MaxNum;
	}
}
