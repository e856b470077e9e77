using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UI.HeroSelection;
using UnityEngine;
using Xunit;

// Job 7: hero growth: queuing upgrade stones on a hero's upgrade panel, which previews the strength
// and gold from the shipped settings and sends the stones, the transcendence panel's element stone
// and request, the evolution list's evolution stones, and dissolving a hero from the hero
// screen, whose confirmation lists the hero's rewards and which the server answers with the hero
// removed and the rewards paid, shown in the dissolve result; the skill level-up an evolved,
// transcended hero's card offers; stage exp raising a hero to the level cap.
public class HeroGrowthTests
{
	[Fact]
	public void UpgradePanelPreviewsAndSendsTheStones()
	{
		World.Boot();
		World.Give("2", World.Hero(702, World.HeroId(0)));
		int stone = ItemDataHelper.Instance.GetItemData(eItemType.HeroUpgradeStone, 3).ID;
		World.Give("5", World.Item(stone, 3));
		GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Shekel, 10000);

		GameObject root = new GameObject("ConsolidationSlot");
		Screens.Add<UILabel>(root, "Bottom/Strength/Before", "Bottom/Strength/After", "Bottom/Gold/AntiGold", "Bottom/GaugeBack/Progress",
			"ResultPopup/BaseTitle", "ResultPopup/NextTitle");
		Screens.Add<UISlider>(root, "Bottom/GaugeBack/Gauge");
		for (int i = 0; i < 6; i++)
			Screens.Add<UILabel>(root, "Grid/" + i + "/Count/Label", "ResultPopup/StatInfo/" + i + "/Name", "ResultPopup/StatInfo/" + i + "/Stat",
				"ResultPopup/StatInfo/" + i + "/Plus");
		World.Child(root, "Bottom/ConsolidationButton/Mask");
		Screens.Words(root);
		ConsolidationSlot panel = root.AddComponent<ConsolidationSlot>();
		panel.Invalidate(HeroDataHelper.Instance.GetHero(702));

		// The third stone kind gives 100 exp, one strength level of a grade-3 hero, for 300 gold.
		panel.AddUpgradeStone("2");
		panel.AddUpgradeStone("2");
		Assert.Equal("+2", root.transform.Find("Bottom/Strength/After").GetComponent<UILabel>().text);
		Assert.Equal("600", root.transform.Find("Bottom/Gold/AntiGold").GetComponent<UILabel>().text);
		panel.ConsolidationHeroButtonClilck();
		SFSObject sent = World.Sent(Protocol.HeroUpgrade);
		Assert.Equal(702, sent.GetInt("1"));
		ISFSObject stones = sent.GetSFSArray("2").GetSFSObject(0);
		Assert.Equal(stone, stones.GetInt("1"));
		Assert.Equal(2, stones.GetInt("2"));

		// The transcendence panel asks for the stone of the hero's element, owned against needed,
		// and sends the hero once the player confirms.
		Hero hero = HeroDataHelper.Instance.GetHero(702);
		int elementStone = ItemDataHelper.Instance.GetItemData(eItemType.TranscendenceStone, (int)hero.Data.elementType).ID;
		World.Give("5", World.Item(elementStone, 20));
		GameObject trans = new GameObject("TranscendenceSlot");
		Screens.Add<UISprite>(trans, "Bottom/Cost/Stone");
		Screens.Add<UILabel>(trans, "Bottom/Cost/Stone/Label", "Bottom/Cost/Gold/Label", "Bottom/SynthesisButton/Label", "BaseTitle", "NextTitle");
		for (int i = 0; i < 6; i++)
			Screens.Add<UILabel>(trans, "StatInfo/" + i + "/Name", "StatInfo/" + i + "/Stat", "StatInfo/" + i + "/Plus");
		for (int i = 0; i < 5; i++)
		{
			Screens.Add<UILabel>(trans, "StoneGrid/" + i + "/Label");
			Screens.Add<UISprite>(trans, "StoneGrid/" + i + "/Icon");
			World.Child(trans, "StoneGrid/" + i + "/On");
		}
		World.Child(trans, "Bottom/SynthesisButton/Mask");
		World.Child(trans, "Next");
		Screens.Words(trans);
		TranscendenceSlot transPanel = trans.AddComponent<TranscendenceSlot>();
		transPanel.Invalidate(hero);
		Assert.Equal("[FFD400]20[-][FFFFFF]/20[-]", trans.transform.Find("Bottom/Cost/Stone/Label").GetComponent<UILabel>().text);
		SelectWindow confirm = Screens.ShopOffer();
		transPanel.TranscendHeroButtonClick();
		confirm.YesButtonClick();
		Assert.Equal(702, World.Sent(Protocol.HeroTranscend).GetInt("1"));
		// The stones spent, as the server's answer counts them.
		World.Give("5", World.Item(elementStone, 0));

