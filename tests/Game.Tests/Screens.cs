using System.Linq;
using UnityEngine;

// What the UI bundle and the scenes hold for the screens the tests open. A screen's prefab is kept
// where AssetBundleManager keeps the bundle's loaded prefabs, so the screen's manager makes its copy
// under the UI root on first use; the town screen and the shared pop-up host stand as their scenes
// hold them.
public static class Screens
{
	static readonly GameObject bundle = Bundle();

	// Made before any helper runs, so the UI root is there for those that don't use the bundle.
	static Screens() { }

	static GameObject Bundle()
	{
		// Both outlast a scene change, as the UI root and the bundle's assets do.
		UIBase.UIROOT = new GameObject("UI Root");
		Object.DontDestroyOnLoad(UIBase.UIROOT);
		GameObject loaded = new GameObject("ui.unity3d");
		loaded.SetActive(false);
		Object.DontDestroyOnLoad(loaded);
		return loaded;
	}

	// A screen's prefab by its bundle name; its child objects are made under it with World.Child.
	public static GameObject Prefab(string name)
	{
		GameObject prefab = World.Child(bundle, name);
		AssetBundleManager.Instance.BundleObjList[name.ToLower()] = prefab;
		return prefab;
	}

	// The town screen as the town scene holds it, which the screens leave and come back to as they
	// open and close: its top menu (awake), the town menus and the challenge menu (hidden), and the
	// chat screen the town menus show.
	public static void Town()
	{
		if (TownUIManager.IsInatance)
			return;
		if (!AssetBundleManager.Instance.BundleObjList.ContainsKey("chat ui"))
			Chat();
		GameObject town = new GameObject("Town UI");
		GameObject top = World.Child(town, "TopMenuWindow");
		GameObject menu = World.Child(top, "TopMenu");
		Add<UILabel>(menu, "PlayerInfo/BackProfile/ReputationName", "PlayerInfo/BackProfile/UserName", "PlayerInfo/BackProfile/VIPName", "PlayerInfo/BackLevel/Level",
			"TopGrid/1_Key/Label", "TopGrid/2_FriendPoint/Label", "TopGrid/3_Ruby/Label", "TopGrid/4_Gold/Label", "13_Buff/TopAnchor/Left/Count");
		Gauge(menu, "PlayerInfo/BackProfile/BackExp");
		Add<UITexture>(menu, "PlayerInfo/BackIcon/Icon");
		Add<UIGrid>(menu, "TopGrid", "13_Buff/TopAnchor/Bar/Grid");
		Add<UISprite>(menu, "13_Buff/TopAnchor/Right/Open", "13_Buff/TopAnchor/Right/Close");
		foreach (string path in new[] { "TopGrid/4_Gold/Icon/Effect", "TopGrid/3_Ruby/Icon/Effect", "TopButtonGrid/1_MailButton/New", "TopButtonGrid/Friend/New" })
			World.Child(menu, path);
		foreach (string point in new[] { "1_Key", "2_FriendPoint" })
			foreach (string label in new[] { "TimeLabel", "NextCharge", "AllCharge", "NextValue", "AllValue" })
				Add<UILabel>(menu, "TopGrid/" + point + "/Charge/" + label);
		for (int i = 0; i < 10; i++)
		{
			GameObject icon = World.Child(menu, "13_Buff/TopAnchor/Bar/Grid/" + i);
			Add<UILabel>(icon, "Desc/Name", "Desc/Info", "Desc/Time");
			icon.AddComponent<UISprite>();
			icon.AddComponent<BattleBuffIconHelper>();
		}
		World.Child(menu, "13_Buff").SetActive(false);
		World.Child(menu, "13_Buff").AddComponent<BattleBuffSlot>();
		Words(top);

		GameObject window = World.Child(town, "TownWindow");
		window.SetActive(false);
		foreach (string path in new[] { "TopMenu/WorldBoss", "RightMenu/FirstPayment", "FishingButton", "LeftMenu/Quest/Ing",
			"LeftMenu/Quest/Complete", "RightMenu/Button_Summon/New", "RightMenu/Achieve_1/New", "RightMenu/Achieve_2/New", "RightMenu/SecretShop/Time",
			"LeftMenu/Window/Button/New", "LeftMenu/Window/Button/Arrow", "LeftMenu/Window/Grid/0/New", "LeftMenu/Window/Grid/1/New",
			"LeftMenu/Window/Grid/4/New", "LeftMenu/Window/Grid/5/New" })
			World.Child(window, path);
		foreach (string button in new[] { "Hero", "Trade", "Inven", "Mission", "Adventure" })
			World.Child(window, "BottomMenu/Left/" + button + "/New");
		RewardIcon(window, "LeftMenu/Quest/Reward");
		World.Child(window, "LeftMenu/Quest").AddComponent<SimpleQuestSlot>().haveComplete = true;
		Words(window);

		TownUIManager manager = town.AddComponent<TownUIManager>();
		manager.topMenuWindow = top.AddComponent<TopMenuWindow>();
		manager.townWindow = window.AddComponent<TownWindow>();
		GameObject challenge = World.Child(town, "ChallengeModeWindow");
		challenge.SetActive(false);
		manager.challengeModeWindow = challenge.AddComponent<ChallengeModeWindow>();
	}

