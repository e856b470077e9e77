// Another player came into the town room; handled as in the guild room.
public class JoinTownRoomUserHandler : JoinGuildRoomUserHandler
{
    public override Protocol Code
    {
        get { return Protocol.JoinTownRoomUser; }
    }
}
