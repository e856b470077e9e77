using Script.Data.Enum;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;
using Xunit;

// Job 35: chapter occupation, through the occupation window. Heroes of the chapter's groups
// (shipped table) may hold it; the window opened on a held chapter loads the roster and the saved
// team's details, and its challenge button starts the fight with that team against the holder on
// the occupation dungeon's map. A win is reported with that team, its heroes stay posted to the
// chapter (no longer free to place) and the result is shown back in town.
public class OccupationTests
{
	// The result is shown, then the battle screen takes the player back to town.
	static void BackInTown(string result)
	{
		World.Frames(() => HeroOccupationDataHelper.Instance.occupationResultMsg != string.Empty, 5);
		Assert.Equal(result, HeroOccupationDataHelper.Instance.occupationResultMsg);
		World.Frames(() => !LoadingManager.IsLoading);
		Assert.Equal("Lobby_Town_RE", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		BattleUIManager.Instance.DestroyUI();
	}

	// Hero 3501 as the server lists it: net id, hero, level, grade, strength, transcendence, level
	// break and adventure.
	static ByteArray Hero()
	{
		ByteArray hero = new ByteArray();
		hero.WriteInt(3501);
		hero.WriteInt(10005);
		hero.WriteShort(1);
		foreach (byte b in new byte[] { 3, 0, 0, 0, 0 })
			hero.WriteByte(b);
		return hero;
	}

	[Fact]
	public void ChallengeStartsTheFightAndAWinKeepsTheTeamPosted()
	{
		World.Boot();
		Screens.Town();
		Screens.Loading();
		Screens.Battle();
		if (!OccupationUIManager.IsInstance)
		{
			GameObject window = World.Child(Screens.Prefab("Occupation UI"), "Window");
			for (int i = 0; i < 4; i++)
			{
				Screens.UnitIcon(window, "Seat/HeroSlot/" + i);
				World.Child(window, "Seat/EmptySlot/" + i);
			}
			Screens.Add<UILabel>(window, "Seat/Fight/FightPoint", "Seat/ChallengeButton/Label", "Seat/TeamBuff/BattleStyle/Stat", "Seat/TeamBuff/Element/Stat",
				"OccupationList/Count", "OccupationList/Label");
			for (int i = 0; i < 3; i++)
				Screens.Add<UISprite>(window, "Seat/TeamBuff/BattleStyle/" + i, "Seat/TeamBuff/BattleStyle/" + i + "/Icon", "Seat/TeamBuff/Element/" + i);
			World.Child(window, "Seat/TeamBuff").AddComponent<TeamBuffSlot>();
			foreach (string path in new[] { "Seat/ChallengeButton/Mask", "OccupationList/TabButton/0/On", "OccupationList/TabButton/0/Off", "OccupationList/TabButton/1/On",
				"OccupationList/TabButton/1/Off", "OccupationList/SortGrade/On", "OccupationList/SortLevel/On" })
				World.Child(window, path);
			World.Child(window.transform.parent.gameObject, "RewardWindow");
			World.Child(window.transform.parent.gameObject, "PlacementWindow");
			Screens.UnitIcon(window, "OccupationList/Slot");
			window.transform.Find("OccupationList/Slot").gameObject.SetActive(false);
			OccupationList list = World.Child(window, "OccupationList").AddComponent<OccupationList>();
			list.ItemList = World.Child(window, "OccupationList/List").AddComponent<CUIListView>();
			list.ItemList.m_Item = window.transform.Find("OccupationList/Slot").gameObject;
			Screens.Words(window);
			window.AddComponent<OccupationWindow>();
			window.transform.parent.gameObject.AddComponent<OccupationUIManager>();
		}
		HeroOccupationDataHelper occupation = HeroOccupationDataHelper.Instance;
		occupation.GetHeroOccupationSet(BalanceType.Normal, 1).heros[0] = 3501;
		GameManager.Instance.stage = Script.Data.StageDataHelper.Instance.GetStageByID(1);
		HeroDataHelper.Instance.isReceiveData = false;
		// The holder of the chapter, as the world map's chapter list keeps it.
		occupation.occupationUserData = new OccupationUserInfo { balanceType = BalanceType.Normal, chapterNum = 1, id = 2001, name = "Holder" };
		occupation.occupationResultMsg = string.Empty;

		OccupationUIManager.Instance.window.ShowUI(occupation.occupationUserData);
		World.Sent(Protocol.GetHeroList);
		SFSObject roster = World.Ok();
		roster.PutSFSArray("1", new SFSArray());
		roster.GetSFSArray("1").AddByteArray(Hero());
		Assert.Null(World.Reply(Protocol.GetHeroList, roster));
		Hero posted = HeroDataHelper.Instance.GetHero(3501);
		Assert.NotEmpty(occupation.GetHeroOccupationList(BalanceType.Normal, 1));
		Assert.Contains(posted, HeroDataHelper.Instance.GetOccupationList(BalanceType.Normal, 1));
		Assert.Equal(3501, World.Sent(Protocol.GetHeroInfo).GetInt("1"));
		World.HeroDetail(Hero());
		UILabel fightPoint = OccupationUIManager.Instance.window.transform.Find("Seat/Fight/FightPoint").GetComponent<UILabel>();
		World.Frames(() => !string.IsNullOrEmpty(fightPoint.text), 2);
		Assert.Contains(((int)HeroOccupationDataHelper.Instance.GetOccupationFightPoint()).ToString(), fightPoint.text);

		OccupationUIManager.Instance.window.ChallengeButtonClick();
		SFSObject start = World.Sent(Protocol.StartChapterOccupation);
		Assert.Equal(new[] { 3501, -1, -1 }, start.GetIntArray("3"));
		Assert.Equal(2001, start.GetInt("5"));
		Assert.Equal(0, start.GetByte("6"));
		SFSObject fight = World.Ok();
		fight.PutSFSObject("1", SiegeTests.Player(2001, "Holder", 0));
		fight.PutInt("2", 90);
		Assert.Null(World.Reply(Protocol.StartChapterOccupation, fight));
		Assert.Equal(2001, GameDataManager.Instance.enemyUser.userId);
		World.Frames(() => !LoadingManager.IsLoading);
		Assert.Equal(E_InGameType.Occupation, Extensions.InGameType);
		Assert.Equal(GameManager.Instance.dungeonInfo.Map, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

		HeroManager.Instance.SendEndOccupation(true);
		SFSObject end = World.Sent(Protocol.EndChapterOccupation);
		Assert.Equal((byte)BalanceType.Normal, end.GetByte("1"));
		Assert.Equal(1, end.GetByte("2"));
		Assert.Equal(new[] { 3501, -1, -1 }, end.GetIntArray("3"));
		Assert.Equal(2001, end.GetInt("5"));
		Assert.Equal(1, end.GetByte("6"));
		Assert.Null(World.Reply(Protocol.EndChapterOccupation, World.Ok()));

		Assert.Equal(AdventureType.Occupation, posted.adventureType);
		Assert.DoesNotContain(posted, HeroDataHelper.Instance.GetOccupationList(BalanceType.Normal, 1));
		BackInTown(string.Format(LocalizationData.Instance.GetWord(85080), SampleAccount.Name));
		occupation.GetHeroOccupationSet(BalanceType.Normal, 1).heros[0] = -1;
	}

	// A lost fight posts no hero and shows the loss.
	[Fact]
	public void LostChapterPostsNoOne()
	{
		World.Boot();
		Screens.Loading();
		Screens.Battle();
		World.Give("2", World.Hero(3502, 10005));
		HeroOccupationDataHelper occupation = HeroOccupationDataHelper.Instance;
		occupation.GetHeroOccupationSet(BalanceType.Normal, 2).heros[0] = 3502;
		occupation.occupationUserData = new OccupationUserInfo { balanceType = BalanceType.Normal, chapterNum = 2, id = 2002 };
		occupation.occupationResultMsg = string.Empty;

		HeroManager.Instance.SendEndOccupation(false);
		Assert.Equal(0, World.Sent(Protocol.EndChapterOccupation).GetByte("6"));
		Assert.Null(World.Reply(Protocol.EndChapterOccupation, World.Ok()));

		Assert.Equal(AdventureType.NONE, HeroDataHelper.Instance.GetHero(3502).adventureType);
		BackInTown(LocalizationData.Instance.GetWord(85128));
		occupation.GetHeroOccupationSet(BalanceType.Normal, 2).heros[0] = -1;
	}
}
