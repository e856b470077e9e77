/*
 * Drives the story-mode world map screen: it holds the selected difficulty, zero-based chapter
 * index and one-based stage number, and turns them into a combined stage ID used to look up stages
 * in StageDataHelper and store the current one on GameManager. Setting the chapter or stage
 * through their properties repositions the ten stage nodes and the hero marker, so difficulty must
 * be assigned before the chapter and the chapter before the stage. The entry methods, drag,
 * difficulty and point-click handlers each change that selection, then refresh the map art and the
 * title. The title refresh requests chapter data from the server and fills the stage info, star
 * reward, quest and occupation panels.
 */
using System;
using System.Collections;
using UnityEngine;
using Script.Data;
using Script.Data.Enum;
using UI.WorldMap;
using Sfs2X.Entities.Data;
using SimpleQuest;

public class WorldMapWindow : MonoBehaviour
{
	/// <summary>
	/// Zero-based chapter index, 0 to 6, matching the first dimension of chapterPointVec.
	/// </summary>
	private int _mapID;

	/// <summary>
	/// One-based stage number within the chapter, 1 to 10.
	/// </summary>
	private int _stageID = 1;

	private BalanceType balanceType = BalanceType.Normal;

	private LocalizeHelper localHelper;

	/// <summary>
	/// Guards Awake so the child lookups run once even though goWorldMap calls Awake by hand.
	/// </summary>
	private bool awake;

	private bool OnGameStart;

	private UITexture mapTex;

	private UITexture hardTex;

	private UILabel balanceLab;

	private GameObject normalButtonObj;

	private GameObject hardButtonObj;

	private GameObject lockObj;

	private GameObject hellModeEffect;

	private UILabel titleLab;

	/// <summary>
	/// While true, stage info refreshes reach the popup and map point clicks are ignored.
	/// </summary>
	public bool onStageWindow;

	public StageInfoPopup stageInfoPopup;

	private SimpleQuestSlot simpleQuestSlot;

	private StarRewardSlot starRewardSlot;

	/// <summary>
	/// Local positions of the ten stage points in each of the seven chapters, read once in
	/// Awake_Point.
	/// </summary>
	private Vector3[,] chapterPointVec = new Vector3[7, 10];

	/// <summary>
	/// Ten node widgets shared by every chapter; ActiveChapterPoint moves them onto the current
	/// chapter's points.
	/// </summary>
	private StageNodeHelper[] stageNodeHelper = new StageNodeHelper[10];

	public Transform rabbitTran;

	/// <summary>
	/// True while the marker walks between points; ShowStageInfo and point clicks do nothing
	/// meanwhile.
	/// </summary>
	private bool onPointMove;

	private OccupationSlot occupationSlot;

	/// <summary>
	/// The setter also moves the ten nodes to the new chapter and redraws them for the current
	/// difficulty, then repositions the marker, so balanceType must already hold its new value.
	/// </summary>
	private int MapID
	{
		get
		{
			return _mapID;
		}
		set
		{
			_mapID = value;
			ActiveChapterPoint();
			MoveRabbitAtStagePoint();
		}
	}

	/// <summary>
	/// The setter moves the marker, which may lower the stored value when the stage is beyond the
	/// player's progress.
	/// </summary>
	private int StageID
	{
		get
		{
			return _stageID;
		}
		set
		{
			_stageID = value;
			MoveRabbitAtStagePoint();
		}
	}

	/// <summary>
	/// Combines difficulty, chapter and stage into one ID. For example, if balanceType casts to 2,
	/// MapID is 3 and StageID is 5, the result is 2000 + 400 + 5 = 2405.
	/// </summary>
	public int GetStageID()
	{
		return (int)balanceType * 1000 + (MapID + 1) * 100 + StageID;
	}

	/// <summary>
	/// Same formula as GetStageID, but for a given chapter index; the drag and difficulty handlers
	/// use it to test whether the current stage number exists there.
	/// </summary>
	public int GetMapStageID(int mapID)
	{
		return (int)balanceType * 1000 + (mapID + 1) * 100 + StageID;
	}

