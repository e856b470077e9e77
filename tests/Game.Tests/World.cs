using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Util;
using ServerDefine;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as the Intro scene holds it (its managers on one object, GameInit last), linked to a
// server played by the tests: a loopback socket speaking the Sfs2X replacement's framing. Boot logs
// in and loads the shipped tables through the program's own download path.
public static class World
{
	public static NetworkManager Net;
	static readonly StringWriter Errors = new StringWriter();
	static string Token;
	// What the user info of the stand-in's sample account threw when applied at boot.
	public static Exception BootError;

	static readonly object gate = new object();
	static bool booted;
	static TcpListener listener;
	static NetworkStream link;
	static BlockingCollection<SFSObject> frames;
	static bool synced;

	public static void Boot()
	{
		lock (gate)
		{
			if (booted)
			{
				// A frame passes between tests, so what the last one closed is gone.
				EngineLoop.Step();
				if (!Net.GameServerConnector.isConnceted() || Net.GameServerConnector.ConnectPort != Port)
					Connect();
				Net.eventDic.Clear();
				Net.SentCommendList.Clear();
				// Screens a test left open are not on the back stack of the next.
				GameManager.Instance.ClearUI();
				while (frames.TryTake(out _)) { }
				return;
			}
			booted = true;
			// The game's data folder is this run's own; what the game logs as errors is kept in
			// game-tests-errors.log next to it.
			string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", data);
			Console.SetError(Errors);
			AppDomain.CurrentDomain.ProcessExit += (s, e) => {
				File.WriteAllText(Path.Combine(Path.GetTempPath(), "game-tests-errors.log"), Errors.ToString());
				try
				{
					Directory.Delete(data, true);
				}
				catch (IOException)
				{
				}
			};
			GameObject root = new GameObject("Manager");
			foreach (string name in new[] { "Camera", "SeatCamera" })
			{
				GameObject camera = new GameObject(name);
				camera.AddComponent<Camera>();
				camera.transform.parent = root.transform;
			}
			foreach (Type t in new[] { typeof(BaseManager), typeof(NetworkManager), typeof(GameManager), typeof(IAPManager), typeof(OptionManager), typeof(AssetBundleManager),
				typeof(PushManager), typeof(SoundManager), typeof(LoginManager), typeof(AdbrixManager), typeof(GameKeyManager), typeof(MultiManager),
				typeof(HeroManager), typeof(PetManager), typeof(ChattingManager), typeof(EffectManager), typeof(FacebookManager), typeof(GameCenterDataManager),
				typeof(PermissionManager), typeof(AchievementManager), typeof(GlobalBuffManager), typeof(AndroidKeyboard), typeof(GameInit) })
				root.AddComponent(t);
			// The scene's GameManager holds a slot for each seat's hero preview.
			root.GetComponent<GameManager>().seatRender = new GameObject[5];
			Net = NetworkManager.Instance;
			listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Sfs(Net.GameServerConnector).AddEventListener("sync", e => synced = true);
			Connect();
			// A listener's exception ends the connector's own event coroutine, as in Unity; one is
			// thrown there now, so that from here on Step handles the events and returns what throws.
			bool stopped = false;
			Sfs(Net.GameServerConnector).AddEventListener("stop", e => { stopped = true; throw new OperationCanceledException(); });
			Session.Send(link, "stop", new SFSObject(), null);
			for (DateTime end = DateTime.Now.AddSeconds(5); !stopped && DateTime.Now < end; )
				EngineLoop.Step();
			LoadTables();
		}
	}

	static int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	// What AuthConnector does with the LoginServerInfo reply, pointed at this test server.
	static void Connect()
	{
		LogingInfoData info = new LogingInfoData(Session.ServerInfo("127.0.0.1", Port));
		Net.mServerInfo.UserEmail = "tester@example.org";
		Net.mServerInfo.SetData(info);
		Net.CurrentConnectionState = ConnectionState.None;
		Net.SetGameServerInfo(info.ip, info.port, info.updateKey, info.zoneIndex);
		link = listener.AcceptTcpClient().GetStream();
		frames = new BlockingCollection<SFSObject>();
		NetworkStream mine = link;
		BlockingCollection<SFSObject> queue = frames;
		new Thread(() => { SFSObject f; try { while ((f = DefaultSFSDataSerializer.ReadFrame(mine)) != null) queue.Add(f); } catch (IOException) { } }) { IsBackground = true }.Start();
		Token = Guid.NewGuid().ToString("N");
		SFSObject hello = new SFSObject();
		hello.PutBool("success", true);
		Session.Send(link, SFSEvent.CONNECTION, hello, Token);
		Assert.Equal("seal1", Take("login").GetUtfString("zoneName"));
	}

