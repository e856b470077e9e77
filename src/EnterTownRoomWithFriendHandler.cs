using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The friend's town room was entered; the reply is the room snapshot, as for EnterTownRoom.
// This protocol has no automatic error text, so a failure is shown here.
public class EnterTownRoomWithFriendHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.EnterTownRoomWithFriend; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (IsFailed(sfsParams))
        {
            LocalizationData.Instance.GetSeverErrorToString(Code, ReturnCode.getCode(sfsParams.GetByte("0")));
            return true;
        }

        NonCreateSingleton<MultiManager>.Instance.ClearMultiChar();
        GuildTownInit.Instance.CreateMyLeaderHero();
        NonCreateSingleton<MultiManager>.Instance.GuildTownEnter(sfsParams);
        ServerChangeHandler.CompleteServerChange();

        return true;
    }
}
