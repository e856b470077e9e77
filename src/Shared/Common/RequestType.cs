namespace Shared.Common
{
	// Answer to a guild join request, sent as a byte.
	public enum RequestType
	{
		Accept = 1,
		Reject = 2,
	}
}
