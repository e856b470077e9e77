using System.Linq;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;
using Xunit;

// Job 6: the hero list (packed records from the server, their data from the shipped hero table),
// drawn as hero cards whose fight point follows level, grade and strength and whose mark shows a
// hero ready to evolve, and an automatic 3-hero team: the strongest heroes, one of each kind,
// seated once the server accepts the setting; a team buff's level-up window with its stone cost.
public class HeroTeamTests
{
	static ByteArray Record(int netId, int heroId, short level, byte grade, byte strength)
	{
		ByteArray b = new ByteArray();
		b.WriteInt(netId);
		b.WriteInt(heroId);
		b.WriteShort(level);
		b.WriteByte(grade);
		b.WriteByte(strength);
		for (int i = 0; i < 3; i++)
			b.WriteByte(0);
		return b;
	}

	// A hero card of the hero list, with its fight point and its mark; returns the mark.
	static GameObject Card(Hero hero, out string fightPoint)
	{
		GameObject card = new GameObject("UnitIconSlot");
		Screens.Add<UISprite>(card, "Back", "Element", "Element/BattleStyle", "Grade/0", "Grade/1", "Grade/2", "Grade/3", "Grade/4", "Grade/5");
		Screens.Add<UITexture>(card, "Icon");
		Screens.Add<UILabel>(card, "Name", "Name/Label", "Level", "TransLevel", "Band1/Label", "FightPoint/Label");
		Screens.Add<UIGrid>(card, "Grade");
		foreach (string path in new[] { "Leader", "Select", "New" })
			World.Child(card, path);
		UnitIconSlot slot = card.AddComponent<UnitIconSlot>();
		slot.haveNew = true;
		slot.haveFightPoint = true;
		slot.InvalidateHero(hero);
		fightPoint = card.transform.Find("FightPoint/Label").GetComponent<UILabel>().text;
		return card.transform.Find("New").gameObject;
	}

