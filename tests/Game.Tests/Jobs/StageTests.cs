using Script.Data;
using Script.Data.DNData;
using Script.Data.Enum;
using Script.Data.ScriptableObject;
using Script.Management;
using SimpleQuest;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Job 13: a story stage from the shipped stage table: entering the next one, the last of chapter 1,
// clearing it (stars, the rewards the server pays, the chapter-end notice), then failing it (no
// stars); taking a chapter's star reward; a friend's hero picked from the friend list goes with the
// stage; the world map, opened on or dragged to another difficulty, picks the stage by that
// difficulty's progress.
public class StageTests
{
	[Fact]
	public void EnterClearWithStarsThenFail()
	{
		World.Boot();
		Screens.Battle();
		UILabel notice = Screens.Notice();
		GameManager game = GameManager.Instance;
		Stage stage = StageDataHelper.Instance.GetStageByType(BalanceType.Normal, 1, 10);
		GameDataManager.Instance.userInfo.CurrentMaxStage = 9;
		game.GameType = E_GameType.Stage;
		game.stage = stage;

		game.SendEnterDungeon(E_InGameType.Stage, stage.ID);
		SFSObject enter = World.Sent(Protocol.EnterDungeon);
		Assert.Equal((byte)E_InGameType.Stage, enter.GetByte("1"));
		Assert.Equal(10, enter.GetInt("2"));
		SFSObject entered = World.Ok();
		entered.PutInt("c", 2);
		Assert.Null(World.Reply(Protocol.EnterDungeon, entered));

		game.SendEndDungeon(true);
		SFSObject end = World.Sent(Protocol.ExitDungeon);
		Assert.Equal(3, end.GetInt("3"));
		Assert.Equal(RandomTableDataHelper.Instance.randomArr[2], end.GetInt("r"));
		SFSObject goods = new SFSObject();
		goods.PutInt("1", 20000);
		SFSObject update = new SFSObject();
		update.PutSFSArray("1", World.List(World.Reward(RewardDataType.Segel, 0, 100)));
		update.PutSFSObject("9", goods);
		SFSObject cleared = World.Ok();
		cleared.PutSFSObject("1", update);
		Assert.Null(World.Reply(Protocol.ExitDungeon, cleared));
		BattleUIManager.Instance.DestroyUI();
		Assert.Equal(3, stage.Rank);
		Assert.Equal(20000, GameDataManager.Instance.userInfo.Shekel);
		Assert.Equal(10, GameDataManager.Instance.userInfo.CurrentMaxStage);
		Assert.Contains(LocalizationData.Instance.GetWord(50001), notice.text);

		game.SendEndDungeon(false);
		Assert.Equal(0, World.Sent(Protocol.ExitDungeon).GetInt("3"));
		Assert.Null(World.Reply(Protocol.ExitDungeon, World.Ok()));
		BattleUIManager.Instance.DestroyUI();
		Assert.Equal(3, stage.Rank);
	}

	// A three-star stage replayed past its time limit clears with two stars; it keeps its three.
	[Fact]
	public void SlowerReplayKeepsTheBestStars()
	{
		World.Boot();
		Screens.Battle();
		Screens.Notice();
		GameManager game = GameManager.Instance;
		Stage stage = StageDataHelper.Instance.GetStageByType(BalanceType.Normal, 1, 10);
		GameDataManager.Instance.userInfo.CurrentMaxStage = 10;
		stage.Rank = 3;
		float limit = stage.StageTime;
		stage.StageTime = -1f;
		game.GameType = E_GameType.Stage;
		game.stage = stage;
		game.SendEnterDungeon(E_InGameType.Stage, stage.ID);
		World.Sent(Protocol.EnterDungeon);
		Assert.Null(World.Reply(Protocol.EnterDungeon, World.Ok()));
		game.SendEndDungeon(true);
		Assert.Equal(2, World.Sent(Protocol.ExitDungeon).GetInt("3"));
		Assert.Null(World.Reply(Protocol.ExitDungeon, World.Ok()));
		stage.StageTime = limit;
		BattleUIManager.Instance.DestroyUI();
		Assert.Equal(3, stage.Rank);
	}

