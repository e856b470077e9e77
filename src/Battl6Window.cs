/*
 * Shows a 5v5 PvP screen with two tabs: a ranking list and a match-history list. ShowUI prepares
 * the window and refreshes the active tab. Each tab refresh sends a server request, and its
 * callback refills combatInfoList or historyInfoList before re-initialising the matching
 * CUIListView. The list views then pull rows through the OnUpdate and OnGet*Count callbacks.
 * RandomButtonClick checks the entry conditions and asks the server for a random match; StartGame
 * then loads the dungeon map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UI.Helper;
using UnityEngine;

public class Battl6Window : Team6 {
	private enum TabType { Challenge, Record }

	/// <summary>
	/// Holds a hero index that LeftButtonClick and RightButtonClick use as a key into
	/// HeroDataHelper.heroDic.
	/// </summary>
	public class VisitSlot {
		public int index;

		public VisitSlot(int _index) {
			index = _index;
		}
	}

	/// <summary>
	/// Guards Awake because ShowUI may call it directly before Unity does; a second run returns at
	/// once, so the delegates and lookups are set only once.
	/// </summary>
	private bool isAwake = false;

	private LocalizeHelper localHelper;
	public CUIListView combatListView;
	public CUIListView recordListView;

	private UILabel battleCountLab;

	/// <summary>
	/// Cursor into visitList, wrapped around at both ends by the left and right buttons.
	/// </summary>
	private int visitCount;
	/// <summary>
	/// After SetBattle, this holds the local player's entry plus one entry per opponent, in the
	/// order set by BattleUp.
	/// </summary>
	private List<CombatPlayerInfo> combatInfoList = new List<CombatPlayerInfo>();
	private List<CombatHistoryInfo> historyInfoList = new List<CombatHistoryInfo>();
	private List<VisitSlot> visitList = new List<VisitSlot>();

	#region Tab
	/// <summary>
	/// One button per TabType, found as children "Tab/0" and "Tab/1", so index i matches
	/// (int)TabType.
	/// </summary>
	private TabButtonHelper[] tabButton = new TabButtonHelper[2];

	private TabType curTabType;
	private GameObject combatObj;
	private GameObject recordObj;
	#endregion

	void Awake() {
		if(isAwake)
			return;
		isAwake = true;

		Init();
		Awake_Tab();

		// The list views read their data only through these callbacks, so each refill must be
		// followed by Init(true) before the new rows appear.
		combatListView.OnUpdateItem = OnUpdateCombat;
		combatListView.OnGetItemCount = OnGetChatCount;

		recordListView.OnUpdateItem = OnUpdateRecord;
		recordListView.OnGetItemCount = OnGetRecordCount;

		Transform t;
		t = transform.Find("Center/BattleCount");
		battleCountLab = t.GetComponent<UILabel>();

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void ShowUI() {
		// The PlayerPrefs key records that the tutorial was started, so it runs only the first
		// time on this device.
		if(!PlayerPrefs.HasKey("TUTORIAL_BATTLE5")) {
			PlayerPrefs.SetInt("TUTORIAL_BATTLE5", 1);
			TutorialUIManager.Instance.tutorialWindow.StartUITutorial(UITutorialPart.Battle6);
		}

		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
		SoundManager.Instance.PlayEffect("Sound_Popup");
		// Awake must run before this point, because battleCountLab and localHelper are used below.
		if(!isAwake)
			Awake();
		GameManager.Instance.AddUI(CloseEvent);
		Invalidate();
		Invalidate_Tab();
		// The remaining free count is the basis free count minus the PVP_5v5_COUNT stat, clamped
		// at zero; for example, with 5 free and 7 played the label reads 0/5 instead of -2/5.
		battleCountLab.text = string.Format("[FF7F00]{0}:[-] [FFD400]{1}[-][FFFFFF]/{2}[-]", localHelper.GetWord(0), Mathf.Max(0, Script.Data.Enum.BasisType.BATTLE6_FREE_COUNT.GetInt() - GameDataManager.Instance.GetStatData(GameStatKey.PVP_5v5_COUNT)), Script.Data.Enum.BasisType.BATTLE6_FREE_COUNT.GetInt());
	}

	/// <summary>
	/// Re-registers CloseEvent and shows the window again, but does not refresh the tabs or the
	/// count label the way ShowUI does.
	/// </summary>
	public void Invaildate() {
		GameManager.Instance.AddUI(CloseEvent);
		Invalidate();
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Key "1" carries the game type as a byte; SetBattle receives the response.
	/// </summary>
	private void Invalidate_Challenge() {
		SFSObject sfsObj = SFSObject.NewInstance();
		sfsObj.PutByte("1", (byte)E_InGameType.PVP_5v5);
		Protocol.GetBattleRanking.Send(sfsObj, SetBattle);
	}

	private void Invalidate_Record() {
		SFSObject sfsObj = SFSObject.NewInstance();
		sfsObj.PutByte("1", (byte)E_InGameType.PVP_5v5);
		Protocol.PvPHistory.Send(sfsObj, SetRecored);
	}

	/// <summary>
	/// On success this rebuilds historyInfoList from array "1" and resets the record view. On
	/// failure only the error lookup runs, and the previous list stays as it was.
	/// </summary>
	private void SetRecored(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode _error) {
		if(isSuccess) {
			historyInfoList.Clear();
			ISFSArray array = sfsObject.GetSFSArray("1");
			for(int i = 0; i < array.Count; ++i) {
				ISFSObject obj = array.GetSFSObject(i);
				CombatHistoryInfo info = new CombatHistoryInfo();
				info.userId = obj.GetInt("1");
				info.name = obj.GetUtfString("2");
				info.profileIndex = obj.GetInt("3");
				info.level = obj.GetInt("4");
				info.title = ReputationDataHelper.Instance.GetName(obj.GetInt("5"));
				info.fightPoint = obj.GetInt("6");
				// Any nonzero byte counts as a win.
				info.isWin = obj.GetByte("7") == 0 ? false : true;
				info.heroGrade = obj.GetByte("9");
				DateTime dt = Extensions.ConvertFromUnixTimestamp(new DateTime(), obj.GetLong("8"));
				// battleTime is the time elapsed since the match, not a point in time; a match one
				// hour before CurTime gives a one-hour span.
				info.battleTime = GameKeyManager.Instance.CurTime - dt;

				historyInfoList.Add(info);
			}
			recordListView.Init(true);
		}
		else {
			LocalizationData.Instance.GetSeverErrorToString(code, _error);
		}
	}

	/// <summary>
	/// The local player's row takes identity and power from the client's userInfo, and rank and
	/// win/lose stats from the response root. Opponents come from array "2". The list is then
	/// sorted with BattleUp, the view is rebuilt, and C_SetBattle is started to move the focus.
	/// </summary>
	private void SetBattle(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode _error) {
		if(isSuccess) {
			combatInfoList.Clear();
			CombatPlayerInfo _info = new CombatPlayerInfo();
			_info.isMine = true;
			_info.iconIndex = (int)HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID).ID;
			_info.rank = sfsObject.GetInt("1");
			_info.title = ReputationDataHelper.Instance.GetName((int)GameDataManager.Instance.userInfo.ReputationID);
			_info.nickname = GameDataManager.Instance.userInfo.NicName;
			_info.fight = GameDataManager.Instance.userInfo.TeamFightPoint;
			_info.level = GameDataManager.Instance.userInfo.Level;
			_info.winCount = sfsObject.GetInt("3");
			_info.loseCount = sfsObject.GetInt("4");
			_info.victories = sfsObject.GetInt("5");
			combatInfoList.Add(_info);
			
			ISFSArray array = sfsObject.GetSFSArray("2");
			for(int i = 0; i < array.Count; ++i) {
				ISFSObject obj = array.GetSFSObject(i);
				_info = new CombatPlayerInfo();
				_info.isMine = false;
				_info.iconIndex = obj.GetInt("4");
				_info.rank = obj.GetInt("1");
				_info.userId = obj.GetInt("2");
				_info.title = ReputationDataHelper.Instance.GetName(obj.GetInt("7"));
				_info.nickname = obj.GetUtfString("3");
				_info.fight = obj.GetInt("5");
				_info.score = obj.GetInt("6");
				_info.heroGrade = obj.GetByte("8");
				_info.level = obj.GetInt("9");
				combatInfoList.Add(_info);
			}
			combatInfoList.Sort(new BattleUp());
			combatListView.Init(true);
			StartCoroutine(C_SetBattle());
		}
		else {
			LocalizationData.Instance.GetSeverErrorToString(code, _error);
		}
	}

	/// <summary>
	/// Builds the list from parallel lists indexed alike. Ranks, TitleIds, LeaderHeroBaseIds and
	/// BattelPoints need at least Names.Count entries, or indexing throws.
	/// </summary>
	public void SetBattle(SealServerCommon.DataWraper.BattleInfo.BattleRankingResultDataObject data) {
		combatInfoList.Clear();
		CombatPlayerInfo _info = new CombatPlayerInfo();
		_info.isMine = true;
		_info.iconIndex = (int)HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID).ID;
		_info.rank = data.MyRank;
		_info.title = ReputationDataHelper.Instance.GetName((int)GameDataManager.Instance.userInfo.ReputationID);
		_info.nickname = GameDataManager.Instance.userInfo.NicName;
		_info.fight = GameDataManager.Instance.userInfo.TeamFightPoint;
		combatInfoList.Add(_info);

		for(int i = 0; i < data.Names.Count; ++i) {
			// Entries whose name matches the local nickname are skipped, so the player appears
			// only once, as the isMine row added above.
			if(!data.Names[i].Equals(GameDataManager.Instance.userInfo.NicName)) {
				_info = new CombatPlayerInfo();
				_info.isMine = false;
				_info.iconIndex = data.LeaderHeroBaseIds[i];
				_info.rank = data.Ranks[i];
				_info.title = ReputationDataHelper.Instance.GetName(data.TitleIds[i]);
				_info.nickname = data.Names[i];
				_info.fight = data.BattelPoints[i];
				combatInfoList.Add(_info);
			}
		}
		combatInfoList.Sort(new BattleUp());
		combatListView.Init(true);
		StartCoroutine(C_SetBattle());
	}

	/// <summary>
	/// Waits one frame so combatListView can finish Init first. Focus moves only when the local row
	/// sits at index 4 or later: at index 9 it calls SetFocus(9), and at index 2, or with fewer
	/// than 4 rows, it does nothing.
	/// </summary>
	private IEnumerator C_SetBattle() {
		yield return null;
		if(combatInfoList.Count < 4)
			yield break;
		for(int i = 0; i < combatInfoList.Count; ++i) {
			if(combatInfoList[i].isMine) {
				if(i < 4)
					break;
				combatListView.SetFocus(i);
				break;
			}
		}
	}

	public void OnUpdateCombat(int index, GameObject go) {
		CombatSlotHelper combat = go.GetComponent<CombatSlotHelper>();
		combat.Init(combatInfoList[index], E_InGameType.PVP_5v5);
	}
	public int OnGetChatCount() {
		return combatInfoList.Count;
	}

	public void OnUpdateRecord(int index, GameObject go) {
		CombatRecordHelper record = go.GetComponent<CombatRecordHelper>();
		record.Invalidate(historyInfoList[index], E_InGameType.PVP_5v5);
	}
	public int OnGetRecordCount() {
		return historyInfoList.Count;
	}

	/// <summary>
	/// dungeonInfo must be set first, because the ticket check below and StartGame both read it.
	/// Each failed check shows a popup and stops before anything is sent.
	/// </summary>
	public void RandomButtonClick() {
		GameManager.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[57990];
		if(Extensions.CheckNobody(E_InGameType.PVP_5v5)) {
			BasisPopupUIManager.Instance.ShowMessagePopup(83071);
			return;
		}
		if(GameKeyManager.Instance.GetHonorPoint() < GameManager.Instance.dungeonInfo.Ticket) {
			BasisPopupUIManager.Instance.ShowMessagePopup(83041);
			return;
		}

		// The callback is assigned before Send so that the server's reply runs StartGame.
		Protocol.ServerCallbackEvent = StartGame;
		SFSObject sfsObj = SFSObject.NewInstance();
		sfsObj.PutByte("1", (byte)E_InGameType.PVP_5v5);
		Protocol.StartRandomPVPBattle.Send(sfsObj, 0);
	}

	/// <summary>
	/// Tears down the town UI, then loads the map of the dungeonInfo chosen in RandomButtonClick.
	/// </summary>
	private void StartGame() {
		TownUIManager.Instance.DestotryUI();
		GameManager.Instance.GameType = Script.Data.Enum.E_GameType.Dungeon;
		LoadingManager.Load(GameManager.Instance.dungeonInfo.Map);
	}

	public void CloseButtonClick() {
		GameManager.Instance.BackUI();
	}

	/// <summary>
	/// Destroys the whole Battle6 UI with the lobby flag set, then returns to the challenge-mode
	/// window.
	/// </summary>
	private void CloseEvent() {
		Battle6UIManager.Instance.DestoryUI(true);
		TownUIManager.Instance.challengeModeWindow.ShowWindow();
	}

	public void HelpButtonClick() {
		PopupUIManager.Instance.helpWindow.ShowPopup(73005);
	}
	public void DescButtonClick() {
	}

	public void RewardButtonClick() {
		BattleRewardUIManager.Instance.window.ShowBattle5UI();
	}

	public void ShopButtonClick() {
		PointShopUIManager.Instance.specialShopWindow.ShowWindow(ShopType.Dungeon);
	}

	/// <summary>
	/// Pops this window from the UI stack and hides it before opening the hero UI with argument 3.
	/// </summary>
	public void HeroChangeButtonClick() {
		GameManager.Instance.BackUI(false);
		gameObject.SetActive(false);
		HeroUIManager.Instance.window.ShowUI(3);
	}

	/// <summary>
	/// Stepping below zero wraps to the last slot; with 3 slots, moving left from 0 gives 2.
	/// </summary>
	public void LeftButtonClick() {
		visitCount--;

		if(visitCount < 0)
			visitCount = visitList.Count - 1;

		HeroSelectionUIManager.Instance.heroSelectionWindow.SetHeroInfo(HeroDataHelper.Instance.heroDic[visitList[visitCount].index].tempHero(), true);
	}

	/// <summary>
	/// Stepping past the end wraps to 0; with 3 slots, moving right from 2 gives 0.
	/// </summary>
	public void RightButtonClick() {
		visitCount++;

		if(visitCount >= visitList.Count)
			visitCount = 0;

		HeroSelectionUIManager.Instance.heroSelectionWindow.SetHeroInfo(HeroDataHelper.Instance.heroDic[visitList[visitCount].index].tempHero(), true);
	}

	#region Swipe Tab
	void Awake_Tab() {
		Transform t;
		t = transform;
		for(int i = 0; i < 2; ++i) {
			tabButton[i] = t.Find(string.Format("Tab/{0}", i)).GetComponent<TabButtonHelper>();
		}
		combatObj = t.Find("Combat").gameObject;
		recordObj = t.Find("Record").gameObject;
	}

	public void TabButtonClick(string _index) {
		// The button passes its index as a string: "0" maps to Challenge and "1" to Record;
		// int.Parse throws on non-numeric text.
		curTabType = Constant.ToEnum<TabType>(int.Parse(_index));
		Invalidate_Tab();
	}

	/// <summary>
	/// Both panels are hidden before the selected one is shown, and every tab switch sends a fresh
	/// server request for that tab.
	/// </summary>
	private void Invalidate_Tab() {
		for(int i = 0; i < 2; ++i) {
			tabButton[i].Enable(i == (int)curTabType);
		}
		combatObj.SetActive(false);
		recordObj.SetActive(false);

		switch(curTabType) {
			case TabType.Challenge:
				combatObj.SetActive(true);
				Invalidate_Challenge();
				break;
			case TabType.Record:
				recordObj.SetActive(true);
				Invalidate_Record();
				break;
		}
	}
	#endregion
}
