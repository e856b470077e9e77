// Stand-in of the game server (a plain console program, not a rebuild of the real one). It listens on 127.0.0.1 (port: first argument, default 9933)
// and speaks the framing of the Sfs2X replacement: each frame is a 4-byte length and one binary SFSObject {"t": type, "p": parameters}.
// It answers:
//   connect            -> "connection" {"success": true} with a new session token ("tk")
//   login, seal_auth   -> "login" {"data": {"1": [this server], "2": [the sample account], "3": auth key}}
//   login, seal<zone>  -> "login" (zone must be "seal" + ZoneIndex, else "loginError" "0"; an account id other than 0 must be the sample account's, with its key, else "loginError" "39")
//   #5 LoginServerInfo -> {"0": 1, "1": this server's ip, "2": its port, "3": update key, "4": zone index, "5": TOSS_RECEIVE (tables come from this server)}
//   #92 ResourceVersion -> {"0": 1, "1": resource key, "2": resource IV (both AES-encrypted with the session token), "3": resource version, "4": [{"1": type, "2": version, "3": 0}] of every table}
//   #8 GetLoginUserInfo -> the sample account's user info (SampleAccount)
//   #111 EnterTown     -> the sample account's town entry: attendance day 1, no new mail, no world boss, no events, no friend request
//   #3 ping            -> nothing
// and serves the tables over HTTP on port 8080 (TableStore), opened last: once that port answers, the server is ready.
// Any other command is logged as not served and gets no answer.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class Program
{
    public const string Host = "127.0.0.1";
    public static int Port;

    public static void Main(string[] args)
    {
        Port = args.Length > 0 ? int.Parse(args[0]) : 9933;
        TableStore.Load(Path.Combine(AppContext.BaseDirectory, "Tables"));
        TcpListener listener = new TcpListener(IPAddress.Parse(Host), Port);
        listener.Start();
        Log("listening on " + Host + ":" + Port);
        TableStore.Serve();
        while (true) {
            Session session = new Session(listener.AcceptTcpClient());
            Thread thread = new Thread(session.Run);
            thread.IsBackground = true;
            thread.Start();
        }
    }

    public static void Log(string message)
    {
        Console.WriteLine("[GameServer] " + message);
    }
}
