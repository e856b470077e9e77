// A player in the town room moved; handled as in the guild room.
public class MoveTownRoomUserHandler : MoveGuildRoomUserHandler
{
    public override Protocol Code
    {
        get { return Protocol.MoveTownRoomUser; }
    }
}
