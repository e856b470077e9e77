namespace Shared.Common
{
	/// <summary>
	/// Answer to a guild join request, sent as a byte.
	/// </summary>
	public enum RequestType
	{
		Accept = 1,
		Reject = 2,
	}
}