	static void Chat()
	{
		GameObject chat = World.Child(Prefab("Chat UI"), "ChatWindow");
		foreach (string path in new[] { "BigChat/Input", "BigChat/Scroll View", "BigChat/TopAnchor/NotiWindow/Panel/0", "BigChat/TopAnchor/NotiWindow/Panel/1",
			"MiniChat/Mini/Pivot/Message/Emoticon", "DragCamera", "BigChat/TabGrid/0/Label" })
			World.Child(chat, path);
		for (int i = 0; i < 5; i++)
		{
			World.Child(chat, "BigChat/TabButtons/" + i);
			World.Child(chat, "BigChat/TabGrid/" + i);
		}
		Add<UILabel>(chat, "MiniChat/Mini/Pivot/Message/Label");
		Add<BoxCollider2D>(chat, "MiniChat/Mini/Pivot/Message/Back");
		Add<UISprite>(chat, "MiniChat/Mini/Pivot/Button/New");
		World.Child(chat, "MiniChat/Mini/Pivot/Message").AddComponent<Animation>().clip = new AnimationClip();
		Add<UITexture>(chat, "MiniChat/Mini/Pivot/Message/Emoticon");
		Words(chat);
		chat.AddComponent<ChatWindow>();
		chat.transform.parent.gameObject.AddComponent<ChatUIManager>();
	}

	// The shared pop-up host's message window; returns the label it shows its message in.
	public static UILabel Message()
	{
		if (!BasisPopupUIManager.IsInstance)
		{
			GameObject host = new GameObject("BasisPopup UI");
			GameObject window = World.Child(host, "SimpleMessageWindow");
			World.Child(window, "Info").AddComponent<UILabel>();
			host.AddComponent<BasisPopupUIManager>().simpleMessageWindow = window.AddComponent<SimpleMessageWindow>();
		}
		return BasisPopupUIManager.Instance.simpleMessageWindow.transform.Find("Info").GetComponent<UILabel>();
	}

	// The shared pop-up host's notice window; returns the label it shows its message in.
	public static UILabel Notice()
	{
		Message();
		BasisPopupUIManager host = BasisPopupUIManager.Instance;
		if (host.noticeMessageWindow == null)
		{
			GameObject made = World.Child(host.gameObject, "NoticeMessageWindow");
			Add<UILabel>(made, "Info");
			host.noticeMessageWindow = made.AddComponent<NoticeMessageWindow>();
		}
		return host.noticeMessageWindow.transform.Find("Info").GetComponent<UILabel>();
	}

	// The shared pop-up host's spinner, hidden until a request shows it.
	public static void Spinner()
	{
		Message();
		BasisPopupUIManager host = BasisPopupUIManager.Instance;
		if (host.spinerWindow != null)
			return;
		GameObject window = World.Child(host.gameObject, "SpinerWindow");
		window.SetActive(false);
		host.spinerWindow = window.AddComponent<SpinerWindow>();
		host.spinerWindow.mTrans = World.Child(window, "Spiner").transform;
		host.spinerWindow.backObj = World.Child(window, "Back");
	}

