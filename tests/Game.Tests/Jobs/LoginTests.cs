using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// Job 2: guest login to the stand-in server: the auth zone lists the servers and this account's
// character on them, then the game zone takes the login with that account's key and answers the
// table versions.
public class LoginTests
{
	[Fact]
	public void GuestLogsInThroughAuthThenGameZone()
	{
		World.Boot();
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
		LoginManager.Instance.ChangeLoginType(LoginManager.E_LoginType.Guest);
		// GuestLoginProcess.Login; its next line stores the Intro screen's ID field.
		net.mServerInfo.UserEmail = LoginManager.Instance.UUID;
		net.CurrentConnectionState = ConnectionState.AuthConnect;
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
	}
}
