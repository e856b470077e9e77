// Stand-in game server: one client connection, its session token, its zone and the answers to its requests.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using AesEncrypterWindow;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Requests;
using Sfs2X.Util;

public class Session
{
    public const string AuthZone = "seal_auth";
    public const string GameZone = "seal";
    public const int ZoneIndex = 1;
    public const int ServerNo = 1;
    public const int UpdateKey = 1;
    public const int AuthKey = 1;
    public const byte Success = 1;
    public const byte Failed = 0;
    public const byte NotFoundUser = 39;

    private static int lastId;

    private readonly TcpClient client;
    private readonly NetworkStream stream;
    private readonly int id = System.Threading.Interlocked.Increment(ref lastId);
    private readonly string token = Guid.NewGuid().ToString("N");
    private string zone;

    public Session(TcpClient client)
    {
        this.client = client;
        stream = client.GetStream();
    }

    public void Run()
    {
        Log("connected from " + client.Client.RemoteEndPoint);
        SFSObject handshake = new SFSObject();
        handshake.PutBool("success", true);
        Send(stream, SFSEvent.CONNECTION, handshake, token);
        try {
            SFSObject message;
            while ((message = DefaultSFSDataSerializer.ReadFrame(stream)) != null) {
                string type = message.GetUtfString("t");
                ISFSObject p = message.GetSFSObject("p");
                if (type == LoginRequest.TYPE)
                    Login(p.GetUtfString("zoneName"), p.GetUtfString("userName"), p.GetSFSObject("params"));
                else if (type == ExtensionRequest.TYPE)
                    Extension(p.GetUtfString("cmd"), p.GetSFSObject("params"));
            }
        } catch (IOException) {
        } catch (Exception e) {
            Log("closed on a request it can't read: " + e);
        }
        client.Close();
        Log("disconnected");
    }

    private void Login(string zoneName, string userName, ISFSObject parameters)
    {
        SFSObject data = new SFSObject();
        if (zoneName == AuthZone) {
            SFSObject server = new SFSObject();
            server.PutInt("1", ServerNo);
            server.PutUtfString("2", "Stand-in " + Program.Host);
            server.PutByte("3", 2);
            server.PutByte("4", 1);
            server.PutByte("5", 1);
            SFSArray servers = new SFSArray();
            servers.AddSFSObject(server);
            SFSArray accounts = new SFSArray();
            accounts.AddSFSObject(SampleAccount.ServerAccount());
            data.PutSFSArray("1", servers);
            data.PutSFSArray("2", accounts);
            data.PutInt("3", AuthKey);
        } else if (zoneName != GameZone + ZoneIndex) {
            LoginError(userName, "no zone " + zoneName, Failed);
            return;
        } else {
            int accountId = parameters.GetInt("100");
            if (accountId != 0 && (accountId != SampleAccount.AccountId || Decrypt(parameters.GetSFSObject("6").GetByteArray("12").Bytes) != SampleAccount.AccountKey)) {
                LoginError(userName, "no account " + accountId, NotFoundUser);
                return;
            }
        }
        zone = zoneName;
        Log("login of " + userName + " to zone " + zoneName);
        SFSObject args = new SFSObject();
        args.PutSFSObject("data", data);
        Send(stream, SFSEvent.LOGIN, args, null);
    }

    private void LoginError(string userName, string reason, byte code)
    {
        Log("login of " + userName + " refused: " + reason);
        SFSObject error = new SFSObject();
        error.PutUtfString("errorMessage", code.ToString());
        Send(stream, SFSEvent.LOGIN_ERROR, error, null);
    }

    private void Extension(string cmd, ISFSObject parameters)
    {
        SFSObject reply;
        switch (cmd) {
            case "3":
                return;
            case "5":
                Log("LoginServerInfo for " + Decrypt(Convert.FromBase64String(parameters.GetUtfString("1"))) + ", server " + parameters.GetByte("2"));
                reply = ServerInfo(Program.Host, Program.Port);
                break;
            case "92":
                reply = ResourceVersion(token);
                break;
            case "8":
                reply = SampleAccount.LoginUserInfo();
                break;
            case "111":
                reply = SampleAccount.EnterTown();
                break;
            default:
                Log("#" + cmd + " not served " + (parameters.Size() > 0 ? parameters.GetDump(false) : ""));
                return;
        }
        Log("#" + cmd + " answered in zone " + zone);
        SFSObject args = new SFSObject();
        args.PutUtfString("cmd", cmd);
        args.PutSFSObject("params", reply);
        Send(stream, SFSEvent.EXTENSION_RESPONSE, args, null);
    }

    public static SFSObject ServerInfo(string host, int port)
    {
        SFSObject reply = new SFSObject();
        reply.PutByte("0", Success);
        reply.PutUtfString("1", host);
        reply.PutInt("2", port);
        reply.PutInt("3", UpdateKey);
        reply.PutInt("4", ZoneIndex);
        reply.PutByte("5", (byte)AppVersionStatus.TOSS_RECEIVE);
        return reply;
    }

    public static SFSObject ResourceVersion(string sessionToken)
    {
        SFSArray list = new SFSArray();
        foreach (TableStore.Table table in TableStore.Tables) {
            SFSObject entry = new SFSObject();
            entry.PutByte("1", table.Type);
            entry.PutShort("2", table.Version);
            entry.PutByte("3", 0);
            list.AddSFSObject(entry);
        }
        SFSObject reply = new SFSObject();
        reply.PutByte("0", Success);
        reply.PutByteArray("1", Encrypt(sessionToken, TableStore.ResourceKey));
        reply.PutByteArray("2", Encrypt(sessionToken, TableStore.ResourceIV));
        reply.PutShort("3", TableStore.ResourceVersion);
        reply.PutSFSArray("4", list);
        return reply;
    }

    public static void Send(NetworkStream stream, string type, SFSObject parameters, string sessionToken)
    {
        SFSObject message = new SFSObject();
        message.PutUtfString("t", type);
        message.PutSFSObject("p", parameters);
        if (sessionToken != null)
            message.PutUtfString("tk", sessionToken);
        lock (stream)
            DefaultSFSDataSerializer.WriteFrame(stream, message);
    }

    private string Decrypt(byte[] data)
    {
        return Encoding.UTF8.GetString(new AesEncrypter(token).decrypt(data));
    }

    private static ByteArray Encrypt(string sessionToken, string text)
    {
        return new ByteArray(new AesEncrypter(sessionToken).encrypt(Encoding.UTF8.GetBytes(text)));
    }

    private void Log(string message)
    {
        Program.Log("#" + id + " " + message);
    }
}