	/// <summary>
	/// Same formula with an explicit stage number; ActiveChapterPoint uses it to look up each of
	/// the ten stages of the current chapter.
	/// </summary>
	public int GetStepStageID(int stepID)
	{
		return (int)balanceType * 1000 + (MapID + 1) * 100 + stepID;
	}

	private int StageNetID
	{
		get
		{
			return NonCreateSingleton<GameManager>.Instance.stage.ID;
		}
	}

	/// <summary>
	/// chapterNum is one-based and is stored zero-based; the assignment order follows the property
	/// rules.
	/// </summary>
	public void SetStageData(BalanceType balance, int chapterNum, int stageNum)
	{
		balanceType = balance;
		MapID = chapterNum - 1;
		StageID = stageNum;
	}

	private void Awake()
	{
		// Awake_Point runs before localHelper is set, and all finders must finish before any
		// chapter or stage is assigned, since the setters use the node and marker references.
		if (!awake)
		{
			awake = true;
			Awake_WorldMap();
			Awake_StarReward();
			Awake_Quest();
			Awake_Title();
			Awake_StageInfo();
			Awake_Point();
			Awake_Occupation();
			Awake_StageReward();
			OnGameStart = false;
			localHelper = GetComponent<LocalizeHelper>();
			localHelper.Localize();
		}
	}

	public void SetActive(bool state)
	{
		// The notice reset and the switch to story game type are only done when showing, never
		// when hiding.
		if (state)
		{
			TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
			NonCreateSingleton<GameManager>.Instance.GameType = E_GameType.Story;
		}
		gameObject.SetActive(state);
	}

	/// <summary>
	/// mapId here is one-based and balanceId zero-based. Explicit map and balance values skip the
	/// saved-stage branch. Only the nextStage and saved branches open stage info; the last branch
	/// refreshes the title without setting onStageWindow.
	/// </summary>
	public void goWorldMap(bool OnStage = true, bool nextStage = false, int mapId = -1, int balanceId = -1, int stageId = -1)
	{
		Awake();
		NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
		BaseUIManager<ChatUIManager>.Instance.chatWindow.ShowMiniChat();
		bool flag = mapId != -1 && balanceId != -1;
		if (nextStage)
		{
			// Advances to the next stage ID, capped at the number of stages so the last stage
			// stays selected.
			int num = Mathf.Min(NonCreateSingleton<GameManager>.Instance.stage.ID + 1, StageDataHelper.Instance.Count());
			NonCreateSingleton<GameManager>.Instance.stage = StageDataHelper.Instance.GetStageByID(num);
			balanceType = NonCreateSingleton<GameManager>.Instance.stage.balance;
			MapID = NonCreateSingleton<GameManager>.Instance.stage.chapterNum - 1;
			StageID = NonCreateSingleton<GameManager>.Instance.stage.stageNum;
			RenewWorldmap(MapID, StageID);
			ShowStageInfo(OnStage);
		}
		else if (NonCreateSingleton<GameManager>.Instance.isSaveStage && !Globals.isUITutorial && !flag)
		{
			// Restores the stage stored on GameManager. The saved balance is zero-based and the
			// chapter one-based, hence +1 and -1.
			balanceType = Constant.ToEnum<BalanceType>(NonCreateSingleton<GameManager>.Instance.balance + 1);
			MapID = NonCreateSingleton<GameManager>.Instance.chapterNum - 1;
			StageID = NonCreateSingleton<GameManager>.Instance.stageNum;
			NonCreateSingleton<GameManager>.Instance.stage = StageDataHelper.Instance.GetStageByMixID(GetStageID());
			RenewWorldmap(MapID, StageID);
			ShowStageInfo(OnStage);
		}
		else
		{
			// Defaults to the first stage past the player's highest cleared one, again capped at
			// the stage count.
			int num2 = Mathf.Min(GameDataManager.Instance.userInfo.CurrentMaxStage + 1, StageDataHelper.Instance.Count());
			NonCreateSingleton<GameManager>.Instance.stage = StageDataHelper.Instance.GetStageByID(num2);
			// When only map and balance are given, the chapter opens at stage 1. With neither, the
			// position follows the default stage picked above.
			if (mapId != -1 && balanceId != -1 && stageId != -1)
			{
				balanceType = Constant.ToEnum<BalanceType>(balanceId + 1);
				MapID = mapId - 1;
				StageID = stageId;
			}
			else if (mapId != -1 && balanceId != -1)
			{
				balanceType = Constant.ToEnum<BalanceType>(balanceId + 1);
				MapID = mapId - 1;
				StageID = 1;
			}
			else
			{
				balanceType = NonCreateSingleton<GameManager>.Instance.stage.balance;
				MapID = NonCreateSingleton<GameManager>.Instance.stage.chapterNum - 1;
				StageID = NonCreateSingleton<GameManager>.Instance.stage.stageNum;
			}
			RenewWorldmap(MapID, StageID);
			Init_Title();
		}
		// The flag is cleared before the popup shows, so the message appears once per flag set.
		if (Globals.isNotEnoughKey)
		{
			Globals.isNotEnoughKey = false;
			BasisPopupUIManager.Instance.ShowMessagePopup(83006);
		}
	}