	// The shared popups' reward window. Their host looks up all of its 38 popups as it is made, so it
	// is built with this one only and set where its Instance keeps it.
	public static RewardNotificationScrollWindow RewardPopup()
	{
		if (!PopupUIManager.IsInstance)
		{
			GameObject host = World.Child(UIBase.UIROOT, "Popup UI");
			GameObject window = World.Child(host, "RewardNotificationScrollWindow");
			window.SetActive(false);
			Add<UIGrid>(window, "Reward");
			Add<UILabel>(window, "Head");
			for (int i = 0; i < 12; i++)
				RewardIcon(window, "Reward/" + i);
			World.Child(window, "RewardEffect");
			Add<ParticleSystemHelper>(window, "Effect");
			Words(window);
			RewardNotificationScrollWindow popup = window.AddComponent<RewardNotificationScrollWindow>();
			popup.Scroll = World.Child(window, "List").AddComponent<CUIListView>();
			PopupUIManager manager = host.AddComponent<PopupUIManager>();
			manager.rewardNotificationScrollWindow = popup;
			typeof(BaseUIManager<PopupUIManager>).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, manager);
		}
		return PopupUIManager.Instance.rewardNotificationScrollWindow;
	}

	// The battle screen, where the end of a battle shows its result: its windows with the parts
	// their Init looks up, the fail window with what it fills at once. The clear window fills its
	// parts three seconds after it opens and the battle HUD is the battle's own; neither is built.
	// A test leaves it as the battle's exit does, with DestroyUI.
	public static void Battle()
	{
		if (AssetBundleManager.Instance.BundleObjList.ContainsKey("battle ui"))
			return;
		GameObject ui = Prefab("Battle UI");
		string[] hero = { "Icon", "Back", "Level", "Gauge/Bar", "Gauge/Label", "TweenPos/LevelUp", "MaxEffect" };
		GameObject clear = World.Child(ui, "StageClearWindow");
		Paths(clear, "Window/SystemLevel/Level", "Window/SystemLevel/Gauge/Bar", "Window/SystemLevel/Gauge/Label", "Window/Boss/Label", "Window/Boss/Gauge/Bar",
			"Window/Boss/Gauge/Label", "Window/Boss/Score", "Window/TopAnchor/Timer/Label", "Window/Victory", "Window/Defeat", "Window/Result", "Window/Star/Star1",
			"Window/Star/Star2", "Window/Star/Star3", "Window/Button/Grid/1/Icon", "Window/Button/Grid/1/Count", "Window/Button/Grid/2/Icon", "Window/Button/Grid/2/Count",
			"Window/BattleWin/Continuity", "Window/BattleWin/WinPoint", "Window/BattleWin/ContinuityPoint", "Window/BattleWin/ThreatPoint", "Window/BattleWin/TotalPoint",
			"Window/BattleWin/NextBattle", "Window/BattleWin/Anim", "Window/BattleLose/Continuity", "Window/BattleLose/TotalPoint", "Window/BattleLose/WinHoldBtn/Count",
			"Window/BattleLose/NextBattle", "Window/BattleLose/Anim");
		Add<UILabel>(clear, "Window/Hero/Label", "Window/Reward/Label");
		for (int i = 0; i < 6; i++)
		{
			if (i < 5)
				Part<ResultHeroIconHelper>(clear, "Window/Hero/Grid/" + i, hero);
			if (i < 4)
				Paths(clear, "Window/Reward/Grid/" + i, "Window/Button/Grid/" + i + "/Label");
			Part<DamageIconSlot>(clear, "Window/Damage/Grid/" + i, "Icon", "Back", "Level", "Gauge/Bar", "Score", "Die");
		}
		Words(clear);
		clear.AddComponent<StageClearWindow>();

		GameObject fail = World.Child(ui, "StageFailWindow");
		Add<UILabel>(fail, "Window/Back/Label", "Window/Button/Grid/0/Label", "Window/Button/Grid/1/Label", "Window/Button/Grid/1/Count");
		Add<UISprite>(fail, "Window/Button/Grid/1/Icon");
		Add<UIGrid>(fail, "Window/Button/Grid");
		Add<Animation>(fail, "Window/Defeat");
		Add<UITexture>(fail, "Window/Defeat/Title/Star");
		Words(fail);
		fail.AddComponent<StageFailWindow>();

		World.Child(ui, "BattleWindow");
		Add<PauseWindow>(ui, "PauseWindow");
		Part<FocusWindow>(ui, "FocusWindow", "Focus", "Flash");
		Add<UISprite>(ui, "EliteBossTitleWindow/Back");
		Part<EliteBossTitleWindow>(ui, "EliteBossTitleWindow", "Back/Label");
		Part<BattleCameraEffect>(ui, "CameraEffect", "FocusEffect");
		foreach (string name in new[] { "RepeatResultPopup", "DailyRepeatResultPopup" })
		{
			GameObject repeat = World.Child(ui, name);
			Paths(repeat, "Window/Enegy/Icon", "Window/Enegy/Count", "Window/Button/StopBtn", "Window/Button/OkBtn");
			for (int i = 0; i < 5; i++)
				Part<ResultHeroIconHelper>(repeat, "Window/Hero/HeroGrid/" + i, hero);
			for (int i = 0; i < 4; i++)
				RewardIcon(repeat, "Window/Reward/RewardGrid/" + i);
			Words(repeat);
		}
		World.Child(ui, "RepeatResultPopup").AddComponent<UI.InGame.RepeatResultPopup>();
		World.Child(ui, "DailyRepeatResultPopup").AddComponent<DailyRepeatResultPopup>();
		GameObject battleRepeat = World.Child(ui, "BattleRepeatResultPopup");
		Paths(battleRepeat, "Window/Hero/Grid/0", "Window/Hero/Grid/1", "Window/Hero/Grid/2", "Window/Point/ObtainPoint", "Window/Point/TotalPoint", "Window/Point/Ratio",
			"Window/Button/StopBtn", "Window/Button/OkBtn");
		Words(battleRepeat);
		battleRepeat.AddComponent<UI.InGame.BattleRepeatResultPopup>();

		GameObject quest = World.Child(ui, "DungeonQuestWindow");
		Part<UI.InGame.DungeonQuestPopup>(quest, "QuestPopup", "Title", "Info", "Message", "Reward/0", "Reward/1", "Reward/2", "AcceptBtn", "GiveupBtn", "GoBtn",
			"CompleteBtn", "Count");
		Part<UI.InGame.DungeonQuestList>(quest, "QuestList", "Grid/0/Info", "Grid/0/Complete", "Grid/0/Effect", "Grid/1/Info", "Grid/1/Complete", "Grid/1/Effect",
			"Grid/2/Info", "Grid/2/Complete", "Grid/2/Effect");
		GameObject meter = World.Child(quest, "BossMeterList");
		foreach (string slot in new[] { "Window/Grid/0", "Window/Grid/1", "Window/Grid/2", "Window/My/0" })
			Paths(meter, slot + "/Rank/Shadow", slot + "/Name", slot + "/Score");
		meter.AddComponent<BossMeterList>();
		OpenWorldInvenSlot inventory = Part<OpenWorldInvenSlot>(quest, "Inventory", "Reward/Grid/0/Count", "Reward/Grid/1/Count", "Reward/Grid/2/Count");
		inventory.invenListView = World.Child(quest, "Inventory/List").AddComponent<CUIListView>();
		GameObject boss = World.Child(quest, "BossInfoPopup");
		Paths(boss, "Tab/0/Btn/On", "Tab/1/Btn/On", "Tab/2/Btn/On", "Main/0/Red/Time", "Main/0/Blue/Time", "Main/2/Grid/0", "Main/2/Grid/1", "Main/2/Grid/2",
			"Main/2/Grid/3");
		for (int i = 0; i < 15; i++)
			Paths(boss, "Main/1/Scroll/Red/Grid/" + i, "Main/1/Scroll/Blue/Grid/" + i);
		boss.AddComponent<OpenWorldBossInfoPopup>();
		Words(quest);
		quest.AddComponent<DungeonQuestWindow>();
		GameObject openWorld = World.Child(ui, "OpenworldResultWindow");
		Paths(openWorld, "DescPopup", "Window/Time/Label");
		Add<ParticleSystemHelper>(openWorld, "Window/Effect");
		openWorld.AddComponent<OpenworldResultWindow>().openworldResultListView = World.Child(openWorld, "List").AddComponent<CUIListView>();
		ui.AddComponent<BattleUIManager>();
	}

	// The hero screen, which the town's hero button opens: its tabs, counters, team seats (drop
	// slots without their info panel), team buff and a list of hero or pet cards.
	public static void Hero()
	{
		if (AssetBundleManager.Instance.BundleObjList.ContainsKey("hero ui"))
			return;
		GameObject window = World.Child(Prefab("Hero UI"), "Window");
		Paths(window, "BottomAnchor/Inner/Tab/0/On", "BottomAnchor/Inner/Tab/1/On", "BottomAnchor/Inner/Tab/1/New", "BottomAnchor/Inner/Grade/On", "BottomAnchor/Inner/Level/On",
			"BottomAnchor/Inner/UnEquipButton", "BottomAnchor/Inner/AutoButton", "BottomAnchor/Inner/BuyPetButton", "CenterAnchor/Seat3/SelectHero", "CenterAnchor/Seat3/SelectPet",
			"TopAnchor/TeamButtons/0/On", "TopAnchor/TeamButtons/1/On", "TopAnchor/TeamButtons/2/On", "TopAnchor/TeamButtons/3/On");
		Add<UILabel>(window, "BottomAnchor/Inner/Count/Label", "TopAnchor/TeamTitle/Label", "TopAnchor/FightPoint/Point", "BottomAnchor/Drag/lblEmpty");
		Add<UISprite>(window, "TopAnchor/EquipButton/New");
		Add<DropSlot>(window, "CenterAnchor/Seat3/Pet", "CenterAnchor/Seat5/Pet");
		for (int i = 0; i < 5; i++)
		{
			if (i < 3)
				World.Child(window, "CenterAnchor/Seat3/Hero/" + i).AddComponent<DropSlot>();
			World.Child(window, "CenterAnchor/Seat5/Hero/" + i).AddComponent<DropSlot>();
		}
		TeamBuff(window, "BottomAnchor/Buff");
		Words(window);
		HeroWindow screen = window.AddComponent<HeroWindow>();
		screen.listView = World.Child(window, "BottomAnchor/Drag/List").AddComponent<CUIListView>();
		screen.listItem = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject card = World.Child(window, "Card" + i);
			Add<UISprite>(card, "Back", "Element", "Element/BattleStyle", "Grade/0", "Grade/1", "Grade/2", "Grade/3", "Grade/4", "Grade/5");
			Add<UITexture>(card, "Icon");
			Add<UILabel>(card, "Name", "Name/Label", "Level", "TransLevel", "Band1/Label");
			Add<UIGrid>(card, "Grade");
			Add<UISlider>(card, "Gage");
			Paths(card, "Leader", "Select", "Band0");
			Words(card);
			UnitIconSlot slot = card.AddComponent<UnitIconSlot>();
			slot.haveBand = true;
			slot.iconType = (Script.Data.Enum.E_UnitIconType)i;
			screen.listItem[i] = card;
		}
		window.transform.parent.gameObject.AddComponent<HeroUIManager>();
	}

	// The hero selection screen open on a hero, as the unit and gear lists read it; returns its slot,
	// to be emptied when the test is done.
	public static System.Reflection.FieldInfo HeroSelection(Hero hero)
	{
		GameObject selection = new GameObject("Hero Selection UI");
		World.Child(selection, "Window").SetActive(false);
		HeroSelectionUIManager screen = selection.AddComponent<HeroSelectionUIManager>();
		screen.heroSelectionWindow = World.Child(selection, "Window").AddComponent<HeroSelectionWindow>();
		screen.heroSelectionWindow.hero = hero;
		System.Reflection.FieldInfo open = typeof(BaseUIManager<HeroSelectionUIManager>).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		open.SetValue(null, screen);
		return open;
	}

	// A team's buff row: the battle style and element marks of its three heroes and the two stats.
	public static void TeamBuff(GameObject parent, string path)
	{
		GameObject buff = World.Child(parent, path);
		for (int i = 0; i < 3; i++)
			Add<UISprite>(buff, "BattleStyle/" + i, "BattleStyle/" + i + "/Icon", "Element/" + i);
		Add<UILabel>(buff, "BattleStyle/Stat", "Element/Stat");
		buff.AddComponent<TeamBuffSlot>();
	}

	// The shared popups' dissolve result window, a row for each unit dissolved.
	public static void DissolveResult()
	{
		RewardPopup();
		PopupUIManager host = PopupUIManager.Instance;
		if (host.dissolveResultWindow != null)
			return;
		GameObject window = World.Child(host.gameObject, "DissolveResultWindow");
		window.SetActive(false);
		GameObject row = World.Child(window, "Row");
		Add<UILabel>(row, "Name");
		for (int i = 0; i < 4; i++)
			RewardIcon(row, "Reward/" + i);
		row.AddComponent<UI.Helper.DissolveResultHelper>();
		Words(window);
		DissolveResultWindow popup = window.AddComponent<DissolveResultWindow>();
		popup.dissolveResultListView = World.Child(window, "List").AddComponent<CUIListView>();
		popup.dissolveResultListView.m_Item = row;
		popup.Init();
		typeof(PopupUIManager).GetProperty("dissolveResultWindow").SetValue(host, popup);
	}

	// The shared popups' reveal window for a hero, pet or gear obtained, hidden until shown.
	public static ObtainWindow Obtain()
	{
		RewardPopup();
		PopupUIManager host = PopupUIManager.Instance;
		if (host.obtainWindow != null)
			return host.obtainWindow;
		GameObject window = World.Child(host.gameObject, "ObtainWindow");
		window.SetActive(false);
		Add<ParticleSystemHelper>(window, "Cha_Enchant", "Cha_Transcendence", "Cha_LevelTranscendence", "Cha_Evolution", "ObtainNormal", "ObtainRare");
		Paths(window, "TimeLineButton", "Window/Target/Hero");
		Add<UILabel>(window, "Window/Target/Info/Name", "Window/Label", "Window/Title/Label");
		Add<UIGrid>(window, "Window/Target/Info/StarGrid");
		for (int i = 0; i < 6; i++)
			Add<UISprite>(window, "Window/Target/Info/StarGrid/" + i);
		Add<UITexture>(window, "Window/Target/Item/Icon");
		Add<UISprite>(window, "Window/Target/Item/Back", "Window/Target/Info/Element", "Window/Target/Info/Element/BattleStyle");
		Words(window);
		host.obtainWindow = window.AddComponent<ObtainWindow>();
		host.obtainWindow.Init();
		return host.obtainWindow;
	}

	// Empty objects at these paths, where a screen only looks its parts up.
	static void Paths(GameObject parent, params string[] paths)
	{
		foreach (string path in paths)
			World.Child(parent, path);
	}

	// A part with its component, and the children its Init looks up.
	static T Part<T>(GameObject parent, string path, params string[] children) where T : Component
	{
		GameObject part = World.Child(parent, path);
		Paths(part, children);
		return part.AddComponent<T>();
	}

	// The shared pop-up host's confirmation window, where a refused step shows its message; hidden.
	public static GameObject Refusal()
	{
		Screens.Message();
		BasisPopupUIManager host = BasisPopupUIManager.Instance;
		if (host.confirmationWindow == null)
		{
			GameObject made = World.Child(host.gameObject, "ConfirmationWindow");
			Screens.Add<UILabel>(made, "Title", "Info");
			host.confirmationWindow = made.AddComponent<ConfirmationWindow>();
		}
		host.confirmationWindow.gameObject.SetActive(false);
		return host.confirmationWindow.gameObject;
	}

	// The shared pop-up host's yes/no window: a purchase's confirmation, or the shop it offers when the player is short; hidden.
	public static SelectWindow ShopOffer()
	{
		Screens.Message();
		BasisPopupUIManager host = BasisPopupUIManager.Instance;
		if (host.selectWindow == null)
		{
			GameObject made = World.Child(host.gameObject, "SelectWindow");
			Screens.Add<UILabel>(made, "Title", "Info", "Warning");
			made.AddComponent<UIPanel>();
			host.selectWindow = made.AddComponent<SelectWindow>();
		}
		host.selectWindow.gameObject.SetActive(false);
		return host.selectWindow;
	}

	// Tab button i of a screen's tab grid: its on sprite, label and, where it has one, new mark.
	public static void Tab(GameObject window, int i, bool haveNew)
	{
		string tab = "TabGrid/" + i;
		Add<UISprite>(window, tab + "/On");
		if (haveNew)
			Add<UISprite>(window, tab + "/New");
		Add<UILabel>(window, tab + "/Label");
		World.Child(window, tab).AddComponent<UI.Helper.TabButtonHelper>().haveNew = haveNew;
	}

	// One component T at each path.
	public static void Add<T>(GameObject parent, params string[] paths) where T : Component
	{
		foreach (string path in paths)
			World.Child(parent, path).AddComponent<T>();
	}

	// The words of a screen part. The prefab's word ids are not known here, so word slot i holds an
	// id no table has, which reads as its own number: Word(i).
	public static void Words(GameObject part)
	{
		part.AddComponent<LocalizeHelper>().varLocalIndex = Enumerable.Range(990000, 20).ToArray();
	}

	public static string Word(int slot)
	{
		return (990000 + slot).ToString();
	}

	// A gauge: its slider and the bar sprite it fills.
	public static void Gauge(GameObject parent, string path)
	{
		GameObject gauge = World.Child(parent, path);
		gauge.SetActive(false);
		gauge.AddComponent<UISlider>();
		gauge.AddComponent<UISliderExtention>().foreground = World.Child(gauge, "Bar").AddComponent<UISprite>();
		gauge.SetActive(true);
	}

	// A hero, pet or gear card: its icon, back, slot, name, level, element, leader mark and grade row.
	public static void UnitIcon(GameObject parent, string path)
	{
		GameObject icon = World.Child(parent, path);
		Add<UITexture>(icon, "Icon");
		Add<UISprite>(icon, "Back", "Slot", "Element", "Element/BattleStyle", "Leader", "Grade/Grid/0", "Grade/Grid/1", "Grade/Grid/2", "Grade/Grid/3",
			"Grade/Grid/4", "Grade/Grid/5");
		Add<UILabel>(icon, "Name", "Name/Label", "Level");
		Add<UIGrid>(icon, "Grade/Grid");
		icon.AddComponent<UnitIcon>();
	}

	// The loading screen a scene change shows.
	public static void Loading()
	{
		if (LoadingUIManager.IsInatance || AssetBundleManager.Instance.BundleObjList.ContainsKey("loading ui"))
			return;
		GameObject loading = Prefab("Loading UI");
		Gauge(loading, "Basic/Gauge");
		Add<UITexture>(loading, "Basic/Tex");
		Add<UILabel>(loading, "Basic/Tooltip");
		foreach (string path in new[] { "Simple", "Simple2", "Basic/Logo", "Basic/Logo_Tw" })
			World.Child(loading, path);
		loading.AddComponent<LoadingUIManager>();
	}

	// A reward icon: its texture, back, count, piece mark and grade row.
	public static void RewardIcon(GameObject parent, string path)
	{
		GameObject icon = World.Child(parent, path);
		icon.AddComponent<UITexture>();
		Add<UISprite>(icon, "Back", "Piece", "GradeGrid/0", "GradeGrid/1", "GradeGrid/2", "GradeGrid/3", "GradeGrid/4", "GradeGrid/5");
		Add<UILabel>(icon, "Count");
		Add<UIGrid>(icon, "GradeGrid");
		icon.AddComponent<UI.Helper.RewardIconHelper>();
	}
}
