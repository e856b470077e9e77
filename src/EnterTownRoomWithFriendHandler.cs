using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The friend's town room was entered; the reply is handled as for EnterGuildRoom. This protocol
// has no automatic error text, so a failure is shown here.
public class EnterTownRoomWithFriendHandler : EnterGuildRoomHandler
{
    public override Protocol Code
    {
        get { return Protocol.EnterTownRoomWithFriend; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (IsFailed(sfsParams))
            LocalizationData.Instance.GetSeverErrorToString(Code, ReturnCode.getCode(sfsParams.GetByte("0")));

        return base.HandleEvent(evt);
    }
}
