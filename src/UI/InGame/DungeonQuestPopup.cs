/*
 * Provides the quest UI for open-world dungeon NPCs. DungeonQuestSlot wraps one list row and shows
 * a quest's progress or a placeholder. DungeonQuestPopup shows one quest's details, rewards and
 * the NPC's remaining quest count, with buttons that follow the quest state. Accept, give up and
 * complete each send the quest id under key "1". Only on success do their callbacks update
 * DungeonQuestDataHelper, refresh the list and NPCs through BattleUIManager and SceneManager, and
 * close the popup where needed. The popup and the inventory slot each close the other when they
 * open.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace UI.InGame
{
public class DungeonQuestSlot
{
	UILabel infoLab;
	UISprite completeSpr;
	GameObject cachedObj;
	GameObject effectObj;

	static readonly Color TITLE_COLOR_NORMAL = new Color(1f, 1f, 1f);
	static readonly Color TITLE_COLOR_CLEAR = new Color(1f, 0.49803922f, 0f);

	public DungeonQuestInfo data { get; private set; }

	public DungeonQuestSlot (Transform t)
	{
		cachedObj = t.gameObject;
		infoLab = t.Find("Info").GetComponent<UILabel>();
		completeSpr = t.Find("Complete").GetComponent<UISprite>();
		effectObj = t.Find("Effect").gameObject;
	}

	/// <summary>
	/// active false hides the row and skips all text updates. active with null data shows a
	/// placeholder word in the normal color, with no completion mark. A completed quest switches
	/// color and shows both the mark and the effect.
	/// </summary>
	public void Invalidate (bool active, DungeonQuestInfo data = null)
	{
		this.data = data;
		cachedObj.SetActive(active);

		if (active)
		{
			if (data == null)
			{
				infoLab.text = LocalizationData.Instance.GetWord(85312);
				infoLab.color = TITLE_COLOR_NORMAL;
				completeSpr.enabled = false;
				effectObj.SetActive(false);
			}
			else
			{
				// Example: curCount 3 and condition2 5 read "<info> (3/5)".
				infoLab.text = string.Format ("{0} ({1}/{2})", data.Info, data.curCount, data.condition2);
				infoLab.color = data.state == DungeonQuestState.WasCompleted ? TITLE_COLOR_CLEAR : TITLE_COLOR_NORMAL;
				completeSpr.enabled = data.state == DungeonQuestState.WasCompleted;
				effectObj.SetActive(data.state == DungeonQuestState.WasCompleted);
			}
		}
	}
}

public class DungeonQuestPopup : MonoBehaviour
{
	/// <summary>
	/// OpenWorldInvenSlot.ShowWindow reads this to decide whether to hide the popup; both HidePopup
	/// and CloseEvent clear it.
	/// </summary>
	public bool onShow = false;

	DungeonQuestInfo data;

	UILabel titleLab;
	UILabel infoLab;
	UILabel messageLab;
	UILabel countLab;
	GameObject acceptBtnObj;
	GameObject giveupBtnObj;
	GameObject goBtnObj;
	GameObject completeBtnObj;

	UI.Helper.RewardIconHelper[] rewardIcon = new UI.Helper.RewardIconHelper[3];

	public void Init ()
	{
		Transform root = transform;
		titleLab = root.Find("Title").GetComponent<UILabel>();
		infoLab = root.Find("Info").GetComponent<UILabel>();
		messageLab = root.Find("Message").GetComponent<UILabel>();

		for (int i = 0; i < 3; i++)
		{
			rewardIcon[i] = root.Find(string.Format("Reward/{0}", i)).GetComponent<UI.Helper.RewardIconHelper>();
		}

		acceptBtnObj = root.Find("AcceptBtn").gameObject;
		giveupBtnObj = root.Find("GiveupBtn").gameObject;
		goBtnObj = root.Find("GoBtn").gameObject;
		completeBtnObj = root.Find("CompleteBtn").gameObject;

		countLab = root.Find("Count").GetComponent<UILabel>();
	}

	public void ShowPopup (DungeonQuestInfo info)
	{
		if (BattleUIManager.Instance.dungeonQuestWindow.invenSlot.show)
		{
			BattleUIManager.Instance.dungeonQuestWindow.invenSlot.HideWindow();
		}

		onShow = true;
		// Pushes CloseEvent onto the UI stack; the BackUI call in HidePopup pops it.
		NonCreateSingleton<GameManager>.Instance.AddUI(new System.Action(CloseEvent));
		gameObject.SetActive(true);

		data = info;

		Invalidate();
	}

	public void HidePopup ()
	{
		onShow = false;
		NonCreateSingleton<GameManager>.Instance.BackUI();
	}

	/// <summary>
	/// With null info the stored quest is redrawn, which AcceptButtonClick relies on after changing
	/// its state.
	/// </summary>
	public void Invalidate (DungeonQuestInfo info = null)
	{
		if (info != null)
		{
			data = info;
		}

		titleLab.text = data.Title;
		infoLab.text = string.Format("[FF9500]▶[-] {0} ({1}/{2})", data.Info, data.curCount, data.condition2);
		messageLab.text = data.Message;

		for (int i = 0; i < 3; i++)
		{
			rewardIcon[i].Invalidate(data.reward[i], 0);
		}

		// Remaining is total minus progressed quests for this NPC: 5 and 3 give 2, wrapped in the
		// normal tag, while 0 gets the other color tag.
		int total = DungeonQuestDataHelper.Instance.GetTotalQuestCountFromNpcId(data.npcId);
		int progress = DungeonQuestDataHelper.Instance.GetProgressedQuestCountFromNpcId(data.npcId);
		int remain = total - progress;

		string color;
		if (remain == 0)
		{
			color = string.Format("[980000]{0}[-]", remain);
		}
		else
		{
			color = string.Format("[FFBB00]{0}[-]", remain);
		}

		// Word 85337 is used as a format string taking the NPC name as {0} and the tagged count as
		// {1}.
		countLab.text = string.Format(LocalizationData.Instance.GetWord(85337), GetNPCName(data.npcId), color);

		// Accept shows only while the quest is acceptable, give up and go only while it is
		// accepted, and complete only once it is completed.
		acceptBtnObj.SetActive(data.state == DungeonQuestState.IsAcceptable);
		giveupBtnObj.SetActive(data.state == DungeonQuestState.WasAccepted);
		goBtnObj.SetActive(data.state == DungeonQuestState.WasAccepted);
		completeBtnObj.SetActive(data.state == DungeonQuestState.WasCompleted);
	}

	/// <summary>
	/// Maps the three listed NPC ids to localized names; any other id yields an empty string.
	/// </summary>
	string GetNPCName (int npcId)
	{
		switch (npcId)
		{
		case 14011:
			return LocalizationData.Instance.GetWord(12990);
		case 14012:
			return LocalizationData.Instance.GetWord(12992);
		case 14013:
			return LocalizationData.Instance.GetWord(12994);
		}

		return string.Empty;
	}

	void CloseEvent ()
	{
		onShow = false;
		gameObject.SetActive(false);
	}

	public void CloseButtonClick ()
	{
		HidePopup();
	}

	public void AcceptButtonClick ()
	{
		SFSObject sfsObject = SFSObject.NewInstance();
		sfsObject.PutInt("1", data.id);
		// The state changes locally only after the server reports success; on failure the popup
		// stays as it was.
		Protocol.DungeonRoomQuestReceive.Send(sfsObject, delegate(bool isSuccess, SFSObject sfsObject2, Protocol code, ReturnCode result) {
			if (isSuccess)
			{
				data.state = DungeonQuestState.WasAccepted;
				Invalidate();
				BattleUIManager.Instance.dungeonQuestWindow.questList.Invalidate();
				NonCreateSingleton<SceneManager>.Instance.RenewQuestNPC();
			}
		});
	}

	public void GiveUpButtonClick ()
	{
		SFSObject sfsObject = SFSObject.NewInstance();
		sfsObject.PutInt("1", data.id);
		Protocol.DungeonRoomQuestGiveUp.Send(sfsObject, delegate(bool isSuccess, SFSObject sfsObject2, Protocol code, ReturnCode result) {
			if (isSuccess)
			{
				// Passes the given-up quest to CompleteDungeonQuest, and adds a new quest only
				// when the response carries key "1".
				DungeonQuestDataHelper.Instance.CompleteDungeonQuest(data);

				if (sfsObject2.ContainsKey("1"))
				{
					DungeonQuestDataHelper.Instance.AddDungeonQuest(sfsObject2.GetSFSObject("1"));
				}

				BattleUIManager.Instance.dungeonQuestWindow.Renew();
				NonCreateSingleton<SceneManager>.Instance.RenewQuestNPC();

				HidePopup();

				var hero = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();
				// Halts the main hero's AI movement, such as an auto-move begun by GoButtonClick.
				hero.playerAi.StopMove();
			}
		});
	}

	public void GoButtonClick ()
	{
		var hero = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();
		// Computes the destination from the hero's current position. The quest is recorded with
		// SetOpenWorldMove before the hero starts moving there.
		var dest = data.AutoPosition(hero.cachedTran.position);

		hero.InitTargetingInOpenWorld();
		DungeonQuestDataHelper.Instance.SetOpenWorldMove(data);
		hero.StartAutoMove(dest, 2f);

		// Closes through HidePopup so the UI stack and onShow stay in step.
		CloseButtonClick();
	}

	public void CompleteButtonClick ()
	{
		SFSObject sfsObject = SFSObject.NewInstance();
		sfsObject.PutInt("1", data.id);
		Protocol.DungeonRoomQuestReward.Send(sfsObject, delegate(bool isSuccess, SFSObject sfsObject2, Protocol code, ReturnCode result) {
			if (isSuccess)
			{
				HidePopup();

				DungeonQuestDataHelper.Instance.CompleteDungeonQuest(data);

				// The reward payload sits under key "1" and an optional next quest under key "2".
				// The rewards go into the open-world totals that OpenWorldInvenSlot lists.
				GameUpdateData gameUpdateData = new GameUpdateData(sfsObject2.GetSFSObject("1"), false);
				gameUpdateData.Renew(false);
				NonCreateSingleton<MultiManager>.Instance.AddOpenWorldReward(gameUpdateData.rewards);

				if (sfsObject2.ContainsKey("2"))
				{
					DungeonQuestDataHelper.Instance.AddDungeonQuest(sfsObject2.GetSFSObject("2"));
				}

				// Adds one point to the OpenWorldQuest type for each successful reward claim.
				QuestDataHelper.Instance.AddQuestPoint(QuestType.OpenWorldQuest, 1, 0, false);

				gameUpdateData.ShowRewardPopup(false, 49247);

				BattleUIManager.Instance.dungeonQuestWindow.Renew();
				NonCreateSingleton<SceneManager>.Instance.RenewQuestNPC();
			}
		});
	}
}
}