	// First boot: the login answer starts GameConnector.DataDownLoad; the tables listed in the
	// ResourceVersion reply are fetched by DResourceVersion over HTTP, as downloadResource does
	// (its progress bar is the Intro screen, not built here, so the test drives its loop); then
	// DataDownLoad again finds them cached and loads every table helper.
	static void LoadTables()
	{
		TableStore.Load(Path.Combine(AppContext.BaseDirectory, "Tables"));
		Session.Send(link, SFSEvent.LOGIN, new SFSObject(), null);
		Pump();
		ResourceVersion();
		HttpListener http = new HttpListener();
		int port = FreePort();
		http.Prefixes.Add("http://127.0.0.1:" + port + "/");
		http.Start();
		new Thread(() => {
			try
			{
				while (true)
				{
					HttpListenerContext c = http.GetContext();
					byte[] file = TableStore.Find(c.Request.Url.AbsolutePath);
					if (file != null)
						c.Response.OutputStream.Write(file, 0, file.Length);
					c.Response.Close();
				}
			}
			catch (HttpListenerException)
			{
			}
		}) { IsBackground = true }.Start();
		int count = Net.resDownloadQueue.Count;
		Net.resDownCount = 0;
		for (int i = 0; Net.resDownloadQueue.Count > 0; i++)
			Net.resDownloadQueue.Dequeue().AsyncDownloadRes("127.0.0.1", port.ToString(), i);
		Frames(() => Net.resDownCount == count, 60);
		// The bundle with the bad-word list, as AssetBundleManager.DownBundle keeps it (its
		// download prompt is the Intro screen too).
		WWW bundle = new WWW("http://127.0.0.1:" + port + "/AssetBundles/text.unity3d");
		Frames(() => bundle.isDone);
		AssetBundleManager.Instance.bundleDic.Add("text.unity3d", bundle.assetBundle);
		// What downloadResource stores after its loop, so the next login keeps the cache.
		PlayerPrefs.SetInt("server_type", (int)Globals.curServerType);
		http.Stop();
		Net.GameServerConnector.DataDownLoad();
		ResourceVersion();
		Frames(() => false, 0.2f);
		Net.eventDic.Clear();
		try
		{
			new LoginUserInfoData(SampleAccount.LoginUserInfo()).Renew();
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e);
			BootError = e;
		}
	}

	public static SFSObject ResourceVersion()
	{
		SFSObject asked = Sent(Protocol.ResourceVersion);
		Reply(Protocol.ResourceVersion, Session.ResourceVersion(Token));
		return asked;
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public static SmartFox Sfs(ConnectorBase connector)
	{
		return (SmartFox)typeof(ConnectorBase).GetField("sfs2x", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connector);
	}

	static SFSObject Take(string type, string cmd = null)
	{
		DateTime end = DateTime.Now.AddSeconds(5);
		while (DateTime.Now < end)
		{
			SFSObject f;
			if (frames.TryTake(out f, 10))
			{
				SFSObject p = (SFSObject)f.GetSFSObject("p");
				if (f.GetUtfString("t") == type && (cmd == null || p.GetUtfString("cmd") == cmd))
					return p;
			}
			else
				Step();
		}
		throw new Exception("no " + type + " " + cmd + " request was sent");
	}

	// The parameters of the next request the client sent with this protocol's number.
	public static SFSObject Sent(Protocol protocol)
	{
		return (SFSObject)Take("extension", protocol.GetCommend().ToString()).GetSFSObject("params");
	}

	// A reply or push as the server sends it; returns once the client has handled it.
	public static Exception Reply(Protocol protocol, SFSObject data)
	{
		SFSObject p = new SFSObject();
		p.PutUtfString("cmd", protocol.GetCommend().ToString());
		p.PutSFSObject("params", data);
		Session.Send(link, SFSEvent.EXTENSION_RESPONSE, p, null);
		return Pump();
	}

	// Runs the client's event queue up to a marker frame. What a handler or callback throws is
	// returned (and logged).
	static Exception Pump()
	{
		Exception thrown = null;
		synced = false;
		Session.Send(link, "sync", new SFSObject(), null);
		DateTime end = DateTime.Now.AddSeconds(5);
		while (!synced && DateTime.Now < end)
		{
			Exception e = Step();
			thrown = thrown ?? e;
		}
		return thrown;
	}

	// One frame. The game connector's events are also handled here: in Unity an exception in a
	// listener ends the coroutine that handles them, and one test's screen must not stop the next.
	static Exception Step()
	{
		Exception thrown = null;
		try
		{
			Sfs(Net.GameServerConnector).ProcessEvents();
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e);
			thrown = e;
		}
		EngineLoop.Step();
		Thread.Sleep(1);
		return thrown;
	}

	public static void Frames(Func<bool> until, float seconds = 5)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!until() && DateTime.Now < end)
			Step();
	}

	// An entry of a GameUpdateData list: a hero ("2", HeroSimpleData) or a reward ("1").
	public static SFSObject Hero(int netId, int heroId)
	{
		SFSObject o = new SFSObject();
		o.PutInt("1", netId);
		o.PutInt("2", heroId);
		o.PutShort("3", 1);
		o.PutByte("4", 3);
		o.PutByte("5", 0);
		o.PutByte("6", 0);
		o.PutByte("7", 0);
		return o;
	}

	// The server's answer to GetHeroInfo: the hero's packed record, as the hero list sends it,
	// followed by its details (no learned skill).
	public static void HeroDetail(ByteArray hero)
	{
		hero.WriteInt(0);
		hero.WriteByte(1);
		hero.WriteByte(1);
		hero.WriteInt(0);
		hero.WriteShort(0);
		SFSObject detail = Ok();
		detail.PutByteArray("1", hero);
		detail.PutSFSArray("2", new SFSArray());
		Assert.Null(Reply(Protocol.GetHeroInfo, detail));
	}

	// The i-th hero of the shipped hero table.
	public static int HeroId(int i)
	{
		return HeroDataHelper.Instance.heroDic.Keys.OrderBy(k => k).ElementAt(i);
	}

	// An entry of the update block's item list ("5"): the item's id and the count now owned.
	public static SFSObject Item(int itemId, int count)
	{
		SFSObject o = new SFSObject();
		o.PutInt("1", itemId);
		o.PutInt("2", count);
		return o;
	}

	public static SFSObject Reward(RewardDataType type, int id, int count)
	{
		SFSObject o = new SFSObject();
		o.PutByte("1", (byte)type);
		o.PutInt("2", id);
		o.PutInt("3", count);
		o.PutInt("4", 0);
		return o;
	}

	public static SFSArray List(params SFSObject[] entries)
	{
		SFSArray a = new SFSArray();
		foreach (SFSObject e in entries)
			a.AddSFSObject(e);
		return a;
	}

	// What the player owns before a test: handed over as a server update block.
	public static void Give(string key, params SFSObject[] entries)
	{
		SFSObject o = new SFSObject();
		o.PutSFSArray(key, List(entries));
		new GameUpdateData(o, true).Renew(false);
	}

	public static SFSObject Ok()
	{
		SFSObject o = new SFSObject();
		o.PutByte("0", 1);
		return o;
	}

	// The object at a path under a screen's root, made where the prefab would have it.
	public static GameObject Child(GameObject parent, string path)
	{
		Transform at = parent.transform;
		foreach (string name in path.Split('/'))
		{
			Transform next = at.Find(name);
			if (next == null)
			{
				next = new GameObject(name).transform;
				next.parent = at;
			}
			at = next;
		}
		return at.gameObject;
	}
}
