using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;
using Xunit;

// Job 18: siege, through the siege window. Its slots show the shipped siege dungeons with their
// rewards; a slot's enter button asks for a match with the leader and the waiting popup opens; the
// match result pushed by the server sets who plays, in which order, and which monsters stand in the
// dungeon, and the dungeon's map is loaded. A leader below the dungeon's fight point is refused.
public class SiegeTests
{
	public static SFSObject Player(int id, string name, short index)
	{
		SFSObject hero = new SFSObject();
		hero.PutSFSObject("1", World.Hero(id * 10, World.HeroId(0)));
		hero.PutSFSArray("2", new SFSArray());
		hero.PutShort("3", index);
		SFSObject p = new SFSObject();
		p.PutInt("1", id);
		p.PutUtfString("2", name);
		p.PutInt("3", 1000);
		p.PutInt("4", id * 10);
		p.PutShort("5", index);
		p.PutSFSArray("6", World.List(hero));
		p.PutInt("8", 0);
		p.PutInt("9", 0);
		return p;
	}

	// The siege window as the challenge menu opens it, led by a hero of the given level.
	static SiegeWindow Open(short level)
	{
		World.Boot();
		Screens.Town();
		Screens.Loading();
		if (!SiegeUIManager.IsInstance)
		{
			GameObject window = World.Child(Screens.Prefab("Siege UI"), "SiegeWindow");
			Screens.UnitIcon(window, "Seat/HeroSlot/0");
			Screens.Add<UILabel>(window, "Seat/Fight/FightPoint", "MatchingPopup/Back/Sec", "FightPointLimitPopup/Back/FightPoint");
			for (int i = 0; i < 3; i++)
			{
				GameObject slot = World.Child(window, "Dungeon/Grid/" + i);
				Screens.Add<UILabel>(slot, "Back/Name", "Back/Gauge/Label", "EnterButton/Cost", "Mask/Label");
				Screens.Gauge(slot, "Back/Gauge/Bar");
				for (int r = 0; r < 3; r++)
					Screens.RewardIcon(slot, "Back/Reward/" + r);
				Screens.Words(slot);
				slot.AddComponent<SiegeDungeonSlot>().dungeonIndex = 57501 + i;
			}
			Screens.Words(World.Child(window, "FightPointLimitPopup"));
			World.Child(window, "FightPointLimitPopup").AddComponent<FightPointLimitPopup>();
			World.Child(window, "MatchingPopup").AddComponent<SiegeMatchingPopup>();
			window.AddComponent<SiegeWindow>();
			window.transform.parent.gameObject.AddComponent<SiegeUIManager>();
		}
		SFSObject leader = World.Hero(1801 + level, World.HeroId(0));
		leader.PutShort("3", level);
		World.Give("2", leader);
		GameDataManager.Instance.userInfo.LeaderID = 1801 + level;
		HeroDataHelper.Instance.RenewFightPointOfAllHero();
		SiegeWindow siege = SiegeUIManager.Instance.siegeWindow;
		siege.ShowWindow();
		return siege;
	}

	[Fact]
	public void SlotJoinsAMatchAndTheMatchIsPushed()
	{
		SiegeWindow siege = Open(60);
		Transform slot = siege.transform.Find("Dungeon/Grid/0");
		Assert.Equal(LocalizationData.Instance.GetWord(57501), slot.Find("Back/Name").GetComponent<UILabel>().text);
		Assert.True(slot.Find("Back/Reward/0").gameObject.activeSelf);

		slot.GetComponent<SiegeDungeonSlot>().EnterButtonClick();
		SFSObject join = World.Sent(Protocol.SiegeMatch);
		Assert.Equal(57501, join.GetInt("1"));
		Assert.Equal(1861, join.GetInt("2"));
		Assert.Null(World.Reply(Protocol.SiegeMatch, World.Ok()));
		Assert.True(siege.matchingPopup.gameObject.activeSelf);

		SFSObject match = new SFSObject();
		match.PutShort("1", 2);
		match.PutSFSArray("2", World.List(Player(SampleAccount.UserId, "Tester", 2), Player(3001, "Ally", 1)));
		match.PutShortArray("3", new short[] { 1, 2 });
		ByteArray monsters = new ByteArray();
		monsters.WriteShort(1);
		monsters.WriteShort(7);
		monsters.WriteInt(40002);
		match.PutByteArray("4", monsters);
		Assert.Null(World.Reply(Protocol.SiegeMatchResult, match));

		GameManager game = GameManager.Instance;
		Assert.Equal("Ally", game.multiUsersDic[3001].nickname);
		Assert.Equal(2, game.multiUserCount);
		Assert.Equal(1, game.myMultiOrder);
		Assert.Equal(40002, game.multiMonsterLinkArr[0].dungeonMonsterIndex);
		Assert.False(siege.matchingPopup.gameObject.activeSelf);
		World.Frames(() => !LoadingManager.IsLoading);
		Assert.Equal(SceneName.SIEGE, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Equal(E_InGameType.Siege, Extensions.InGameType);
	}

	// A leader below the dungeon's fight point gets the limit popup and no match is asked for.
	[Fact]
	public void WeakLeaderIsRefused()
	{
		SiegeWindow siege = Open(1);
		siege.transform.Find("Dungeon/Grid/2").GetComponent<SiegeDungeonSlot>().EnterButtonClick();
		Assert.True(siege.fightPointPopup.gameObject.activeSelf);
		Assert.DoesNotContain(Protocol.SiegeMatch, World.Net.SentCommendList);
	}
}