	/// <summary>
	/// Unlike the first overload, _mapIndex is zero-based, while balance is still offset by one.
	/// </summary>
	public void goWorldMap(int _mapIndex, int _stageIndex, int balance = 0)
	{
		SetActive(true);
		NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
		BaseUIManager<ChatUIManager>.Instance.chatWindow.ShowMiniChat();
		balanceType = Constant.ToEnum<BalanceType>(balance + 1);
		MapID = _mapIndex;
		StageID = _stageIndex;
		NonCreateSingleton<GameManager>.Instance.stage = StageDataHelper.Instance.GetStageByMixID(GetStageID());
		RenewWorldmap(MapID, StageID);
		ShowStageInfo();
	}

	/// <summary>
	/// Opens a chapter at stage 1 without the stage info popup.
	/// </summary>
	public void GoWorldMap(int _mapIndex, int balance)
	{
		SetActive(true);
		NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
		BaseUIManager<ChatUIManager>.Instance.chatWindow.ShowMiniChat();
		balanceType = Constant.ToEnum<BalanceType>(balance + 1);
		MapID = _mapIndex;
		StageID = 1;
		NonCreateSingleton<GameManager>.Instance.stage = StageDataHelper.Instance.GetStageByMixID(GetStageID());
		RenewWorldmap(MapID, StageID);
	}

	private void Close()
	{
		NonCreateSingleton<SoundManager>.Instance.PlayBGM("BGM_Lobby", false);
		BaseUIManager<WorldMapUIManager>.Instance.DestroyUI(true);
	}

	/// <summary>
	/// The stage is saved before the scene load is attempted.
	/// </summary>
	public void StartGame()
	{
		NonCreateSingleton<GameManager>.Instance.SaveStage();
		OnGameStart = true;
		Globals.isTestMap = false;
		// Scene names are one-based chapter numbers, e.g. MapID 2 loads "Chapter3".
		string text = $"Chapter{MapID + 1}";
		// The cut scene is flagged only the first time stage 1 of a chapter is started; the
		// preference key uses the zero-based index.
		if (StageID == 1 && PlayerPrefs.GetInt($"SkyCutScene{MapID}") != 1)
		{
			MonsterGroupType.index = 0;
			Globals.skyCutSceneIsDiary = false;
			PlayerPrefs.SetInt($"SkyCutScene{MapID}", 1);
			Globals.isSkyCutScene = true;
		}
		// If the chapter scene cannot be loaded, the method stops here, after the save and any
		// cut-scene preference write.
		if (!Application.CanStreamedLevelBeLoaded(text))
		{
			return;
		}
		// Picks the monster group from the difficulty value minus one, floored at 0.
		MonsterGroupType.index = Mathf.Max(0, Constant.ToInt(balanceType) - 1);
		TownUIManager.Instance.DestotryUI();
		// The world map UI is destroyed from the loading callback rather than before the load
		// starts.
		LoadingManager.Load(text, LoaingType.Basic, delegate
		{
			BaseUIManager<WorldMapUIManager>.Instance.DestroyUI(false);
		});
	}

