using System.Collections;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

// One SmartFox connection. Events are queued by the client and dispatched once a frame by a
// coroutine on the NetworkManager, so the listeners run on the main thread.
public abstract class ConnectorBase
{
    protected SmartFox sfs2x;

    public NetworkManager NetworkManagerRef;
    public string ConnectIP;
    public int ConnectPort;
    public int ZoneIndex;

    public ConnectorBase(NetworkManager manager)
    {
        NetworkManagerRef = manager;
        sfs2x = new SmartFox();
        SetEventListner();
        manager.StartCoroutine(processEvents());
    }

    protected abstract void SetEventListner();

    IEnumerator processEvents()
    {
        while (true)
        {
            sfs2x.ProcessEvents();
            yield return null;
        }
    }

    // Drops any earlier link first; CONNECTION reports the result.
    public virtual void Connect()
    {
        sfs2x.Disconnect();
        sfs2x.Connect(ConnectIP, ConnectPort);
    }

    public void Disconnect()
    {
        sfs2x.Disconnect();
    }

    public bool isConnceted()
    {
        return sfs2x.IsConnected;
    }

    // Requests go out through SFSSender, pointed at this connection first.
    public void Send(int cmd, ISFSObject data, bool isLastJoinedRoom, bool isResponse, bool isUDP)
    {
        SFSSender.Sfs2x = sfs2x;
        SFSSender.Send(cmd.ToString(), (SFSObject)data, isLastJoinedRoom, isResponse, isResponse, isUDP);
    }

    public string GetSFSSessionToken()
    {
        return sfs2x.SessionToken;
    }

    // Values the server encrypts for this session are keyed with the session token.
    public string getLoginDecrypt(ByteArray data)
    {
        return Globals.getAesDecrypt(GetSFSSessionToken(), data);
    }
}