	// The world map screen, its window not yet shown.
	static WorldMapWindow WorldMap()
	{
		if (!WorldMapUIManager.IsInstance)
		{
			GameObject window = World.Child(Screens.Prefab("WorldMap UI"), "WorldMapWindow");
			window.SetActive(false);
			window.AddComponent<WorldMapWindow>();
			window.transform.parent.gameObject.AddComponent<WorldMapUIManager>();
		}
		return WorldMapUIManager.Instance.worldMapWindow;
	}

	// The world map screen with the parts its window finds as it wakes: the map and difficulty
	// widgets, the ten stage nodes, each chapter's node positions and the rabbit.
	static WorldMapWindow OpenWorldMap()
	{
		GameObject window = World.Child(Screens.Prefab("WorldMap UI"), "WorldMapWindow");
		if (window.transform.Find("Point/Hero") == null)
		{
			Screens.Add<UITexture>(window, "Back/MapTex", "Back/MapTex/Texture");
			Screens.Add<UILabel>(window, "Back/Balance/Label", "Back/Title");
			foreach (string path in new[] { "Back/NormalButton", "Back/HardButton", "Back/Lock", "Back/HellModeEffect", "Back/Quest/Ing", "Point/Hero" })
				World.Child(window, path);
			Screens.RewardIcon(window, "Back/Quest/Reward");
			Screens.Add<SimpleQuestSlot>(window, "Back/Quest");
			Screens.Add<StarRewardSlot>(window, "Back/StarReward");
			Screens.Add<OccupationSlot>(window, "Back/Occupation");
			Screens.Add<StageInfoPopup>(window, "StageInfo");
			Screens.Add<StageRewardPopup>(window, "StageRewardPopup");
			for (int i = 0; i < 10; i++)
			{
				for (int chapter = 1; chapter <= 7; chapter++)
					World.Child(window, "Point/Chapter" + chapter + "/" + i);
				GameObject node = World.Child(window, "Point/Contents/" + i);
				Screens.Add<UISprite>(node, "Clear/0", "Clear/1", "Clear/2", "Clear/On", "Challenge/Lock", "Item/Back");
				for (int grade = 0; grade < 6; grade++)
					Screens.Add<UISprite>(node, "Item/GradeGrid/" + grade);
				Screens.Add<UIGrid>(node, "Item/GradeGrid");
				Screens.Add<UILabel>(node, "Label");
				Screens.Add<UITexture>(node, "Item/Icon");
				World.Child(node, "Boss");
				node.AddComponent<UI.WorldMap.StageNodeHelper>();
			}
			Screens.Words(window);
		}
		Screens.Town();
		return WorldMap();
	}

