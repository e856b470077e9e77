// Why a party member leaves a room; passed as the send option of PartyRoomOut, where only 1
// would select UDP.
public static class ExitType
{
	public const int User = 0;
}
