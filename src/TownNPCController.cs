/*
 * Drives a town NPC. Each frame it toggles the HUD talk prompt by the local hero's distance. When
 * the NPC is selected, a coroutine walks the hero to it, stops the hero, and opens the talk window
 * with this controller's message and button data. The button handlers then either hide that window
 * and open a feature window, or rewrite msgIdx and buttons before reshowing it. The hero comes
 * from MultiManager in the open world and from GuildTownInit otherwise, and outside the open world
 * each move target is also sent through SendMoveData. NPCs flagged onlyShortcut skip the HUD, the
 * per-frame checks and the ring toggling in GoNPC and StopNPC.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Script.Data.Enum;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using static Protocol;

public class TownNPCController : MonoBehaviour, IDrawMinimap {

	/// <summary>
	/// Seconds a head turn takes; its inverse scales deltaTime so the lerp factor reaches 1 after
	/// this long.
	/// </summary>
	private static readonly float LOOK_DURATION = 0.5f;


	/// <summary>
	/// Static, so it is shared by every NPC instance. TalkGuide walks to this type when it is set,
	/// and PlayTalk on a Guide NPC resets it to None.
	/// </summary>
	public static NPCType guideNPCType;

	public TownHUDController hudCont { get; private set; }

	public NPCType type;
	public int titleIdx;
	public int nameIdx;
	public int profileIdx;
	public NPCMsgType msgType;
	public int msgIdx;
	public int startMsgIdx;
	public int endMsgIdx;
	public string instantFuncName;

	/// <summary>
	/// When true, Start and Update skip their work, so the NPC gets no HUD and acts as a walk
	/// target for GoNPC.
	/// </summary>
	public bool onlyShortcut;

	// 1: Blue, 2: Red, 3: Green
	public NPCButtonInfo[] buttons = new NPCButtonInfo[4];

	/// <summary>
	/// Compared directly against squared distances in Update and C_TalkNPC, so the default 3
	/// triggers within about 1.73 units (the square root of 3).
	/// </summary>
	public float radius = 3f;

	private Transform cachedTran;
	private GameObject selectObj;
	/// <summary>
	/// True while a walk coroutine is pending; it blocks TalkNPC and GoNPC from starting a second
	/// walk until StopNPC clears it.
	/// </summary>
	private bool onTalk;
	/// <summary>
	/// Set by GoNPC so the walk ends without opening the talk window.
	/// </summary>
	private bool onlyGo;
	/// <summary>
	/// Facing captured in Start and restored by C_LookInit.
	/// </summary>
	private Vector3 lookInitRot;
	private float timer;
	/// <summary>
	/// Guards LookTarget and LookInit so only one turn coroutine runs at a time.
	/// </summary>
	private bool isLooking;
	/// <summary>
	/// Kept so StopNPC can cancel the exact walk coroutine that was started.
	/// </summary>
	private IEnumerator talkIenum;


	#region IDrawMinimap
	public DrawMinimapType DrawMinimapType
	{
		get
		{
			return DrawMinimapType.NPC;
		}
	}
	public Vector3 DrawMinimapPos
	{
		get
		{
			// Reads the transform cached in Start; before Start runs, cachedTran is still null.
			return cachedTran.position;
		}
	}
	public bool DrawMinimapSameScene
	{
		get
		{
			return true;
		}
	}
	#endregion IDrawMinimap


	void Start()
	{
		// Cached even for shortcut NPCs, so the minimap position works for them too.
		cachedTran = transform;

		if (!onlyShortcut)
		{
			// Transform.Find returns null for a missing child, so a non-shortcut NPC needs a child
			// named GreenRing or this line throws.
			selectObj = transform.Find("GreenRing").gameObject;
			hudCont = GetComponent<TownHUDController>();

			// Captured before any turn so C_LookInit has the original facing to return to.
			lookInitRot = cachedTran.rotation.eulerAngles;

			StartCoroutine(C_Start());
		}
	}

	IEnumerator C_Start()
	{
		yield return null;  // For shader name setting.
		yield return null;

		// The title word goes into the HUD's name slot and the title slot is cleared; RenewHUD
		// repeats these two calls to refresh the text later.
		hudCont.Init(TownHUDType.NPC);
		hudCont.SetTitle(string.Empty);
		hudCont.SetName(LocalizationData.Instance.GetWord(titleIdx));
	}

	public void RenewHUD()
	{
		// hudCont stays null for onlyShortcut NPCs, hence the check.
		if (hudCont != null)
		{
			hudCont.SetTitle(string.Empty);
			hudCont.SetName(LocalizationData.Instance.GetWord(titleIdx));
		}
	}


	void Update()
	{
		if (onlyShortcut) { return; }

		// Looked up every frame because the hero source differs between the open world and the
		// guild town, and the hero may not exist yet.
		var myHero = NonCreateSingleton<MultiManager>.Instance.isInOpenWorld ? NonCreateSingleton<MultiManager>.Instance.MyHeroCont : GuildTownInit.Instance.myHeroCont;
		if (myHero != null)
		{
			if (type == NPCType.Explore)
			{
				// For the Explore NPC a completed dispatch takes priority: the dispatch bubble
				// shows and the talk prompt is hidden whatever the distance.
				if (GameDataManager.Instance.OnCompletedDispatch()) // 돌아온 영웅이 있다
				{
					hudCont.ShowDispatch(85393);
					hudCont.SetActiveTalk(false, type == NPCType.Openworld);
				}
				else
				{
					hudCont.HideDispatch();

					// Squared distance avoids a square root; a hero 1.5 units away gives 2.25,
					// below 3, so talk shows, while 2 units gives 4 and hides it.
					float sqrDist = (myHero.cachedTran.position - cachedTran.position).sqrMagnitude;
					if (sqrDist < radius)
					{
						hudCont.SetActiveTalk(true, type == NPCType.Openworld);
					}
					else
					{
						hudCont.SetActiveTalk(false, type == NPCType.Openworld);
					}
				}
			}
			else
			{
				float sqrDist = (myHero.cachedTran.position - cachedTran.position).sqrMagnitude;
				if (sqrDist < radius)
				{
					hudCont.SetActiveTalk(true, type == NPCType.Openworld);
				}
				else
				{
					hudCont.SetActiveTalk(false, type == NPCType.Openworld);
				}
			}
		}
	}

	void ShowDispatch()
	{
		// Limits the check to at most once every 2 seconds of game time by pushing timer ahead.
		if (Time.time > timer)
		{
			timer = Time.time + 2f;

			// 돌아온 영웅들이 있다고 말풍선 출력
			if (GameDataManager.Instance.OnCompletedDispatch())
			{
				hudCont.ShowDispatch(85393);
			}
		}
	}

	void LookTarget()
	{
		if (!isLooking)
		{
			StartCoroutine(C_LookTarget());
		}
	}

	IEnumerator C_LookTarget()
	{
		// Set first so repeated LookTarget calls during the turn are ignored; it is cleared again
		// even when no hero is found.
		isLooking = true;

		var pc = NonCreateSingleton<MultiManager>.Instance.isInOpenWorld ? NonCreateSingleton<MultiManager>.Instance.MyHeroCont : GuildTownInit.Instance.myHeroCont;
		if (pc != null)
		{
			Vector3 from = cachedTran.rotation.eulerAngles;
			Vector3 to = Quaternion.LookRotation(pc.cachedTran.position - cachedTran.position).eulerAngles;
			// Pitch is zeroed so the NPC turns only around the vertical axis, even when the hero
			// stands higher or lower.
			to.x = 0f;

			float timer = 0f;
			float invDuration = 1f / LOOK_DURATION;

			while (timer < 1f)
			{
				// The lerp factor grows by deltaTime / 0.5 per frame; at 60 fps that is about
				// 0.033 per frame, reaching 1 after roughly 30 frames.
				cachedTran.rotation = Quaternion.Euler(Vector3.Lerp(from, to, timer));

				yield return null;

				timer += Time.deltaTime * invDuration;
			}
		}

		isLooking = false;
    }

    void LookInit()
	{
		if (!isLooking)
		{
			StartCoroutine(C_LookInit());
		}
	}

	IEnumerator C_LookInit()
	{
		isLooking = true;

		Vector3 from = cachedTran.rotation.eulerAngles;
		Vector3 to = lookInitRot;
		// Same horizontal-only turn as C_LookTarget, back to the rotation saved in Start.
		to.x = 0f;

		float timer = 0f;
		float invDuration = 1f / LOOK_DURATION;

		while (timer < 1f)
		{
			cachedTran.rotation = Quaternion.Euler(Vector3.Lerp(from, to, timer));

			yield return null;

			timer += Time.deltaTime * invDuration;
		}

		isLooking = false;
	}


	public void TalkNPC()
	{
		// Ignored while a walk is already in progress; StopNPC must run before another TalkNPC or
		// GoNPC takes effect.
		if (onTalk) { return; }


		onTalk = true;
		onlyGo = false;
		talkIenum = C_TalkNPC();
		StartCoroutine(talkIenum);

		selectObj.SetActive(true);
	}

	public void GoNPC()
	{
		if (onTalk) { return; }

		onTalk = true;
		onlyGo = true;
		talkIenum = C_TalkNPC();
		StartCoroutine(talkIenum);

		if (!onlyShortcut)
		{
			selectObj.SetActive(true);
		}
    }

	public void StopNPC()
	{
		// Calling this when no walk is pending does nothing.
		if (!onTalk) { return; }

		onTalk = false;
		if (talkIenum != null)
		{
			StopCoroutine(talkIenum);
			talkIenum = null;
		}

		if (!onlyShortcut)
		{
			selectObj.SetActive(false);
		}
    }

	IEnumerator C_TalkNPC()
	{
		var pc = NonCreateSingleton<MultiManager>.Instance.isInOpenWorld ? NonCreateSingleton<MultiManager>.Instance.MyHeroCont : GuildTownInit.Instance.myHeroCont;
        // Hero is retargeted to the NPC's position; outside the open world the same target is also
        // sent through SendMoveData.
        pc.MoveDestination(cachedTran.position);
		if (!NonCreateSingleton<MultiManager>.Instance.isInOpenWorld)
		{
			NonCreateSingleton<MultiManager>.Instance.SendMoveData(cachedTran.position);
		}
		// 목적지에 도달했는지 체크
		float dist = Mathf.Infinity;
		// dist starts at infinity so the loop waits at least one frame, then compares the squared
		// distance with radius, as Update does.
		while (dist > radius)
		{
			yield return null;

			dist = (pc.cachedTran.position - cachedTran.position).sqrMagnitude;
        }

        // 플레이어 중지
        pc.MoveDestination(pc.cachedTran.position);
		// The hero was halted by retargeting it to its own spot; outside the open world that
		// stopping point is sent as well.
		if (!NonCreateSingleton<MultiManager>.Instance.isInOpenWorld)
		{
			NonCreateSingleton<MultiManager>.Instance.SendMoveData(pc.cachedTran.position);
		}

		// NPC 버튼 선택 해제
		StopNPC();


		// hold 시에만 풀어주기만 하자..
		if(Globals.isTutorialShortcutHold)
		{
			// 전역에 hold가 걸려있으면 NPC 조우에서 풀어줌
			if(Globals.isTutorialShortcutHold)
			{
				// Arriving at an NPC clears a pending tutorial shortcut hold.
				Globals.isTutorialShortcutHold = false;
			}
			
		}

		// GoNPC walks the hero here without opening dialogue.
		if (!onlyGo)
		{
			PlayTalk();
		}
	}

	public void PlayTalk()
	{
		// Talking to the Guide resets the shared guide target and rewrites this instance's message
		// and its third button's label.
		if (type == NPCType.Guide)
		{
			guideNPCType = NPCType.None;
			msgIdx = 80611;
			buttons[2].nameIdx = 14033;
		}
		if (type == NPCType.Rank || type == NPCType.Explore)
		{
			// Rank and Explore dialogues are not opened while IsCBT(true) holds.
			if (NonCreateSingleton<GameManager>.Instance.IsCBT(true))
			{
				return;
			}
		}

		// The window receives this controller and reads its current msgIdx and buttons; the flag
		// passed is true only for NPCMsgType.Instantly.
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.ShowWindow(this, msgType == NPCMsgType.Instantly);
	}


	#region Button Event Method
	public void Close()
	{
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();
	}

	public void TalkDiary()
	{
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();
		BaseUIManager<DiaryUIManager>.Instance.diaryWindow.ShowWindow();
	}

	public void TalkSeal()
	{
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();

		// When this check fails the method returns before sending, with the talk window already
		// hidden.
		if (!GameDataManager.Instance.HaveGoodsPointAndShowPopup(GoodsPointType.FishingPoint, BasisType.SEAL_FISHING_POINT_COST.GetInt()))
		{
			return;
		}

		GashaFishingPoint.Send(null, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			// Only a response holding key "1" produces a follow-up; otherwise the talk window
			// stays closed. The update is applied with Renew, then the window reopens with one of
			// two messages depending on whether any rewards came back.
			if (sfsObject.ContainsKey("1"))
			{
				GameUpdateData lastUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), ignoreShow: false);
				lastUpdateData.Renew();

				if (lastUpdateData.rewards != null && lastUpdateData.rewards.Length > 0)
				{
					BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.ShowWindow(titleIdx, nameIdx, 80603);

					lastUpdateData.ShowRewardPopup();
				}
				else
				{
					BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.ShowWindow(titleIdx, nameIdx, 80604);
				}
			}
		});
	}

	public void TalkRank()
	{
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();

		BaseUIManager<RankingBoardUIManager>.Instance.rankingBoardWindow.ShowWindow();
	}

	public void TalkShop()
	{
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();

		BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Equip);
	}

	public void TalkWorldboss()
	{
		if (NonCreateSingleton<GameManager>.Instance.OnWorldBoss)
		{
			msgIdx = 80607;
			// The type of buttons[2] switches with the world boss state and stays changed on this
			// instance for later dialogues.
			buttons[2].type = NPCButtonType.Blue;
			
			BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.ShowWindow(this, false);
		}
		else
		{
			msgIdx = 80627;
			buttons[2].type = NPCButtonType.None;
			
			BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.ShowWindow(this, false);
		}

	}

	public void TalkOpenWorld()
	{
		// openlevel 충족했는지 체크
		if (GameDataManager.Instance.userInfo.CurrentMaxStage >= BasisType.CONTENTS_OPEN_LEVEL.GetInt(58001))
		{
			// openlevel 충족시 윈도우 띄움
			BaseUIManager<OpenworldUIManager>.Instance.openworldWindow.ShowWindow();
		}
		else
		{
			// 개방 되지 않았다고 안내 메세지
			msgIdx = 80636;
			// The locked case hides buttons 1 and 2 and relabels button 3; nothing in this class
			// restores them, so later PlayTalk calls show the same reduced set.
			buttons[1].type = NPCButtonType.None;
			buttons[2].type = NPCButtonType.None;
			buttons[3].nameIdx = 84915;
			BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.ShowWindow(this, false);
		}
	}

	public void GoWorldboss()
	{
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();

		TownUIManager.Instance.townWindow.InstanceDungeonButtonClick();
	}

	public void TalkAdventure()
	{
		// Stage 10 is the gate: a CurrentMaxStage of 9 shows a message instead of the dispatch
		// window. TalkExplore applies the same check.
		if(GameDataManager.Instance.userInfo.CurrentMaxStage < 10)
		{
			BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85391);
		}
		else
		{
			BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();
			BaseUIManager<DispatchUIManager>.Instance.dispatchWindow.ShowWindow();
		}
	}

	public void TalkExplore()
	{
		if (GameDataManager.Instance.userInfo.CurrentMaxStage < 10)
		{
			BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85391);
		}
		else
		{
			BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();
			BaseUIManager<DispatchUIManager>.Instance.dispatchWindow.ShowWindow();
		}
	}

	public void TalkTraining()
	{
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();
		BaseUIManager<TrainingUIManager>.Instance.trainingWindow.ShowWindow();
    }

	public void TalkOpenworldSingle()
	{
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();

		var joinData = SFSObject.NewInstance();
		joinData.PutInt("1", Globals.openWorldDungeonIndex);
		joinData.PutInt("2", (int)GameDataManager.Instance.userInfo.LeaderID);

		// Spawn zone defaults to 1 unless a value was stored under a per-dungeon key; for example,
		// dungeon index 3 reads OPENWORLD_START_SPAWN_3.
		int zoneSpawn = 1;
		if (PlayerPrefs.HasKey(string.Format("OPENWORLD_START_SPAWN_{0}", Globals.openWorldDungeonIndex)))
		{
			zoneSpawn = PlayerPrefs.GetInt(string.Format("OPENWORLD_START_SPAWN_{0}", Globals.openWorldDungeonIndex));
		}
		joinData.PutShort("3", (short)zoneSpawn);

		// The selected hero and the destination scene are set before the join request is sent.
		NonCreateSingleton<MultiManager>.Instance.selectedHeroNetId = (int)GameDataManager.Instance.userInfo.LeaderID;
		OpenWorldGateHelper.curMoveSceneNo = DungeonMonsterSpawnDataHelper.Instance.GetSceneNoFromZoneIndexOfHeroSpawn(zoneSpawn);

		Protocol.DungeonRoomJoin.Send(joinData);
    }

	public void TalkOpenworldParty()
	{
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();
		
		BaseUIManager<PartyUIManager>.Instance.SearchWindow.ShowWindow();
	}

	public void TalkTooltip()
	{

	}

	public void TalkSecret()
	{
		// With the secret shop closed, the talk window is reopened with this NPC's current
		// message.
		if (NonCreateSingleton<GameManager>.Instance.isOpenSecretShop)
		{
			BaseUIManager<SecretShopUIManager>.Instance.secretShopWindow.ShowWindow();
		}
		else
		{
			BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.ShowWindow(this, false);
		}
	}
	
	public void TalkArena()
	{
    }

	public void TalkGuild()
	{
		// The message and the label of buttons[2] depend on guild membership and are overwritten
		// on each call before the window reopens.
		if (GuildData.Instance.hasGuild)
		{
			msgIdx = 80626;
			buttons[2].nameIdx = 14049;
		}
		else
		{
			msgIdx = 80624;
			buttons[2].nameIdx = 14050;
		}
		
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.ShowWindow(this, false);
	}
	
	public void GoGuild()
	{
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();

		if (GuildData.Instance.hasGuild)
		{
			BaseUIManager<GuildUIManager>.Instance.guildWindow.ShowWindow(GuildTab.Member);
		}
		else
		{
			BaseUIManager<UnGuildUIManager>.Instance.unGuildWindow.ShowWindow(UnGuildTab.Recommend);
		}
	}

	public void TalkGuide()
	{
		// A guideNPCType of None, as PlayTalk leaves it for a Guide NPC, opens the NPC choice
		// popup; any other value hides the window and walks to that NPC type.
		if (guideNPCType == NPCType.None)
		{
			BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.npcSelectPopup.ShowPopup();
		}
		else
		{
			BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();
			TownUIManager.Instance.townWindow.GoNPC(guideNPCType, true);
		}
	}

	public void TalkGift()
	{
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();
		
		BaseUIManager<GiftUIManager>.Instance.giftWindow.ShowWindow();
	}
	
	public void TalkCastle()
	{

	}

	public void TalkOpenworldShop()
	{
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();

		BaseUIManager<SingleSpecialShopUIManager>.Instance.singleSpecialShopWindow.ShowWindow(ShopType.OpenWorld);
	}

	public void TalkOpenworldChange()
	{
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();
		BaseUIManager<GuildHeroUIManager>.Instance.guildHeroWindow.ShowWindow(HeroDataHelper.Instance.GetHero(NonCreateSingleton<MultiManager>.Instance.selectedHeroNetId));
	}

	public void TalkOpenworldQuest()
	{
		BaseUIManager<PopupUIManager>.Instance.npcTalkWindow.HideWindow();

		// Order matters: all-clear is checked first, then whether any quest is active, and only
		// then is this NPC's current quest offered; a quest already at WasRewarded shows nothing.
		if(AllClearQuest())
		{
			string openworldName = string.Format(LocalizationData.Instance.GetWord(85338), Extensions.GetOpenworldName());
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(openworldName);
		}
		else if(HaveQuest())
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(90548);
		}
		else
		{
			// The GameObject name must be the numeric NPC id; int.Parse throws a FormatException
			// otherwise.
			int npcId = int.Parse(gameObject.name);
			DungeonQuestInfo currentQuestInfo = DungeonQuestDataHelper.Instance.GetCurrentQuestFromNpcId(npcId);
			if (currentQuestInfo != null && currentQuestInfo.state != DungeonQuestState.WasRewarded)
			{
				BattleUIManager.Instance.dungeonQuestWindow.questPopup.ShowPopup(currentQuestInfo);
			}
		}
		
	}

	bool AllClearQuest()
	{
		var npcId = int.Parse(gameObject.name);

		var totalQuestCount = DungeonQuestDataHelper.Instance.GetTotalQuestCountFromNpcId(npcId);
		var progressedQuestCount = DungeonQuestDataHelper.Instance.GetProgressedQuestCountFromNpcId(npcId);

		// An NPC with zero quests and zero progressed quests counts as all clear.
		return totalQuestCount == progressedQuestCount;
	}

	bool HaveQuest()
	{
		// Checks for any current quest, not one tied to this NPC.
		DungeonQuestInfo currentQuest = DungeonQuestDataHelper.Instance.GetCurrentQuest();
		return currentQuest != null;
	}
	#endregion


	/// <summary>
	/// Lets other code swap the message and the label of buttons[2] before the window is shown.
	/// </summary>
	public void ChangeData(int msgIdx, int btn2Idx)
	{
		this.msgIdx = msgIdx;
		buttons[2].nameIdx = btn2Idx;
	}



	/// <summary>
	/// Serializable so each button's colour type, label index and function name can be set per NPC
	/// in the inspector.
	/// </summary>
	[System.Serializable]
	public class NPCButtonInfo
	{
		public NPCButtonType type;
		public int nameIdx;
		public string functionName;
	}

	public enum NPCType
	{
		None,
		Guild,
		Gift,
		Tooltip,
		Guide,
		Diary,
		Castle,
		Openworld,
        Rank,
		Shop,
        Worldboss,
        Secret,
        Arena,
        Seal,
        Explore,
	
        FishingPoint,

		OpenWorld_HeroChange,
		OpenWorld_Shop,
		OpenWorld_Quest,
    }
	
	public enum NPCButtonType
	{
		None,
		Blue,
		Red,
		Green,
	}

	public enum NPCMsgType
	{
		Single,
		RandomMulti,
		Instantly,
	}

}
