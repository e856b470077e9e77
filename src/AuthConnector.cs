using System;
using System.Text;
using UnityEngine;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using ServerDefine;

// Connection to the auth server (zone seal_auth). Its login answer lists the game servers and
// this account's characters on them; LoginServerInfo then gives the address of the chosen one.
public class AuthConnector : ConnectorBase
{
    private string hashKey;

    public AuthConnector(NetworkManager manager) : base(manager) { }

    // The device key the auth login is made with: the MD5 of the device identifier.
    public void GenerateHashKeyGenerator()
    {
        // Must run before AuthLogin, which sends hashKey as the login password.
        hashKey = MD5HAshCompare.GetHash(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
    }

    public override void Connect()
    {
        // The address is read on every Connect, so changes on NetworkManager apply to the next
        // connection.
        ConnectIP = NetworkManagerRef.AuthServerIP;
        ConnectPort = NetworkManagerRef.AuthServerPort;
        base.Connect();
    }

    public void AuthLogin()
    {
        SFSObject param = SFSObject.NewInstance();
        // The login type travels in params "1" as a single byte.
        param.PutByte("1", (byte)NonCreateSingleton<LoginManager>.Instance.LoginType);
        sfs2x.Send(new LoginRequest(NetworkManagerRef.mServerInfo.UserEmail, hashKey, NetworkConfig.AUTH_ZONE, param));
    }

    protected override void SetEventListner()
    {
        sfs2x.AddEventListener(SFSEvent.CONNECTION, onConnection);
        sfs2x.AddEventListener(SFSEvent.LOGIN, onLogin);
        sfs2x.AddEventListener(SFSEvent.LOGIN_ERROR, onLoginError);
        sfs2x.AddEventListener(SFSEvent.EXTENSION_RESPONSE, onExtensionResponse);
    }

    private void onConnection(BaseEvent evt)
    {
        NetworkManagerRef.EndServerCheck();
        // An event without the success key counts as connected; only an explicit false fails.
        if (evt.Params.Contains(NetworkConfig.KEY_SUCCESS) && !(bool)evt.Params[NetworkConfig.KEY_SUCCESS])
        {
            fail(LocalizationData.Instance.GetInWord(12));
            return;
        }

        // This connection serves both the first login and a later refresh of server data, and the
        // state says which step follows. Any other state is left as is.
        if (NetworkManagerRef.CurrentConnectionState == ConnectionState.AuthConnect)
            NetworkManagerRef.CurrentConnectionState = ConnectionState.AuthLogin;
        else if (NetworkManagerRef.CurrentConnectionState == ConnectionState.InGameInfoDataStep1)
            NetworkManagerRef.CurrentConnectionState = ConnectionState.InGameInfoDataStep2;
    }

    // data: "1" servers [{"1" no, "2" name, "3" state, "4" confusion, "5" sort order}],
    // "2" this account's characters [ServerAccountInfo], "3" auth key for the game login.
    private void onLogin(BaseEvent evt)
    {
        NetworkManagerRef.EndServerCheck();
        ISFSObject data = (ISFSObject)evt.Params["data"];

        // Both lists are rebuilt on every login. A server number repeated in the reply throws in
        // Dictionary.Add.
        NetworkManagerRef.gameServerList.Clear();
        NetworkManagerRef.gameServerSortList.Clear();
        ISFSArray servers = data.GetSFSArray("1");
        for (int i = 0; i < servers.Count; i++)
        {
            ISFSObject obj = servers.GetSFSObject(i);
            GameServerInfo info = new GameServerInfo(obj.GetInt("1"), obj.GetUtfString("2"), obj.GetByte("3"), obj.GetByte("4"), obj.GetByte("5"));
            NetworkManagerRef.gameServerList.Add(info.serverNo, info);
            NetworkManagerRef.gameServerSortList.Add(info);
        }
        NetworkManagerRef.gameServerSortList.Sort(GameServerInfoSort.instance);

        ISFSArray accounts = data.GetSFSArray("2");
        for (int i = 0; i < accounts.Count; i++)
        {
            ServerAccountInfo account = new ServerAccountInfo(accounts.GetSFSObject(i));
            // Characters on servers that aren't listed are dropped. Two characters on one server
            // leave the later one.
            if (NetworkManagerRef.gameServerList.ContainsKey(account.worldId))
                NetworkManagerRef.gameServerList[account.worldId].accountInfo = account;
        }
        NetworkManagerRef.mServerInfo.AuthKey = data.GetInt("3");

        // A first login moves on to the asset bundle download; a refresh hands the new data to the
        // intro window.
        if (NetworkManagerRef.CurrentConnectionState == ConnectionState.AuthLogin)
            NetworkManagerRef.CurrentConnectionState = ConnectionState.AssetBundleDownloadStart;
        else if (NetworkManagerRef.CurrentConnectionState == ConnectionState.InGameInfoDataStep2)
            IntroUIManager.Instance.introWindow.InGameServerData();
    }

    private void onLoginError(BaseEvent evt)
    {
        NetworkManagerRef.EndServerCheck();
        // The error arrives as a string. Its code plus 1000 picks the message word, so code 3
        // shows word 1003.
        ReturnCode returnCode = ReturnCode.getCode(byte.Parse((string)evt.Params[NetworkConfig.KEY_ERROR]));
        fail(LocalizationData.Instance.GetInWord(returnCode.getValue() + 1000));
    }

    /// <summary>
    /// Resets the connection state, the loading display and the login flag so another login can
    /// start, then shows the message.
    /// </summary>
    private void fail(string message)
    {
        Disconnect();
        NetworkManagerRef.CurrentConnectionState = ConnectionState.None;
        NetworkManagerRef.isStay = false;
        NetworkManagerRef.LoadingStop();
        NonCreateSingleton<LoginManager>.Instance.isProcessing = false;
        BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(message);
    }

    // The only request on this connection is LoginServerInfo; its reply carries LogingInfoData.
    private void onExtensionResponse(BaseEvent evt)
    {
        NetworkManagerRef.EndServerCheck();
        SFSObject obj = (SFSObject)evt.Params["params"];
        // cmd is a decimal string, and a non-numeric value throws here.
        Protocol protocol = Protocol.GetProtocol(Convert.ToInt32((string)evt.Params["cmd"]));
        ReturnCode returnCode = ReturnCode.getCode(obj.GetByte("0"));
        bool isSuccess = returnCode == ReturnCode.SUCCESS;
        // Every reply reaches OnRecvProtocol, failed ones included, before LoginServerInfo is
        // handled below.
        NetworkManagerRef.OnRecvProtocol(isSuccess, obj, protocol, returnCode);
        if (isSuccess && protocol == Protocol.LoginServerInfo)
        {
            LogingInfoData info = new LogingInfoData(obj);
            NetworkManagerRef.mServerInfo.SetData(info);
            NetworkManagerRef.SetGameServerInfo(info.ip, info.port, info.updateKey, info.zoneIndex);
        }
    }
}