	private void Awake_WorldMap()
	{
		Transform transform = base.transform.Find("Back");
		mapTex = transform.Find("MapTex").GetComponent<UITexture>();
		hardTex = transform.Find("MapTex/Texture").GetComponent<UITexture>();
		balanceLab = transform.Find("Balance/Label").GetComponent<UILabel>();
		normalButtonObj = transform.Find("NormalButton").gameObject;
		hardButtonObj = transform.Find("HardButton").gameObject;
		lockObj = transform.Find("Lock").gameObject;
		hellModeEffect = transform.Find("HellModeEffect").gameObject;
		Globals.selectedFriend = null;
	}

	/// <summary>
	/// Loads the chapter's map art from the worldmap bundle into both the base texture and the
	/// overlay that Invalidate_Balance tints.
	/// </summary>
	private void RenewWorldmap(int _index, int _beforeIndex)
	{
		mapTex.mainTexture = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<Texture>("worldmap.unity3d", $"ui_map_adventure_00{_index + 1}");
		hardTex.mainTexture = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<Texture>("worldmap.unity3d", $"ui_map_adventure_00{_index + 1}");
		NonCreateSingleton<SoundManager>.Instance.PlayForWorldMap();
	}

	/// <summary>
	/// Moves one chapter forward. From the last chapter (index 6) it wraps to chapter 0 and steps
	/// difficulty Normal to Hard, Hard to Hell when IsHell allows it or otherwise back to Normal,
	/// and Hell to Normal.
	/// </summary>
	public void DragLeft()
	{
		if (MapID == 6)
		{
			if (balanceType == BalanceType.Normal)
			{
				balanceType = BalanceType.Hard;
			}
			else if (balanceType == BalanceType.Hard)
			{
				if (StageDataHelper.Instance.IsHell())
				{
					balanceType = BalanceType.Hell;
				}
				else
				{
					balanceType = BalanceType.Normal;
				}
			}
			else if (balanceType == BalanceType.Hell)
			{
				balanceType = BalanceType.Normal;
			}
			MapID = 0;
		}
		else
		{
			MapID++;
		}
		// GameManager's stage changes only if the current stage number exists in the new chapter;
		// otherwise the previous stage object stays.
		if (StageDataHelper.Instance.ContainsKey(GetMapStageID(MapID)))
		{
			NonCreateSingleton<GameManager>.Instance.stage = StageDataHelper.Instance.GetStageByMixID(GetStageID());
		}
		RenewWorldmap(MapID, MapID - 1);
		Invalidate_Title();
	}

	/// <summary>
	/// Mirror of DragLeft. From chapter 0 it wraps to index 6 and steps difficulty back: Normal to
	/// Hell when allowed, otherwise to Hard; Hard to Normal; Hell to Hard.
	/// </summary>
	public void DragRight()
	{
		if (MapID == 0)
		{
			if (balanceType == BalanceType.Normal)
			{
				if (StageDataHelper.Instance.IsHell())
				{
					balanceType = BalanceType.Hell;
				}
				else
				{
					balanceType = BalanceType.Hard;
				}
			}
			else if (balanceType == BalanceType.Hard)
			{
				balanceType = BalanceType.Normal;
			}
			else if (balanceType == BalanceType.Hell)
			{
				balanceType = BalanceType.Hard;
			}
			MapID = 6;
		}
		else
		{
			MapID--;
		}
		if (StageDataHelper.Instance.ContainsKey(GetMapStageID(MapID)))
		{
			NonCreateSingleton<GameManager>.Instance.stage = StageDataHelper.Instance.GetStageByMixID(GetStageID());
		}
		RenewWorldmap(MapID, MapID + 1);
		Invalidate_Title();
	}

