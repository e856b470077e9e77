using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 2: guest login to the stand-in server, from the intro screen's buttons after a sign-in with
// an empty ID field: the auth zone lists the servers and this account's character on them, then
// the game zone takes the login with that account's key and answers the table versions. The
// server's reconnect push sends the player back to the guild room.
public class LoginTests
{
	[Fact]
	public void GuestLogsInThroughAuthThenGameZone()
	{
		World.Boot();
		IntroWindow intro = IntroScreen();
		ProvisionUIManager provision = ProvisionScreen();
		NetworkManager net = World.Net;
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Program.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread(() => {
			try
			{
				while (true)
					new Thread(new Session(listener.AcceptTcpClient()).Run) { IsBackground = true }.Start();
			}
			catch (SocketException)
			{
			}
		}) { IsBackground = true }.Start();

		net.AuthServerIP = Program.Host;
		net.AuthServerPort = Program.Port;
		intro.InputLoginButtonClick();
		intro.GuestLoginButtonClick();
		Assert.True(intro.transform.Find("Login/QuaroniaLoginWindow/GuestLoginConfirmPopup").gameObject.activeSelf);
		intro.GuestLoginOk();
		// Confirming before both boxes are ticked is refused with the terms' message.
		UILabel refusal = Screens.Message();
		provision.ProvisionConfirmButtonClick();
		Assert.Equal("Please agree to both the terms of service and the privacy policy.", refusal.text);
		provision.ProvisionAgreeButtonClick();
		provision.PolicyAgreeButtonClick();
		provision.ProvisionConfirmButtonClick();
		World.Frames(() => net.gameServerList.Count > 0);

		GameServerInfo server = net.gameServerList[Session.ServerNo];
		Assert.Equal(SampleAccount.AccountId, server.accountInfo.accountId);
		Assert.Equal(Session.AuthKey, net.mServerInfo.AuthKey);

		// The server-select screen's choice, then LoginServerInfo's answer: the stand-in itself.
		Globals.ConnectServer = Session.ServerNo;
		net.GameServerConnector.resVer = 0;
		net.SetGameServerInfo(Program.Host, Program.Port, Session.UpdateKey, Session.ZoneIndex);
		World.Frames(() => net.GameServerConnector.resVer != 0);

		Assert.Equal(TableStore.ResourceVersion, net.GameServerConnector.resVer);
		Assert.True(net.GameServerConnector.isConnceted());
		Assert.Equal(SampleAccount.AccountId, Globals.ServerAccountId);
		net.resDownloadQueue.Clear();
		listener.Stop();
		IntroUIManager.Instance.DestoryUI();
	}

	// #183 carries the room master's hero; the client asks to enter the guild room with it.
	[Fact]
	public void ReconnectPushEntersTheGuildRoom()
	{
		World.Boot();
		SFSObject push = new SFSObject();
		push.PutUtfString("1", "127.0.0.1");
		push.PutInt("2", 7);
		push.PutInt("3", 1);
		push.PutInt("4", 1);
		push.PutUtfString("5", "Master");
		push.PutInt("6", 3001);
		Assert.Null(World.Reply(Protocol.ReConnectServerInfo, push));

		SFSObject sent = World.Sent(Protocol.EnterGuildRoomWithKey);
		Assert.Equal((int)GameDataManager.Instance.userInfo.LeaderID, sent.GetInt("1"));
		Assert.Equal(3001, sent.GetInt("2"));
	}

	// The intro screen as its prefab holds it, with the guest warning popup hidden.
	internal static IntroWindow IntroScreen()
	{
		GameObject ui = new GameObject("Intro UI");
		IntroUIManager manager = ui.AddComponent<IntroUIManager>();
		GameObject root = World.Child(ui, "Window");
		root.SetActive(false);
		foreach (string path in new[] { "Logo", "Intro/Label", "Intro/Message", "Intro/Town/Logo", "Intro/Town/Logo_Tw", "BundleWindow/Bar/Gauge",
			"BundleWindow/Title/Label", "NicknameWindow/Inner/Input_Name/Label", "NicknameWindow/Button_Confirm", "Server/SelectWindow/Bg/Label",
			"Server/SelectWindow/Bg/Name", "Server/SelectWindow/Bg/StateLab", "Server/SelectWindow/Bg/On", "Server/SelectWindow/Button_Start/Mask",
			"Server/ListWindow", "Server/GuestLoginConfirmPopup", "Login/FBLoginWindow", "Login/LineLoginWindow/Button_Guest",
			"Login/LineLoginWindow/GuestLoginConfirmPopup", "Login/QuaroniaLoginWindow/PermissionWindow", "Login/QuaroniaLoginWindow/Button_Google",
			"Login/QuaroniaLoginWindow/Button_Apple", "Login/QuaroniaLoginWindow/Button_Guest" })
			World.Child(root, path);
		World.Child(root, "Login/QuaroniaLoginWindow/GuestLoginConfirmPopup").SetActive(false);
		Screens.Add<UIInput>(root, "Login/ExistWindow/Inner/Input_Id", "NicknameWindow/Inner/Input_Name");
		IntroWindow window = root.AddComponent<IntroWindow>();
		window.serverListView = World.Child(root, "Server/ListWindow/List").AddComponent<CUIListView>();
		window.nicnameCloseBtn = World.Child(root, "NicknameWindow/Button_Close");
		root.SetActive(true);
		manager.Init();
		return window;
	}

	// The terms screen with both boxes not yet ticked.
	static ProvisionUIManager ProvisionScreen()
	{
		GameObject ui = new GameObject("Provision UI");
		foreach (string path in new[] { "Window/Provision/Agree/On", "Window/Policy/Agree/On" })
			World.Child(ui, path).AddComponent<UISprite>().enabled = false;
		World.Child(ui, "Window/AggreeButton/Label").AddComponent<UILabel>();
		foreach (string path in new[] { "Window/AggreeButton/Mask", "Window/Provision/Scroll/en", "Window/Provision/Scroll/kr", "Window/Policy/Scroll/en",
			"Window/Policy/Scroll/kr" })
			World.Child(ui, path);
		ProvisionUIManager provision = ui.AddComponent<ProvisionUIManager>();
		provision.Init();
		return provision;
	}
}