		// The evolution list of a grade-3 hero, open over its hero screen, offers each grade-3
		// evolution stone owned as a material.
		World.Give("5", World.Item(ItemDataHelper.Instance.GetItemData(eItemType.HeroEvolutionStone, 3).ID, 2));
		System.Reflection.FieldInfo open = Screens.HeroSelection(hero);
		GameObject evolution = new GameObject("UnitList");
		evolution.SetActive(false);
		Screens.Words(evolution);
		Screens.UnitIcon(evolution, "Item");
		UnitList list = evolution.AddComponent<UnitList>();
		list.unitListType = UnitLists.Evolution;
		list.haveTab = list.haveSort = false;
		list.ItemList = World.Child(evolution, "List").AddComponent<CUIListView>();
		list.ItemList.m_Item = evolution.transform.Find("Item").gameObject;
		// The roster fetched when the hero screen opened.
		HeroDataHelper.Instance.isReceiveData = true;
		list.HeroInit();
		open.SetValue(null, null);
		Assert.Equal(2, list.OnGetHeroItemCount());
	}

	[Fact]
	public void DissolvedHeroIsRemovedAndPaid()
	{
		World.Boot();
		World.Give("2", World.Hero(701, World.HeroId(1)));
		Screens.Town();
		Screens.Hero();
		Screens.DissolveResult();
		TownUIManager.Instance.townWindow.HeroButtonClick();

		// The hero screen's dissolve button asks first, listing the hero's gold and rubies.
		Hero hero = HeroDataHelper.Instance.GetHero(701);
		Transform confirm = DissolveConfirmation().transform;
		GameObject selection = new GameObject("Window");
		selection.SetActive(false);
		HeroSelectionWindow heroScreen = selection.AddComponent<HeroSelectionWindow>();
		heroScreen.hero = hero;
		heroScreen.WalkingPapersButtonClick();
		Assert.Equal(hero.GetDissolveGold().GetShortenMoney(), confirm.Find("Reward/0/Count").GetComponent<UILabel>().text);
		Assert.Equal(hero.GetDissolveRuby().GetShortenMoney(), confirm.Find("Reward/1/Count").GetComponent<UILabel>().text);
		PopupUIManager.Instance.dissolveWindow.CancelButtonClick();

		HeroDataHelper.Instance.DissolveHero(new[] { 701 });
		Assert.Equal(new[] { 701 }, World.Sent(Protocol.HeroDecompose).GetIntArray("1"));
		SFSObject result = new SFSObject();
		result.PutIntArray("6", new[] { 701 });
		result.PutSFSArray("1", World.List(World.Reward(RewardDataType.Segel, 0, 500)));
		SFSObject goods = new SFSObject();
		goods.PutInt("1", 10500);
		result.PutSFSObject("9", goods);
		SFSObject reply = World.Ok();
		reply.PutSFSArray("1", World.List(result));
		Assert.Null(World.Reply(Protocol.HeroDecompose, reply));

		Assert.False(HeroDataHelper.Instance.IsContainsKey(701));
		Assert.Equal(10500, GameDataManager.Instance.userInfo.Shekel);
		Assert.True(PopupUIManager.Instance.dissolveResultWindow.gameObject.activeSelf);
		GameManager.Instance.BackUI();
		GameManager.Instance.BackUI();
	}

	// The shared popups' dissolve confirmation: its four reward icons, check mark and warning.
	static DissolveWindow DissolveConfirmation()
	{
		PopupUIManager host = PopupUIManager.Instance;
		if (host.dissolveWindow != null)
			return host.dissolveWindow;
		GameObject window = World.Child(host.gameObject, "DissolveWindow");
		for (int i = 0; i < 4; i++)
			Screens.RewardIcon(window, "Reward/" + i);
		Screens.Add<UISprite>(window, "Check/On");
		Screens.Add<UILabel>(window, "Inner/Label");
		Screens.Words(window);
		host.dissolveWindow = window.AddComponent<DissolveWindow>();
		host.dissolveWindow.Init();
		return host.dissolveWindow;
	}

	[Fact]
	public void EvolvedTranscendedHeroCardsOfferTheSkillUpgrade()
	{
		World.Boot();
		World.Give("5", World.Item(ItemDataHelper.Instance.GetItemData(eItemType.HeroSkillUpgradeStone, 0).ID, 1));
		// Heroes evolved to grades 4 to 6 and transcended once, their skills at level 1: the
		// card's mark offers the skill level-up that one stone pays for.
		for (int grade = 4; grade <= 6; grade++)
		{
			SFSObject evolved = World.Hero(710 + grade, World.HeroId(0));
			evolved.PutByte("4", (byte)grade);
			evolved.PutByte("6", 1);
			World.Give("2", evolved);
			GameObject card = new GameObject("UnitIconSlot");
			Screens.Add<UISprite>(card, "Back", "Element", "Element/BattleStyle", "Grade/0", "Grade/1", "Grade/2", "Grade/3", "Grade/4", "Grade/5");
			Screens.Add<UITexture>(card, "Icon");
			Screens.Add<UILabel>(card, "Name", "Name/Label", "Level", "TransLevel", "Band1/Label");
			Screens.Add<UIGrid>(card, "Grade");
			foreach (string path in new[] { "Leader", "Select", "New" })
				World.Child(card, path);
			UnitIconSlot slot = card.AddComponent<UnitIconSlot>();
			slot.haveNew = true;
			slot.InvalidateHero(HeroDataHelper.Instance.GetHero(710 + grade));
			Assert.True(card.transform.Find("New").gameObject.activeSelf);
		}
	}

	// A skill level-up the server refuses leaves the screens free: the UI move lock is not left set.
	[Fact]
	public void RefusedSkillLevelUpLeavesTheUIFree()
	{
		World.Boot();
		Screens.Spinner();
		Screens.Refusal();
		World.Give("5", World.Item(ItemDataHelper.Instance.GetItemData(eItemType.HeroSkillUpgradeStone, 0).ID, 99));
		GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Shekel, 1000000);
		SFSObject evolved = World.Hero(721, World.HeroId(0));
		evolved.PutByte("4", 4);
		evolved.PutByte("6", 1);
		World.Give("2", evolved);
		GameObject root = new GameObject("SkillLevelUpWindow");
		for (int i = 0; i < 2; i++)
		{
			Screens.Add<UITexture>(root, "NeedGoods/GoodsPoint " + i + "/Icon", "Info/UpgradeSkill/" + i);
			Screens.Add<UILabel>(root, "NeedGoods/GoodsPoint " + i + "/Label", "Info/UpgradeSkill/" + i + "/Name", "Info/UpgradeSkill/" + i + "/Level");
			Screens.Add<GoodPointSlot>(root, "NeedGoods/GoodsPoint " + i);
			World.Child(root, "Info/UpgradeSkill/" + i).AddComponent<SkillSlot>().isLevel = true;
		}
		foreach (string path in new[] { "Info/MaxUpgradeMsg", "Button/UpgradeButton/Mask", "ReadyEffect", "SuccessEffect" })
			World.Child(root, path);
		Screens.Words(root);
		SkillLevelUpWindow window = root.AddComponent<SkillLevelUpWindow>();
		window.ShowUI(HeroDataHelper.Instance.GetHero(721));

		window.LevelUpButton();
		World.Sent(Protocol.HeroSkillLevelUp);
		SFSObject refused = new SFSObject();
		refused.PutByte("0", 0);
		Assert.Null(World.Reply(Protocol.HeroSkillLevelUp, refused));
		Assert.False(GameManager.Instance.uiMoveLock);
		GameManager.Instance.uiMoveLock = false;
		GameManager.Instance.BackUI();
	}

	[Fact]
	public void StageExpRaisesAHeroToTheLevelCap()
	{
		World.Boot();
		World.Give("2", World.Hero(720, World.HeroId(2)));
		Hero hero = HeroDataHelper.Instance.GetHero(720);
		// A stage's hero exp, past what a grade-3 hero needs for the level cap.
		GameManager.Instance.GameType = E_GameType.Stage;
		SFSObject result = new SFSObject();
		result.PutInt("12", 5000);
		GameManager.Instance.SetGameResultData(new GameUpdateData(result));

		// The stage clear window's hero icon fills its gauge level by level from the hero's exp.
		GameObject icon = new GameObject("0");
		Screens.Add<UITexture>(icon, "Icon");
		Screens.Add<UISprite>(icon, "Back");
		Screens.Add<UILabel>(icon, "Level", "Gauge/Label", "TweenPos/LevelUp");
		Screens.Gauge(icon, "Gauge/Bar");
		GameObject maxEffect = World.Child(icon, "MaxEffect");
		ResultHeroIconHelper helper = icon.AddComponent<ResultHeroIconHelper>();
		helper.Init();
		helper.InvalidateWithAnim(hero);
		World.Frames(() => maxEffect.activeSelf, 6);
		Assert.True(maxEffect.activeSelf);
		Assert.Equal(30, (int)hero.curLevel);
		Assert.Equal("Lv.30", icon.transform.Find("Level").GetComponent<UILabel>().text);
	}
}