	/// <summary>
	/// Sets the difficulty label colour and the overlay: hidden for Normal, grey tint for Hard, red
	/// tint plus effect for Hell.
	/// </summary>
	private void Invalidate_Balance()
	{
		if (balanceType == BalanceType.Normal)
		{
			balanceLab.text = $"[FF7F00]{localHelper.GetWord(5)}:[-] [FFD400]NORMAL[-]";
			hardTex.enabled = false;
			hellModeEffect.SetActive(false);
		}
		else if (balanceType == BalanceType.Hard)
		{
			balanceLab.text = $"[FF7F00]{localHelper.GetWord(5)}:[-] [FF2A00]HARD[-]";
			hardTex.enabled = true;
			hardTex.color = new Color32(80, 80, 80, byte.MaxValue);
			hellModeEffect.SetActive(false);
		}
		else if (balanceType == BalanceType.Hell)
		{
			balanceLab.text = $"[FF7F00]{localHelper.GetWord(5)}:[-] [B95AFF]HELL[-]";
			hardTex.enabled = true;
			hardTex.color = new Color32(140, 80, 80, byte.MaxValue);
			hellModeEffect.SetActive(true);
		}
	}

	private void Awake_Title()
	{
		Transform transform = base.transform;
		titleLab = transform.Find("Back/Title").GetComponent<UILabel>();
	}

	private void Init_Title()
	{
		Invalidate_Title();
	}