	[Fact]
	public void HeroListThenAutoTeam()
	{
		World.Boot();
		bool loaded = false;
		// The roster not yet fetched, as at the hero screen's first opening.
		HeroDataHelper.Instance.isReceiveData = false;
		HeroDataHelper.Instance.LoadServerData(() => loaded = true);
		World.Sent(Protocol.GetHeroList);
		SFSObject list = World.Ok();
		SFSArray heroes = new SFSArray();
		heroes.AddByteArray(Record(601, World.HeroId(0), 1, 3, 0));
		heroes.AddByteArray(Record(602, World.HeroId(0), 30, 3, 5));
		heroes.AddByteArray(Record(603, World.HeroId(1), 1, 2, 0));
		heroes.AddByteArray(Record(604, World.HeroId(2), 1, 3, 0));
		list.PutSFSArray("1", heroes);
		Assert.Null(World.Reply(Protocol.GetHeroList, list));
		Assert.True(loaded);

		// The hero screen renews every hero's fight point before it draws them. 602 is at the
		// level and strength caps, with two other grade-3 heroes to evolve with.
		HeroDataHelper.Instance.RenewFightPointOfAllHero();
		string weak, strong, lowGrade;
		Assert.False(Card(HeroDataHelper.Instance.GetHero(601), out weak).activeSelf);
		Assert.True(Card(HeroDataHelper.Instance.GetHero(602), out strong).activeSelf);
		Card(HeroDataHelper.Instance.GetHero(603), out lowGrade);
		Assert.True(int.Parse(strong) > int.Parse(weak));
		Assert.True(int.Parse(weak) > int.Parse(lowGrade));

		HeroDataHelper.Instance.SetAutoSeat3(1, () => { });
		SFSObject setting = (SFSObject)World.Sent(Protocol.ChangeHeroSetting).GetSFSObject("6");
		int[] seats = setting.GetIntArray("2").Take(3).ToArray();
		Assert.Equal(1, setting.GetByte("1"));
		Assert.Equal(3, seats.Select(n => (int)HeroDataHelper.Instance.GetHero(n).ID).Distinct().Count());
		Assert.Null(World.Reply(Protocol.ChangeHeroSetting, World.Ok()));

		Assert.Equal(seats, GameDataManager.Instance.userInfo.GetTeamInfo(1).EquipHeroList.Take(3).ToArray());
		Assert.All(seats, n => Assert.True(HeroDataHelper.Instance.GetHero(n).isSeat3));

		// The level-up window of the first class buff shows the class stones owned against needed
		// and sends the buff.
		World.Give("5", World.Item(ItemDataHelper.Instance.GetItemData(eItemType.TeamBuffUpgradeStone, eTeamBuffUpgradeStone.Class.ToInt()).ID, 7));
		GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Shekel, 10000);
		TeamBuffLevelUpWindow window = LevelUpWindow();
		window.ShowPopup(TeamBuffDataHelper.Instance.teamBuffDic[76001]);
		Assert.Equal("[FFD400]7[-][FFFFFF]/5[-]", window.transform.Find("GoodPoint 0/Label").GetComponent<UILabel>().text);
		// The buff's 50 per mille at level 1, and a tenth more at level 2.
		Assert.Contains("[AAFF00]5%[-] [FFFFFF]▶[-] [AAFF00]5.5%[-]", window.transform.Find("Info").GetComponent<UILabel>().text);
		window.LevelUpButton();
		Assert.Equal(76001, World.Sent(Protocol.HeroTeamBuffLevelUp).GetInt("1"));
		GameManager.Instance.BackUI();
	}

	// A hero placed into an empty seat of the five-hero team (an empty seat holds 0) is seated
	// once the server accepts.
	[Fact]
	public void HeroPlacedIntoAnEmptySeat6()
	{
		World.Boot();
		Screens.Town();
		World.Give("2", World.Hero(1401, World.HeroId(0)));
		if (!AssetBundleManager.Instance.BundleObjList.ContainsKey("seat6 ui"))
		{
			GameObject window = World.Child(Screens.Prefab("Seat6 UI"), "Seat6Window");
			for (int i = 0; i < 6; i++)
			{
				Screens.UnitIcon(window, "Seat/HeroSlot/" + i);
				World.Child(window, "Seat/EmptySlot/" + i);
			}
			Screens.Add<UILabel>(window, "Seat/Fight/FightPoint");
			World.Child(window, "UnitList");
			Screens.Words(window);
			window.AddComponent<Seat6Window>();
			window.transform.parent.gameObject.AddComponent<Seat6UIManager>();
		}
		TeamSixInfo team = GameDataManager.Instance.userInfo.teamSixInfo;
		int[] heroes = team.EquipHeroList;
		int pet = team.EquipPet;
		team.EquipHeroList = new[] { 0, 0, 0, 0, 0 };
		team.EquipPet = -1;

		Seat6UIManager.Instance.SelectHeroID = 1401;
		Seat6UIManager.Instance.seat6Window.SetHero(0);
		World.Sent(Protocol.ChangeHeroSetting);
		System.Exception thrown = World.Reply(Protocol.ChangeHeroSetting, World.Ok());
		int seated = team.EquipHeroList[0];
		team.EquipHeroList = heroes;
		team.EquipPet = pet;
		Seat6UIManager.Instance.DestoryUI();
		Assert.Null(thrown);
		Assert.Equal(1401, seated);
		Assert.True(HeroDataHelper.Instance.GetHero(1401).isSeat6);
	}

	// The hero screen's grade sort button turns the list's grade order around.
	[Fact]
	public void GradeSortButtonTurnsTheHeroListAround()
	{
		World.Boot();
		Screens.Town();
		Screens.Hero();
		SFSObject high = World.Hero(1502, World.HeroId(1));
		high.PutByte("4", 5);
		World.Give("2", World.Hero(1501, World.HeroId(0)), high);
		// The roster fetched when the hero screen opened.
		HeroDataHelper.Instance.isReceiveData = true;
		TownUIManager.Instance.townWindow.HeroButtonClick();
		HeroWindow screen = HeroUIManager.Instance.window;
		Hero grade3 = HeroDataHelper.Instance.GetHero(1501), grade5 = HeroDataHelper.Instance.GetHero(1502);
		Assert.True(screen.HeroList.IndexOf(grade5) < screen.HeroList.IndexOf(grade3));

		screen.GradeSortButton();
		bool turned = screen.HeroList.IndexOf(grade3) < screen.HeroList.IndexOf(grade5);
		GameManager.Instance.BackUI();
		Assert.True(turned);
	}

	// The hero detail window's third skill icon tells the hero's fixed passive skill.
	[Fact]
	public void HeroDetailThirdSkillTellsTheFixedPassive()
	{
		World.Boot();
		World.Give("2", World.Hero(1601, World.HeroId(0)));
		Hero hero = HeroDataHelper.Instance.GetHero(1601);
		// The hero's preview model, as its player bundle holds it.
		GameObject bundle = new GameObject("player.unity3d");
		bundle.SetActive(false);
		GameObject model = World.Child(bundle, hero.GetPrefab(true));
		foreach (string path in new[] { "Anchors", "Select", "GreenRing", "Dust" })
			World.Child(model, path);
		model.AddComponent<UnityEngine.AI.NavMeshAgent>();
		model.AddComponent<BoxCollider>();
		model.AddComponent<Animation>();
		model.AddComponent<AnimationController>();
		model.AddComponent<MotionController>();
		model.AddComponent<PlayerController>();
		AssetBundleManager.Instance.BundleObjList[model.name] = model;
		GameObject root = new GameObject("HeroDetailWindow");
		Screens.Add<UILabel>(root, "Profile/Name");
		for (int i = 0; i < 6; i++)
			Screens.Add<UISprite>(root, "Profile/Grade/" + i);
		Screens.Add<UIGrid>(root, "Profile/Grade", "Skill/Grid");
		Screens.Add<UISprite>(root, "Profile/Element", "Profile/Element/BattleStyle");
		Screens.Add<UI.Helper.HeroProfileSlot>(root, "Profile");
		Screens.Add<UI.Helper.HeroEquipSlot>(root, "Equip");
		for (int i = 0; i < 3; i++)
			Screens.Add<UITexture>(root, "Skill/Grid/" + i);
		Screens.Words(root);
		HeroDetailWindow window = root.AddComponent<HeroDetailWindow>();
		Screens.RewardPopup();
		if (PopupUIManager.Instance.skillInfoWindow == null)
		{
			GameObject popup = World.Child(PopupUIManager.Instance.gameObject, "SkillInfoWindow");
			Screens.Add<UITexture>(popup, "0");
			Screens.Add<UILabel>(popup, "0/Name", "0/Info");
			World.Child(popup, "0/Rock");
			PopupUIManager.Instance.skillInfoWindow = popup.AddComponent<SKillInfoWindow>();
		}

		window.ShowWindow(hero);
		System.Exception thrown = Xunit.Record.Exception(() => window.SkillButton03());
		AssetBundleManager.Instance.BundleObjList.Remove(model.name);
		GameManager.Instance.RemoveRenderObj();
		PopupUIManager.Instance.skillInfoWindow.HideUI();
		Object.Destroy(root);
		Object.Destroy(bundle);
		Assert.Null(thrown);
		Assert.Equal(LocalizationData.Instance.GetSkillWord(hero.Data.fixPassiveSKillWord).Title,
			PopupUIManager.Instance.skillInfoWindow.transform.Find("0/Name").GetComponent<UILabel>().text);
	}

	// The shared popups' team buff level-up window: its class and element icons, title, effect,
	// stone and gold costs and button mask; hidden until shown.
	static TeamBuffLevelUpWindow LevelUpWindow()
	{
		Screens.RewardPopup();
		PopupUIManager host = PopupUIManager.Instance;
		if (host.teamBuffLevelUpWindow != null)
			return host.teamBuffLevelUpWindow;
		GameObject window = World.Child(host.gameObject, "TeamBuffLevelUpWindow");
		window.SetActive(false);
		for (int i = 0; i < 3; i++)
			Screens.Add<UISprite>(window, "Class/Icon " + i, "Atrribute/Icon " + i);
		Screens.Add<UILabel>(window, "Title", "Info", "GoodPoint 0/Label", "GoodPoint 1/Label");
		Screens.Add<UITexture>(window, "GoodPoint 0/Icon", "GoodPoint 1/Icon");
		Screens.Add<GoodPointSlot>(window, "GoodPoint 0", "GoodPoint 1");
		foreach (string path in new[] { "ElementLevelUpEffect", "ClassLevelUpEffect", "Button/UpgradeButton/Mask" })
			World.Child(window, path);
		Screens.Words(window);
		return host.teamBuffLevelUpWindow = window.AddComponent<TeamBuffLevelUpWindow>();
	}
}
