using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Player "1" was added as a Bluetooth companion.
public class AddBlueToothFriendHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.AddBlueToothFriend; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        // The pending server wait ends before the failure check, so a failed reply clears it too.
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        // A failed reply leaves the list unchanged but is still reported as handled.
        if (IsFailed(sfsParams))
            return true;

        FriendShipDataHelper.Instance.BluetoothFriendList.Add(sfsParams.GetInt("1"));

        return true;
    }
}