	private void Invalidate_Title()
	{
		// A stage ID of 0 means no stage has been selected yet, so it is resolved from the current
		// selection first.
		if (NonCreateSingleton<GameManager>.Instance.stage.ID == 0)
		{
			NonCreateSingleton<GameManager>.Instance.stage = StageDataHelper.Instance.GetStageByMixID(GetStageID());
		}
		// If the chapter's stage list has not been received, the panels refresh only after the
		// server reply is stored; otherwise they refresh at once and the reply only updates the
		// occupation slot.
		if (!StageDataHelper.Instance.IsReceiveStage(balanceType, MapID + 1))
		{
			// Request fields are the one-based chapter, the difficulty value and a byte that is 1
			// here and 0 in the other branch.
			SFSObject sFSObject = SFSObject.NewInstance();
			sFSObject.PutByte("1", (byte)(MapID + 1));
			sFSObject.PutByte("2", (byte)balanceType);
			sFSObject.PutByte("3", 1);
			Protocol.ChapterStageList.Send(sFSObject, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
			{
				if (!isSuccess)
				{
					LocalizationData.Instance.GetSeverErrorToString(code, result);
				}
				else
				{
					StageDataHelper.Instance.SetChapterInfo(sfsObject);
					Invalidate_StageInfo();
					ActiveChapterPoint();
					Invalidate_StarReward();
					Invalidate_Quest();
					SetActive(true);
					// Key "4" holds the chapter's occupying player. Without it an info record with
					// id 0 is stored, so the slot still updates.
					if (sfsObject.ContainsKey("4"))
					{
						ISFSObject sFSObject2 = sfsObject.GetSFSObject("4");
						OccupationUserInfo occupationUserInfo = new OccupationUserInfo();
						occupationUserInfo.id = sFSObject2.GetInt("1");
						occupationUserInfo.level = sFSObject2.GetInt("2");
						occupationUserInfo.name = sFSObject2.GetUtfString("3");
						occupationUserInfo.guildName = sFSObject2.GetUtfString("4");
						occupationUserInfo.time = sFSObject2.GetLong("5").ToDateTime();
						occupationUserInfo.iconId = sFSObject2.GetInt("6");
						occupationUserInfo.chapterNum = (byte)(MapID + 1);
						occupationUserInfo.balanceType = balanceType;
						HeroOccupationDataHelper.Instance.occupationUserData = occupationUserInfo;
						occupationSlot.Invalidate(occupationUserInfo);
					}
					else
					{
						OccupationUserInfo occupationUserInfo2 = new OccupationUserInfo();
						occupationUserInfo2.id = 0;
						occupationUserInfo2.chapterNum = (byte)(MapID + 1);
						occupationUserInfo2.balanceType = balanceType;
						HeroOccupationDataHelper.Instance.occupationUserData = occupationUserInfo2;
						occupationSlot.Invalidate(occupationUserInfo2);
					}
				}
			});
		}
		else
		{
			SFSObject sFSObject3 = SFSObject.NewInstance();
			sFSObject3.PutByte("1", (byte)(MapID + 1));
			sFSObject3.PutByte("2", (byte)balanceType);
			sFSObject3.PutByte("3", 0);
			Protocol.ChapterStageList.Send(sFSObject3, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
			{
				if (!isSuccess)
				{
					LocalizationData.Instance.GetSeverErrorToString(code, result);
				}
				else if (sfsObject.ContainsKey("4"))
				{
					ISFSObject sFSObject4 = sfsObject.GetSFSObject("4");
					OccupationUserInfo occupationUserInfo3 = new OccupationUserInfo();
					occupationUserInfo3.id = sFSObject4.GetInt("1");
					occupationUserInfo3.level = sFSObject4.GetInt("2");
					occupationUserInfo3.name = sFSObject4.GetUtfString("3");
					occupationUserInfo3.guildName = sFSObject4.GetUtfString("4");
					occupationUserInfo3.time = sFSObject4.GetLong("5").ToDateTime();
					occupationUserInfo3.iconId = sFSObject4.GetInt("6");
					occupationUserInfo3.chapterNum = (byte)(MapID + 1);
					occupationUserInfo3.balanceType = balanceType;
					HeroOccupationDataHelper.Instance.occupationUserData = occupationUserInfo3;
					occupationSlot.Invalidate(occupationUserInfo3);
				}
				else
				{
					OccupationUserInfo occupationUserInfo4 = new OccupationUserInfo();
					occupationUserInfo4.id = 0;
					occupationUserInfo4.chapterNum = (byte)(MapID + 1);
					occupationUserInfo4.balanceType = balanceType;
					HeroOccupationDataHelper.Instance.occupationUserData = occupationUserInfo4;
					occupationSlot.Invalidate(occupationUserInfo4);
				}
			});
			Invalidate_StageInfo();
			ActiveChapterPoint();
			Invalidate_StarReward();
			Invalidate_Quest();
			SetActive(true);
		}
		if (balanceType == BalanceType.Normal)
		{
			titleLab.text = Extensions.GetStageName(MapID);
		}
		else if (balanceType == BalanceType.Hard)
		{
			titleLab.text = $"[FF0000]{Extensions.GetStageName(MapID)}[-]";
		}
		else if (balanceType == BalanceType.Hell)
		{
			titleLab.text = $"[C72FB3]{Extensions.GetStageName(MapID)}[-]";
		}
		// The chapter is unlocked when the player's highest cleared stage reaches the current
		// stage's max stage ID; the hero marker is shown only for unlocked chapters.
		int maxStageID = NonCreateSingleton<GameManager>.Instance.stage.GetMaxStageID();
		if (GameDataManager.Instance.userInfo.CurrentMaxStage >= maxStageID)
		{
			BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.rabbitTran.gameObject.SetActive(true);
			lockObj.SetActive(false);
		}
		else
		{
			BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.rabbitTran.gameObject.SetActive(false);
			lockObj.SetActive(true);
		}
		Invalidate_Balance();
	}

	private void Awake_StageInfo()
	{
		stageInfoPopup = base.transform.Find("StageInfo").GetComponent<StageInfoPopup>();
	}

	/// <summary>
	/// Only refreshes while the popup is marked open.
	/// </summary>
	public void Invalidate_StageInfo()
	{
		if (onStageWindow)
		{
			stageInfoPopup.Invaildate(StageDataHelper.Instance.GetStageByType(balanceType, MapID + 1, StageID));
		}
	}

	/// <summary>
	/// While the marker is moving, the call only plays the sound and leaves the popup state
	/// unchanged.
	/// </summary>
	public void ShowStageInfo(bool onStage = true)
	{
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
		if (!onPointMove)
		{
			onStageWindow = onStage;
			Invalidate_Title();
		}
	}

