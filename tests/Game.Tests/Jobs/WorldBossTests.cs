using Sfs2X.Entities.Data;
using Script.Data.Enum;
using UnityEngine;
using Xunit;

// Job 17: the world boss: the lobby names the shipped world boss dungeon, its start sends that
// dungeon and loads the boss's map, the damage dealt is reported at the end, and the server's
// ranking reward is paid to the player; an empty team can't start.
public class WorldBossTests
{
	// The lobby as the town's world boss button opens it, with the server's answer.
	static WorldBossWindow Lobby()
	{
		World.Boot();
		Screens.Town();
		if (!WorldBossUIManager.IsInstance)
		{
			GameObject window = World.Child(Screens.Prefab("WorldBoss UI"), "WorldBossWindow");
			Screens.Add<UILabel>(window, "Boss/Name", "Boss/Hp/Label");
			Screens.Add<UISlider>(window, "Boss/Hp");
			Screens.Add<WorldBossRankSlot>(window, "MyRank");
			Screens.Words(window);
			window.AddComponent<WorldBossWindow>().rankListView = World.Child(window, "Rank/List").AddComponent<CUIListView>();
			window.transform.parent.gameObject.AddComponent<WorldBossUIManager>();
		}
		WorldBossWindow lobby = WorldBossUIManager.Instance.worldBossWindow;
		lobby.ShowWindow();
		World.Sent(Protocol.WorldBossInfo);
		SFSObject info = World.Ok();
		info.PutInt("1", 57700);
		info.PutInt("2", 400000);
		info.PutSFSArray("3", new SFSArray());
		Assert.Null(World.Reply(Protocol.WorldBossInfo, info));
		return lobby;
	}

	[Fact]
	public void StartFightThenDamageReportedAndRewardPaid()
	{
		WorldBossWindow lobby = Lobby();
		GameManager game = GameManager.Instance;
		Assert.Equal(400000, game.dungeonInfo.curBossHP);
		// The managers outlast the scene change, as BaseManager keeps them in the game.
		Screens.Loading();
		Object.DontDestroyOnLoad(game);
		World.Give("2", World.Hero(1701, World.HeroId(0)));
		TeamInfo team = GameDataManager.Instance.userInfo.GetTeamInfo();
		int[] heroes = team.EquipHeroList;
		team.EquipHeroList = new[] { 1701, 0, 0 };
		lobby.BattleStartButtonClick();
		team.EquipHeroList = heroes;
		Assert.Equal(57700, World.Sent(Protocol.StartWorldBossBattle).GetInt("1"));
		SFSObject started = World.Ok();
		started.PutInt("c", 3);
		Assert.Null(World.Reply(Protocol.StartWorldBossBattle, started));
		World.Frames(() => !LoadingManager.IsLoading);
		Assert.Equal(SceneName.WORLD_BOSS, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Equal(E_InGameType.WorldBoss, Extensions.InGameType);

		game.totalWorldbossDamage = 12345f;
		game.SendEndWorldBoss();
		SFSObject end = World.Sent(Protocol.EndWorldBossBattle);
		Assert.Equal(57700, end.GetInt("1"));
		Assert.Equal(12345, end.GetInt("2"));
		Assert.Equal(RandomTableDataHelper.Instance.randomArr[3], end.GetInt("r"));
		SFSObject goods = new SFSObject();
		goods.PutInt("2", 777);
		SFSObject update = new SFSObject();
		update.PutSFSObject("9", goods);
		SFSObject reply = World.Ok();
		reply.PutInt("1", 3);
		reply.PutInt("2", 12345);
		reply.PutInt("3", 99999);
		reply.PutSFSObject("4", update);
		Screens.Battle();
		Assert.Null(World.Reply(Protocol.EndWorldBossBattle, reply));
		BattleUIManager.Instance.DestroyUI();

		Assert.Equal(777, GameDataManager.Instance.userInfo.Ruby);
	}

	// Without a hero in the line-up the start is refused with a message, and nothing is sent.
	[Fact]
	public void EmptyTeamCannotStart()
	{
		WorldBossWindow lobby = Lobby();
		GameObject refusal = Screens.Refusal();
		TeamInfo team = GameDataManager.Instance.userInfo.GetTeamInfo();
		int[] heroes = team.EquipHeroList;
		team.EquipHeroList = new int[3];

		lobby.BattleStartButtonClick();
		team.EquipHeroList = heroes;
		Assert.Equal(LocalizationData.Instance.GetPopupWord(83054).info, refusal.transform.Find("Info").GetComponent<UILabel>().text);
		Assert.DoesNotContain(Protocol.StartWorldBossBattle, World.Net.SentCommendList);
	}
}
