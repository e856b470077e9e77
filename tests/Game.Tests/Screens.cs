using System.Linq;
using UnityEngine;

// What the UI bundle and the scenes hold for the screens the tests open. A screen's prefab is kept
// where AssetBundleManager keeps the bundle's loaded prefabs, so the screen's manager makes its copy
// under the UI root on first use; the town screen and the shared pop-up host stand as their scenes
// hold them.
public static class Screens
{
	static readonly GameObject bundle = Bundle();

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
			icon.AddComponent<BattleBuffIconHelper>();
		}
		World.Child(menu, "13_Buff").SetActive(false);
		World.Child(menu, "13_Buff").AddComponent<BattleBuffSlot>();
		Words(top);

		GameObject window = World.Child(town, "TownWindow");
		window.SetActive(false);
		foreach (string path in new[] { "TopMenu/WorldBoss", "RightMenu/FirstPayment", "FishingButton", "LeftMenu/Quest/Reward", "LeftMenu/Quest/Ing",
			"LeftMenu/Quest/Complete", "RightMenu/Button_Summon/New", "RightMenu/Achieve_1/New", "RightMenu/Achieve_2/New", "RightMenu/SecretShop/Time",
			"LeftMenu/Window/Button/New", "LeftMenu/Window/Button/Arrow", "LeftMenu/Window/Grid/0/New", "LeftMenu/Window/Grid/1/New",
			"LeftMenu/Window/Grid/4/New", "LeftMenu/Window/Grid/5/New" })
			World.Child(window, path);
		foreach (string button in new[] { "Hero", "Trade", "Inven", "Mission", "Adventure" })
			World.Child(window, "BottomMenu/Left/" + button + "/New");
		World.Child(window, "LeftMenu/Quest").AddComponent<SimpleQuestSlot>();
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
