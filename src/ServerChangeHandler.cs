using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The request just sent must be served by another game server ("1" ip, "2" port, "3" update
// key, "4" zone index). The client logs in there, goes back to the town it was in, and then
// sends the stored request again.
public class ServerChangeHandler : EventHandlerBase
{
    public delegate void ServerChangeDelegate(ISFSObject data, int udpOverride);

    private static ServerChangeDelegate changeFunc;
    private static ISFSObject changeData;
    private static bool isChanging;

    // Whether the town room is entered before the stored request is sent again.
    public static bool sendTownRoom = true;

    public override Protocol Code
    {
        get { return Protocol.ChangeServerResult; }
    }

    // Stored before each request that may need another server; a request that is served where it
    // was sent clears it with CompleteServerChange.
    public static void SetServerChangeFunc(ServerChangeDelegate func, ISFSObject data, bool sendTownRoom = true)
    {
        changeFunc = func;
        changeData = data;
        ServerChangeHandler.sendTownRoom = sendTownRoom;
    }

    public static void PlayServerChangeFunc()
    {
        if (!isChanging || changeFunc == null)
            return;

        ServerChangeDelegate func = changeFunc;
        ISFSObject data = changeData;
        CompleteServerChange();
        func(data, 0);
    }

    public static void CompleteServerChange()
    {
        changeFunc = null;
        changeData = null;
        sendTownRoom = true;
        isChanging = false;
        NonCreateSingleton<NetworkManager>.Instance.CurrentReConnectionState = ReConnectionState.None;
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NetworkManager network = NonCreateSingleton<NetworkManager>.Instance;
        network.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        isChanging = true;
        network.CurrentReConnectionState = Extensions.IsCurrentScene("guildtown_RE") ? ReConnectionState.GuildTown : ReConnectionState.LobbyTown;
        network.SetGameServerInfo(sfsParams.GetUtfString("1"), sfsParams.GetInt("2"), sfsParams.GetInt("3"), sfsParams.GetInt("4"));

        return true;
    }
}
