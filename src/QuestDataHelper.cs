/*
 * Loads the quest table from SQLite into questDic, keyed by quest index, and moves the player's
 * current quest through it. Quests form chains: nextQuestIndex names the following quest, 0 ends
 * the chain, and page groups quests for display. InitQuest sets the current quest and its count.
 * ApplyStageClear and AddQuestPoint raise that count from battle results. ApplyReward claims the
 * reward from the server; on success MoveNextCurQuest advances the chain and Invalidate_UI
 * refreshes the open windows. SetDataLoad has to run first, because every other member reads
 * questDic.
 */
using Script.Data.DNData;
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using System;

public class QuestDataHelper
{
	#region View Methods

	private static QuestDataHelper instance;
	public Dictionary<int, QuestInfoData> questDic;

	public QuestDataHelper()
	{
	}

	public static QuestDataHelper Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new QuestDataHelper();
			}
			return instance;
		}
	}

	/// <summary>
	/// Rebuilds questDic in place from the table. If the read returns null, the method returns
	/// early and the previous contents stay.
	/// </summary>
	public void SetDataLoad()
	{
		List<Script.Data.DNData.QuestData> list = SQLiteManager.Instance.GameDatabase.ReadTable<Script.Data.DNData.QuestData>();
		if (list == null) return;
		if (questDic == null)
			questDic = new Dictionary<int, QuestInfoData>();

		questDic.Clear();

		int length = list.Count;
		for (int i = 0; i < length; i++)
		{
			if (list[i] == null) continue;
			// The single quest reward is wrapped with a rate of 1.
			RewardSimpleData reward = new RewardSimpleData(Constant.ToEnum<RewardDataType>(list[i].reward_type), list[i].reward_id, list[i].reward_count, (int)list[i].reward_option, 1);
			QuestInfoData data = new QuestInfoData(
				list[i].id
				, list[i].next_quest_id
				, Constant.ToEnum<QuestType>(list[i].quest_type)
				, list[i].quest_clear_option
				, list[i].quest_clear_count
				, list[i].page
				, list[i].get_place
				, reward);
			// Add throws on a repeated index, so quest ids in the table must be unique.
			questDic.Add(data.index, data);

			// LastPage ends up holding the highest page number among the rows read.
			if (data.page > LastPage)
				LastPage = data.page;
		}
	}

	/// <summary>
	/// Starts at the first entry the dictionary enumerates with this page, then follows
	/// nextQuestIndex while the page stays the same. Example: quests 10→11→12 on pages 1, 1, 2,
	/// starting at 10, give [10, 11] for page 1. If no quest has the page, the list comes back
	/// empty.
	/// </summary>
	public List<QuestInfoData> GetQuestFromPage(int page)
	{
		QuestInfoData quest = null;
		List<QuestInfoData> resultList = new List<QuestInfoData>();
		foreach (var data in questDic)
		{
			if (data.Value.page == page)
			{
				quest = data.Value;
				break;
			}
		}

		while (quest != null && quest.page == page)
		{
			resultList.Add(quest);
			if (quest.nextQuestIndex == 0)
				break;
			// A nextQuestIndex that is not a key in questDic throws here.
			quest = questDic[quest.nextQuestIndex];
		}
		return resultList;
	}

	public int LastPage { get; private set; }

	// ============================================================
	//	퀘스트
	// ============================================================
	private int curQuestIndex = 0;
	/// <summary>
	/// Returns null whenever curQuestIndex is not a loaded key, including the initial 0 before
	/// InitQuest.
	/// </summary>
	public QuestInfoData curQuest
	{
		get
		{
			if (questDic.ContainsKey(curQuestIndex))
				return questDic[curQuestIndex];
			else
				return null;
		}
	}
	/// <summary>
	/// A quest counts as cleared when its page is not after the current quest's page and its index
	/// is lower. Example: with current quest 105 on page 2, quest 103 on page 1 is cleared, but 105
	/// itself is not. An unknown index on either side gives false.
	/// </summary>
	public bool IsClearedQuest(int questIndex)
	{
		if (questDic.ContainsKey(curQuestIndex) == false ||
			questDic.ContainsKey(questIndex) == false)
			return false;

		QuestInfoData curQuestInfo = questDic[curQuestIndex];
		QuestInfoData questInfo_param = questDic[questIndex];

		if (questInfo_param.page <= curQuestInfo.page &&
			questInfo_param.index < curQuestInfo.index)
			return true;

		return false;
	}
	
	#endregion
	/// <summary>
	/// An index not found in questDic is ignored, so the previous current quest and its count stay
	/// unchanged.
	/// </summary>
	public void InitQuest(int curQuestIndex, int curQuestCount)
	{
		if (questDic.ContainsKey(curQuestIndex))
		{
			this.curQuestIndex = curQuestIndex;
			questDic[curQuestIndex].curCount = curQuestCount;
		}
	}
	/// <summary>
	/// Reads curQuest, so a current quest must exist. At the end of a chain (next index 0) the
	/// current quest stays the same and only the UI is refreshed.
	/// </summary>
	public void MoveNextCurQuest()
	{
		if (curQuest.nextQuestIndex != 0)
		{
			curQuestIndex = curQuest.nextQuestIndex;
			var questData = curQuest;
			// For a tower quest, challenge data is loaded first. If the recorded dungeon level
			// already reaches clearOption, the quest gets a count of 1. The early return makes the
			// UI refresh wait for that callback.
			if(questData.questType == QuestType.InfinityTower)
			{
				NonCreateSingleton<GameManager>.Instance.LoadChallengeData(() =>
				{
					if (questData.clearOption <= NonCreateSingleton<GameManager>.Instance.challengeModeInfo.infinityDungeonLevel)
						questData.curCount = 1;

					Invalidate_UI();
				});
				return;
			}
		}
		Invalidate_UI();
	}
	/// <summary>
	/// Counts only toward the current quest, and only when its type matches. When clearOption is 0,
	/// any option counts. Otherwise moreOption accepts option &gt;= clearOption, and without it
	/// option must equal clearOption. Example: with clearOption 10, option 12 counts when
	/// moreOption is true but not when it is false.
	/// </summary>
	public void AddQuestPoint(QuestType type, int count = 1, int option = 0, bool moreOption = false)
	{
		var quest = curQuest;
		if (quest != null && quest.questType == type)
		{
			if (quest.clearOption != 0)
			{
				if (moreOption)
				{
					if (quest.clearOption <= option)
						quest.curCount += count;
				}
				else
				{
					if (quest.clearOption == option)
						quest.curCount += count;
				}
			}
			else
			{
				quest.curCount += count;
			}

			// The popup fires on every matching call once the count has reached clearCount, not
			// just on the first one.
			if (quest.curCount >= quest.clearCount)
			{
				// During the pet evolution tutorial step, the popup and the stop of stage repeat
				// are both skipped.
				if(Globals.isUITutorial && Globals.curTutorialPart == UITutorialPart.PetEvolution)
				{
					return;
				}

				BaseUIManager<PopupUIManager>.Instance.questClearPopup.ShowPopup();
				if (BattleUIManager.IsInatance)
					NonCreateSingleton<GameManager>.Instance.StopStageRepeat(false);
			}
		}
	}
	/// <summary>
	/// Checks inventory space for the single reward first and stops if there is none. The server
	/// request carries only the quest index.
	/// </summary>
	public void ApplyReward()
	{
		if (!GameDataManager.Instance.CheckInvenSpace(curQuest.reward.type, curQuest.reward.count, true))
		{
			return;
		}

		// The quest is captured before the request, so the callback works on the claimed quest
		// even if curQuest changes meanwhile.
		var questData = curQuest;
		ISFSObject sendObj = SFSObject.NewInstance();
		sendObj.PutInt("1", questData.index); // Quest Index

		Protocol.GetQuestClearReward.Send(sendObj, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
		{
			if (isSuccess)
			{
				// Each quest index listed below sends one first-time analytics event; any other
				// index sends none.
				switch(questData.index)
				{
					case 75001:
						NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("FirstStartCompensationQuestComplete");
						break;
					case 75002:
						NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("Summon2StarHeroQuestComplete");
						break;
					case 75003:
						NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("AdventureModeOneTimeClearQuestComplete");
						break;
					case 75004:
						NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("EnchanceHeroOneTimeQuestComplete");
						break;
					case 75005:
						NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("ObtainItemByFishingComplete");
						break;
					case 75006:
						NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("CompletedOpenWorldFirstMission");
						break;
					case 75007:
						NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("EnhanceGearOnetimeComplete");
						break;
					case 75008:
						NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("SilonForestNormal1-3ClearQuestComplete");
						break;
					case 75009:
						NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("SilonForestNormal1-4ClearQuestComplete");
						break;
					case 75010:
						NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("SilonForestNormal1-5ClearQuestComplete");
						break;
					case 75013:
						NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("SilonForestNormal1-7ClearQuestComplete");
						break;
					case 75014:
						NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("GetOneEquipmentQuestComplete");
						break;
					case 75015:
						NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("SilonFOrestNormal1-9ClearQuestComplete");
						break;
					case 75016:
						NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("SilonFOrestNormal1-10ClearQuestComplete");
						break;
				}

				/// Object Reward
				if (sfsObject.ContainsKey("1"))
				{
					// Under key "1", the reward payload goes through Renew before any popup. A
					// hero as the first reward opens the obtain window; any other reward uses the
					// generic reward popup.
					var gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"));
					gameUpdateData.Renew();
					if (gameUpdateData.rewards != null &&
						gameUpdateData.rewards.Length > 0 &&
						gameUpdateData.rewards[0].RewardHero != null)
					{
						BaseUIManager<PopupUIManager>.Instance.obtainWindow.ShowWindow(ObtainPopupType.Obtain, gameUpdateData.rewards[0].RewardHero);
					}
					else
					{
						gameUpdateData.ShowRewardPopup();
					}
				}

				// The chain advances only on success. A failed request leaves the current quest as
				// it was.
				MoveNextCurQuest();
			}
		});
	}
	/// <summary>
	/// The quest window and the world map window are refreshed only if their managers exist. The
	/// town window is refreshed every time.
	/// </summary>
	public void Invalidate_UI()
	{
		if (BaseUIManager<QuestUIManager>.IsInstance)
			BaseUIManager<QuestUIManager>.Instance.questWindow.Invalidate();

		TownUIManager.Instance.townWindow.Invalidate_Quest();

		if(BaseUIManager<WorldMapUIManager>.IsInstance)
			BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.Invalidate_Quest();
	}

	/// <summary>
	/// Siege, adventure, weekly and tower quests gain points only on a clear. PVP and daily dungeon
	/// quests gain points whatever the result. An adventure clear can feed up to three types:
	/// Stage, StageClear with the stage ID, and Enter_Normal or Enter_Hard with the chapter number.
	/// </summary>
	public void ApplyStageClear(bool isClear)
	{
		if (isClear)
		{
			if(Globals.isUITutorialWaitClear)
				Globals.isUITutorialWaitClear = false;

			// ============================================================
			//	퀘스트 갯수 갱신
			// ============================================================
			if (Extensions.InGameType == E_InGameType.Siege)
			{
				AddQuestPoint(QuestType.Siege, 1);
			}
			else if (Extensions.InGameType == E_InGameType.Adventure)
			{
				AddQuestPoint(QuestType.Stage, 1);
				AddQuestPoint(QuestType.StageClear, 1, NonCreateSingleton<GameManager>.Instance.stage.ID);

				if (NonCreateSingleton<GameManager>.Instance.stage.balance == Script.Data.Enum.BalanceType.Normal)
				{
					AddQuestPoint(QuestType.Enter_Normal, 1, NonCreateSingleton<GameManager>.Instance.stage.chapterNum);
				}
				else if (NonCreateSingleton<GameManager>.Instance.stage.balance == Script.Data.Enum.BalanceType.Hard)
				{
					AddQuestPoint(QuestType.Enter_Hard, 1, NonCreateSingleton<GameManager>.Instance.stage.chapterNum);
				}
			}
			else if (Extensions.InGameType == E_InGameType.Weekly)
			{
				AddQuestPoint(QuestType.WeekDungeon, 1);
			}
			else if (Extensions.InGameType == E_InGameType.InfiniteTower)
			{
				// The tower level is passed as the option with moreOption false, so a tower quest
				// counts only when the level equals its clearOption exactly.
				AddQuestPoint(QuestType.InfinityTower, 1, NonCreateSingleton<GameManager>.Instance.dungeonInfo.Level);
			}
		}

		// This check sits outside the isClear block, so these modes count losses too.
		if (Extensions.InGameType == E_InGameType.PVP_3v3)
		{
			AddQuestPoint(QuestType.Battle3, 1);
		}
		else if (Extensions.InGameType == E_InGameType.PVP_5v5)
		{
			AddQuestPoint(QuestType.Battle6, 1);
		}
		else if (Extensions.InGameType == E_InGameType.Daily)
		{
			AddQuestPoint(QuestType.DailyDungeon, 1);
		}
	}
}
/// <summary>
/// Holds one quest row plus the mutable curCount progress. Everything except curCount is fixed at
/// construction.
/// </summary>
public class QuestInfoData
{
	public QuestInfoData
	(
		int index
		, int nextQuestIndex
		, QuestType questType
		, int clearOption
		, int clearCount
		, int page
		, string clearPoint
		, RewardSimpleData reward
	)
	{
		this.index = index;
		this.nextQuestIndex = nextQuestIndex;
		this.questType = questType;
		this.clearOption = clearOption;
		this.clearCount = clearCount;
		this.page = page;
		this.clearPoint = clearPoint;
		this.reward = reward;
	}
	#region Property
	public int index { get; private set; }
	public int nextQuestIndex { get; private set; }
	public QuestType questType { get; private set; }
	public int clearOption { get; private set; }
	public int clearCount { get; private set; }
	public int page { get; private set; }
	public string clearPoint { get; private set; }
	public RewardSimpleData reward { get; private set; }
	public int rewardId { get; private set; }
	public int rewardCount { get; private set; }
	public int curCount { get; set; }
	public float Progress
	{
		get
		{
			// Example: curCount 3 with clearCount 5 gives 0.6. Because this is float division, a
			// clearCount of 0 gives infinity or NaN rather than an exception.
			return (float)curCount / (float)clearCount;
		}
	}
	public bool IsClear
	{
		get
		{
			return curCount >= clearCount;
		}
	}
	#endregion
}
