// Player "1" left the town room; handled as in the guild room.
public class ExitTownRoomUserHandler : ExitGuildRoomUserHandler
{
    public override Protocol Code
    {
        get { return Protocol.ExitTownRoomUser; }
    }
}