	public void StageInfoHelpButtonClick()
	{
		if (Globals.tutorialClickEvent)
		{
			Globals.tutorialClickEvent = false;
		}
		BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73001);
	}

	/// <summary>
	/// _index is a zero-based string from the button; int.Parse throws if it is not a number.
	/// </summary>
	public void StageButtonClick(string _index)
	{
		int num = int.Parse(_index);
		StageID = num + 1;
		NonCreateSingleton<GameManager>.Instance.stage = StageDataHelper.Instance.GetStageByMixID(GetStageID());
		Invalidate_Title();
	}

	private void Awake_Quest()
	{
		simpleQuestSlot = base.transform.Find("Back/Quest").GetComponent<SimpleQuestSlot>();
		simpleQuestSlot.Init();
	}

	public void Invalidate_Quest()
	{
		simpleQuestSlot.Invalidate();
	}

	private void Awake_StarReward()
	{
		starRewardSlot = base.transform.Find("Back/StarReward").GetComponent<StarRewardSlot>();
	}

	public void Invalidate_StarReward()
	{
		starRewardSlot.Invalidate(MapID, balanceType);
	}

	// The star gauge's button lists the chapter's three star rewards and which are taken.
	public void StarRewardButtonClick()
	{
		// Each chapter and difficulty has three star reward entries, indexed 0 to 2.
		WorldMap[] worldMaps = new WorldMap[3];
		for (int i = 0; i < 3; i++)
			worldMaps[i] = WorldMapDataHelper.Instance.GetWorldMapInfo(balanceType, MapID + 1, i);
		stageRewardPopup.Invaildate(worldMaps);
	}

	/// <summary>
	/// Returns the widget a UI tutorial points at, plus its world position and local scale.
	/// </summary>
	public GameObject GetSelectIcon(SelectIconType sit, out Vector3 pos, out Vector3 localScale)
	{
		GameObject gameObject = null;
		switch (sit)
		{
		case SelectIconType.UI_WorldMapClick:
			gameObject = base.transform.Find("Point/Chapter1/0").gameObject;
			break;
		case SelectIconType.UI_WorldMapHelp:
			gameObject = base.transform.Find("StageInfo/Button_Help").gameObject;
			break;
		case SelectIconType.UI_WorldMapStart:
			gameObject = base.transform.Find("StageInfo/Button_Start").gameObject;
			break;
		}
		pos = gameObject.transform.position;
		localScale = gameObject.transform.localScale;
		return gameObject;
	}

	private void Awake_Point()
	{
		Transform transform = base.transform.Find("Point");
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 10; j++)
			{
				// Point children are found as "ChapterN/j", with N one-based and j zero-based.
				chapterPointVec[i, j] = transform.Find($"Chapter{i + 1}/{j}").localPosition;
			}
		}
		for (int k = 0; k < 10; k++)
		{
			stageNodeHelper[k] = transform.Find($"Contents/{k}").GetComponent<StageNodeHelper>();
			stageNodeHelper[k].Init(k);
		}
		rabbitTran = transform.Find("Hero");
	}

	private void ActiveChapterPoint()
	{
		for (int i = 0; i < 10; i++)
		{
			// Stage numbers are one-based in the ID, while node and point indices are zero-based.
			Stage stageByMixID = StageDataHelper.Instance.GetStageByMixID(GetStepStageID(i + 1));
			stageNodeHelper[i].cachedTran.localPosition = chapterPointVec[MapID, i];
			stageNodeHelper[i].Invalidate(i, stageByMixID);
		}
	}

	/// <summary>
	/// If the selected stage is beyond the player's progress, the marker falls back to the point
	/// after the highest cleared stage. For example, CurrentMaxStage 23 gives 23 % 10 + 1 = 4.
	/// </summary>
	private void MoveRabbitAtStagePoint()
	{
		int num = StageID;
		Stage stageByMixID = StageDataHelper.Instance.GetStageByMixID(GetStepStageID(StageID));
		if (stageByMixID.ID > GameDataManager.Instance.userInfo.CurrentMaxStage)
		{
			num = GameDataManager.Instance.userInfo.CurrentMaxStage % 10 + 1;
		}
		// Writes the field directly because assigning StageID would call this method again.
		_stageID = num;
		rabbitTran.localPosition = chapterPointVec[MapID, num - 1];
	}

	public void WorldMapPointClick(string _index)
	{
		if (Globals.tutorialClickEvent)
		{
			Globals.tutorialClickEvent = false;
		}
		// Clicks are ignored while the chapter is locked, the popup is open or the marker is
		// moving.
		if (!lockObj.activeSelf && !onStageWindow && !onPointMove)
		{
			int num = int.Parse(_index);
			if (num == StageID - 1)
			{
				ShowStageInfo();
				return;
			}
			Stage stageByMixID = StageDataHelper.Instance.GetStageByMixID(GetStepStageID(num + 1));
			// Only cleared stages and the one right after the highest cleared stage can be
			// selected.
			if (stageByMixID.ID <= GameDataManager.Instance.userInfo.CurrentMaxStage + 1)
			{
				StageID = num + 1;
				NonCreateSingleton<GameManager>.Instance.stage = StageDataHelper.Instance.GetStageByMixID(GetStageID());
				ShowStageInfo();
			}
		}
	}

	/// <summary>
	/// Walks the marker from the current point to zero-based index stageId, one point per 0.2
	/// seconds. From StageID 3 to index 5 it makes three hops (2 to 3, 3 to 4, 4 to 5) and ends
	/// with StageID 6.
	/// </summary>
	private IEnumerator C_WorldMapPointClick(int stageId)
	{
		onPointMove = true;
		int beforeId = StageID - 1;
		int afterId = stageId;
		int arrow = (afterId - beforeId > 0) ? 1 : (-1);
		int stair = Mathf.Abs(afterId - beforeId);
		for (int i = 0; i < stair; i++)
		{
			float timer = 0f;
			float duration = 0.2f;
			float invDuration = 1f / duration;
			int fromStage = beforeId + i * arrow;
			int toStage = fromStage + arrow;
			while (timer < 1f)
			{
				yield return null;
				timer += Time.deltaTime * invDuration;
				// Vector3.Lerp clamps timer to 1, so overshooting on the last frame still lands
				// exactly on the point.
				rabbitTran.localPosition = Vector3.Lerp(chapterPointVec[MapID, fromStage], chapterPointVec[MapID, toStage], timer);
			}
		}
		StageID = stageId + 1;
		onPointMove = false;
		NonCreateSingleton<GameManager>.Instance.stage = StageDataHelper.Instance.GetStageByMixID(GetStageID());
		ShowStageInfo();
	}

	public void TownButtonClick()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI(true);
	}

	private void CloseEvent()
	{
		Close();
	}

	/// <summary>
	/// Cycles difficulty as DragLeft does at the chapter wrap, but keeps the chapter.
	/// </summary>
	public void BalanceButtonClick()
	{
		if (balanceType == BalanceType.Normal)
		{
			balanceType = BalanceType.Hard;
		}
		else if (balanceType == BalanceType.Hard)
		{
			if (StageDataHelper.Instance.IsHell())
			{
				balanceType = BalanceType.Hell;
			}
			else
			{
				balanceType = BalanceType.Normal;
			}
		}
		else if (balanceType == BalanceType.Hell)
		{
			balanceType = BalanceType.Normal;
		}
		if (StageDataHelper.Instance.ContainsKey(GetMapStageID(MapID)))
		{
			NonCreateSingleton<GameManager>.Instance.stage = StageDataHelper.Instance.GetStageByMixID(GetStageID());
		}
		RenewWorldmap(MapID, MapID + 1);
		Invalidate_Title();
		// Called explicitly because MapID is not reassigned here, so its setter does not redraw
		// the nodes for the new difficulty.
		ActiveChapterPoint();
	}

	private void Awake_Occupation()
	{
		occupationSlot = base.transform.Find("Back/Occupation").GetComponent<OccupationSlot>();
	}

	private void Invaildate_Occupation(OccupationUserInfo data)
	{
		occupationSlot.Invalidate(data);
	}

	public StageRewardPopup stageRewardPopup { get; set; }

	private void Awake_StageReward()
	{
		stageRewardPopup = base.transform.Find("StageRewardPopup").GetComponent<StageRewardPopup>();
	}
}