	// Stages firstId + 1 to firstId + 10 as a chapter of a difficulty (the shipped table holds
	// Normal chapter 1 only); the action returned takes them out again.
	static System.Action AddChapter(BalanceType balance, short chapter, int firstId)
	{
		StageDataHelper stages = StageDataHelper.Instance;
		var mix = (System.Collections.Generic.Dictionary<int, int>)typeof(StageDataHelper).GetField("extentionDic", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(stages);
		for (short i = 1; i <= 10; i++)
		{
			Stage stage = new Stage { ID = firstId + i, balance = balance, chapterNum = chapter, stageNum = i, MixID = (int)balance * 1000 + chapter * 100 + i };
			stages.stageDic.Add(stage.ID, stage);
			mix.Add(stage.MixID, stage.ID);
		}
		return () => {
			for (int i = 1; i <= 10; i++)
			{
				mix.Remove(stages.stageDic[firstId + i].MixID);
				stages.stageDic.Remove(firstId + i);
			}
		};
	}

	// Opens the world map with the player's progress at maxStage and runs step on it; then closes the
	// map, puts the progress and the current stage back and returns what step picked.
	static T Picked<T>(int maxStage, System.Func<WorldMapWindow, T> step)
	{
		UserInfo user = GameDataManager.Instance.userInfo;
		int max = user.CurrentMaxStage;
		Stage before = GameManager.Instance.stage;
		user.CurrentMaxStage = maxStage;
		T picked = step(OpenWorldMap());
		WorldMapUIManager.Instance.DestroyUI(false);
		GameManager.Instance.stage = before;
		user.CurrentMaxStage = max;
		return picked;
	}

	// Opened on Hard 1-5 from the map as it first shows (Normal), with Hard cleared up to 1-2: the
	// stage is weighed against Hard's progress, so Hard 1-3, the first one not cleared, is picked.
	[Fact]
	public void MapOpenedOnAnotherDifficultyWeighsThatDifficultysProgress()
	{
		World.Boot();
		System.Action remove = AddChapter(BalanceType.Hard, 1, 10);
		Stage picked = Picked(12, map => {
			map.goWorldMap(0, 5, 1);
			return GameManager.Instance.stage;
		});
		remove();
		Assert.Equal(BalanceType.Hard, picked.balance);
		Assert.Equal(3, picked.stageNum);
	}

	// The map asked for chapter 1, Hard, stage 5 (as a screen's shortcut asks) with Hard cleared up
	// to 1-2: the rabbit stops at Hard 1-3, the first stage of Hard not cleared.
	[Fact]
	public void MapAskedForAChapterAndDifficultyWeighsThatDifficultysProgress()
	{
		World.Boot();
		System.Action remove = AddChapter(BalanceType.Hard, 1, 10);
		int picked = Picked(12, map => {
			map.goWorldMap(true, false, 1, 1, 5);
			return map.GetStageID();
		});
		remove();
		Assert.Equal(2103, picked);
	}

	// Dragged on from Normal 7-5, the map wraps to chapter 1 of Hard; with Hard cleared up to 1-2
	// the rabbit stops at Hard 1-3, the first stage of Hard not cleared.
	[Fact]
	public void DragPastTheLastChapterWeighsTheNextDifficultysProgress()
	{
		World.Boot();
		System.Action remove = AddChapter(BalanceType.Normal, 6, 10) + AddChapter(BalanceType.Normal, 7, 20) + AddChapter(BalanceType.Hard, 1, 30);
		Stage picked = Picked(32, map => {
			map.goWorldMap(6, 5, 0);
			map.DragLeft();
			return GameManager.Instance.stage;
		});
		remove();
		Assert.Equal(BalanceType.Hard, picked.balance);
		Assert.Equal(3, picked.stageNum);
	}

	// The world map's stage info popup for a stage: title, stars, rewards, boss, team, friend,
	// sweep and start parts, and its sweep, friend and auto-repeat popups.
	static StageInfoPopup StageInfo(Stage stage)
	{
		GameObject popup = new GameObject("StageInfo");
		popup.SetActive(false);
		Screens.Add<UILabel>(popup, "Title", "Center/FightPoint/Label", "Center/FightPoint/Title", "Center/Back_Element/Label", "Left/Back_Hero/FightPoint/Label",
			"Right/Back_Friend/Name", "Right/Back_Friend/FightPoint", "Right/Back_Sweep/Label", "Right/Button_Start/KeyCount", "Right/Button_Start/Label");
		Screens.Add<UISprite>(popup, "StarGrid/0", "StarGrid/1", "StarGrid/2", "Center/Back_Element/Sprite", "Right/Back_Friend/Icon/Back");
		Screens.Add<UITexture>(popup, "Right/Back_Friend/Icon");
		for (int i = 0; i < 4; i++)
		{
			Screens.RewardIcon(popup, "Center/Back_Reward/Grid/" + i);
			Screens.UnitIcon(popup, "Left/Back_Hero/HeroSlot/" + i);
		}
		GameObject boss = World.Child(popup, "Center/Back_Boss");
		Screens.Add<UITexture>(boss, "Icon");
		Screens.Add<UILabel>(boss, "Name", "Info1", "Info2");
		boss.AddComponent<WorldMapBossSlot>();
		foreach (string path in new[] { "Right/Button_One/Mask", "Right/Button_Five/Mask", "Right/Button_Repeat/Mask", "Right/Button_Start/Mask", "ElementPopup" })
			World.Child(popup, path);
		World.Child(popup, "SweepPopup").AddComponent<SweepPopup>();
		World.Child(popup, "FriendSelectPopup").AddComponent<FriendSelectPopup>();
		GameObject repeat = World.Child(popup, "AutoRepeatPopup");
		Screens.Add<UIToggle>(repeat, "Type/0", "Type/1", "Type/2");
		repeat.AddComponent<AutoRepeatPopup>();
		Screens.Words(popup);
		StageInfoPopup info = popup.AddComponent<StageInfoPopup>();
		info.Invaildate(stage);
		return info;
	}

	// The stage info of stage 1-2 names chapter 1's map before "1-2".
	[Fact]
	public void StageInfoTitleNamesTheMap()
	{
		World.Boot();
		StageInfoPopup info = StageInfo(StageDataHelper.Instance.GetStageByType(BalanceType.Normal, 1, 2));
		Assert.StartsWith(LocalizationData.Instance.GetWord(50001) + " 1-2 ", info.transform.Find("Title").GetComponent<UILabel>().text);
	}

	// The auto-repeat popup's choice "stop at hero max level" is the repeat that the stage info's
	// repeat start begins.
	[Fact]
	public void AutoRepeatChoiceStartsTheRepeat()
	{
		World.Boot();
		Stage stage = StageDataHelper.Instance.GetStageByType(BalanceType.Normal, 1, 2);
		stage.Rank = 3;
		World.Give("2", World.Hero(1301, World.HeroId(0)));
		TeamInfo team = GameDataManager.Instance.userInfo.GetTeamInfo();
		int[] heroes = team.EquipHeroList;
		team.EquipHeroList = new[] { 1301, 0, 0 };
		GameKeyManager.Instance.SetKeyPoint(stage.Ticket);
		StageInfoPopup info = StageInfo(stage);
		info.AutoRepeatButton();
		GameObject repeat = info.transform.Find("AutoRepeatPopup").gameObject;
		Assert.True(repeat.activeSelf);
		repeat.transform.Find("Type/0").GetComponent<UIToggle>().value = false;
		repeat.transform.Find("Type/2").GetComponent<UIToggle>().value = true;

		info.GameStartButton(true);
		team.EquipHeroList = heroes;
		Assert.Equal(stage.ID, World.Sent(Protocol.EnterDungeon).GetInt("2"));
		Assert.True(GameManager.Instance.onStageRepeat);
		Assert.Equal(AutoRepeatType.HeroMaxLevel, GameManager.Instance.curRepeatType);
		// Once in, the popup's hook loads the chapter's scene, which is not played here.
		Protocol.ServerCallbackEvent = null;
		GameManager.Instance.StopStageRepeat();
		GameManager.Instance.curRepeatType = AutoRepeatType.Infinite;
	}

	// Keys enough for this popup's stage, though not for the stage entered before: the start
	// goes in, as the keys are weighed against this popup's stage.
	[Fact]
	public void StartWeighsKeysAgainstThisStage()
	{
		World.Boot();
		Stage stage = StageDataHelper.Instance.GetStageByType(BalanceType.Normal, 1, 2);
		Stage before = StageDataHelper.Instance.GetStageByType(BalanceType.Normal, 1, 3);
		byte ticket = before.Ticket;
		before.Ticket = (byte)(stage.Ticket + 1);
		GameManager.Instance.stage = before;
		World.Give("2", World.Hero(1302, World.HeroId(0)));
		TeamInfo team = GameDataManager.Instance.userInfo.GetTeamInfo();
		int[] heroes = team.EquipHeroList;
		team.EquipHeroList = new[] { 1302, 0, 0 };
		GameKeyManager.Instance.SetKeyPoint(stage.Ticket);
		StageInfoPopup info = StageInfo(stage);

		info.GameStartButton();
		team.EquipHeroList = heroes;
		before.Ticket = ticket;
		Assert.Equal(stage.ID, World.Sent(Protocol.EnterDungeon).GetInt("2"));
		Protocol.ServerCallbackEvent = null;
	}

	// With 12 stars in chapter 1 its first star reward can be taken: the button sends that tier
	// (99), the reply pays it, and the tier is marked taken; the world map's star reward lists the
	// chapter's tiers.
	[Fact]
	public void StarRewardTaken()
	{
		World.Boot();
		GameObject gauge = new GameObject("StarReward");
		Screens.Add<UILabel>(gauge, "Star/Label");
		Screens.Add<UISlider>(gauge, "Gauge");
		for (int i = 0; i < 3; i++)
		{
			Screens.RewardIcon(gauge, "Reward" + i);
			Screens.Add<UILabel>(gauge, "Reward" + i + "/Star");
			World.Child(gauge, "Reward" + i + "/GetButton");
		}
		StarRewardSlot slot = gauge.AddComponent<StarRewardSlot>();
		for (int id = 1; id <= 4; id++)
			StageDataHelper.Instance.GetStageByID(id).Rank = 3;
		slot.Invalidate(0, BalanceType.Normal);
		GameObject button = gauge.transform.Find("Reward0/GetButton").gameObject;
		Assert.True(button.activeSelf);

		slot.GetButtonClick("0");
		WorldMap tier = WorldMapDataHelper.Instance.GetWorldMapInfo(BalanceType.Normal, 1, 0);
		Assert.Equal(tier.id, World.Sent(Protocol.GetChpaterClearReward).GetInt("1"));
		SFSObject goods = new SFSObject();
		goods.PutInt("2", 520);
		SFSObject update = new SFSObject();
		update.PutSFSObject("9", goods);
		SFSObject paid = World.Ok();
		paid.PutSFSObject("1", update);
		Assert.Null(World.Reply(Protocol.GetChpaterClearReward, paid));
		Assert.True(tier.isGetItem);
		Assert.False(button.activeSelf);
		Assert.Equal(520, GameDataManager.Instance.userInfo.Ruby);

		WorldMapWindow map = WorldMap();
		GameObject list = World.Child(map.gameObject, "StageRewardPopup");
		list.SetActive(false);
		for (int i = 0; i < 3; i++)
			Screens.RewardIcon(list, "Reward" + i);
		Screens.Words(list);
		map.stageRewardPopup = list.AddComponent<StageRewardPopup>();
		map.StarRewardButtonClick();
		Assert.True(list.activeSelf);
		WorldMapUIManager.Instance.DestroyUI(false);
	}

	// The friend list (142) fills the stage's friend popup; a click on a friend's slot closes it
	// and the stage's entry (as the stage info's start sends it) takes that friend, whose hero the
	// server then sends.
	[Fact]
	public void FriendSlotGoesWithTheStage()
	{
		World.Boot();
		WorldMap();
		GameObject window = new GameObject("FriendSelectPopup");
		window.SetActive(false);
		GameObject row = World.Child(window, "Slot");
		row.SetActive(false);
		Screens.Add<UITexture>(row, "Icon");
		Screens.Add<UISprite>(row, "Icon/Back");
		Screens.Add<UILabel>(row, "Name", "FightPoint");
		row.AddComponent<FriendSelectSlot>();
		FriendSelectPopup popup = window.AddComponent<FriendSelectPopup>();
		popup.friendListView = World.Child(window, "List").AddComponent<CUIListView>();
		popup.friendListView.m_Item = row;
		popup.ShowPopup();
		Assert.Equal(1, World.Sent(Protocol.GetSimpleFriendList).GetByte("1"));
		SFSObject friend = new SFSObject();
		friend.PutInt("1", 2001);
		friend.PutUtfString("2", "Helper");
		friend.PutInt("3", World.HeroId(0));
		SFSObject friends = World.Ok();
		friends.PutSFSArray("1", World.List(friend));
		Assert.Null(World.Reply(Protocol.GetSimpleFriendList, friends));

		popup.friendListView.GetComponentInChildren<FriendSelectSlot>().SlotButtonClick();
		Assert.False(window.activeSelf);
		GameManager.Instance.SendEnterDungeon(E_InGameType.Stage, 1, Globals.selectedFriend.userId);
		Assert.Equal(2001, World.Sent(Protocol.EnterDungeon).GetInt("3"));
		SFSObject entered = World.Ok();
		entered.PutSFSObject("2", World.Hero(2001, World.HeroId(0)));
		Assert.Null(World.Reply(Protocol.EnterDungeon, entered));
		Assert.Equal(World.HeroId(0), GameManager.Instance.friendData.heroId);
		Globals.selectedFriend = null;
		WorldMapUIManager.Instance.DestroyUI(false);
	}

	// A cooltime assist skill reaching a monster (monsters cast assist skills on each other) makes
	// its skills ready again, as the monster AI reads them.
	[Fact]
	public void CooltimeAssistReadiesMonsterSkills()
	{
		World.Boot();
		SkillData data = new SkillData();
		data.skill_type = (byte)SkillType.Assist;
		data.assist_skill_type = (byte)AssistSkillType.Cooltime;
		AssistSkillInfo cooltime = (AssistSkillInfo)SkillInfo.Create(data);
		GameObject go = new GameObject("Monster");
		go.SetActive(false);
		new GameObject("Anchors").transform.parent = go.transform;
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<MotionController>();
		MonsterController monster = go.AddComponent<MonsterController>();
		go.SetActive(true);
		monster.motionCont.SetSkillCooltime(1, 13f);

		monster.ApplyAssistSkill(null, cooltime);
		Assert.True(monster.GetSkillCooltime(1) <= Time.time);
		Object.DestroyImmediate(go);
	}
}
