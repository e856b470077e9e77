/*
 * Draws one row of the quest list and handles its buttons. Invalidate stores the quest, fills in
 * the reward and progress text, and decides which of the go, reward, lock or clear objects are
 * visible. The click handlers later read that stored quest. Go handles a formation check for one
 * quest and then jumps by shortcut after closing the quest UI. Reward applies the reward and, for
 * certain quest indices, closes the world map and starts a UI tutorial.
 */
using UnityEngine;
using UI.Helper;

public class QuestSlot : MonoBehaviour
{
    enum QuestPointType
    {
        Lottery,
        WorldMap,
        Hero,
        Stage,
        Challenge_Infinite,
        Degeon_Day,
        Battle3,
        Battle6,
        Desert,
        Open_World,
        Fishing,
    }
	private RewardIconHelper rewardIcon;

	private UILabel rewardNameLab;

	private UILabel questInfoLab;

	private GameObject goButtonObj;

	private GameObject rewardButtonObj;

	private GameObject lockObj;

	private GameObject clearObj;

	/// <summary>
	/// Set by Invalidate; the click handlers depend on Invalidate having run first.
	/// </summary>
	private QuestInfoData data;

	public void Init()
	{
		Transform trans = base.transform;

		rewardIcon = trans.Find("Reward").GetComponent<RewardIconHelper>();
		rewardNameLab = trans.Find("RewardName").GetComponent<UILabel>();
		questInfoLab = trans.Find("QuestBack/Quest").GetComponent<UILabel>();

		goButtonObj = trans.Find("GoButton").gameObject;
		rewardButtonObj = trans.Find("RewardButton").gameObject;
		lockObj = trans.Find("Lock").gameObject;
		clearObj = trans.Find("Clear").gameObject;
	}

	public void Invalidate(QuestInfoData data)
	{
		this.data = data;
		rewardIcon.Invalidate(data.reward, 0);
		rewardNameLab.text = string.Format("{0} X{1}", LocalizationData.Instance.GetWord(data.reward.RewardId), data.reward.count);

		// Only the row matching QuestDataHelper's current quest gets go or reward buttons; every
		// other row shows either the lock or the clear marker.
		bool questIng = data.index == QuestDataHelper.Instance.curQuest.index;
		bool questClear = QuestDataHelper.Instance.IsClearedQuest(data.index);
		// Computed from the raw counts before the clamp below.
		bool questClearTarget = data.curCount >= data.clearCount;

        // A cleared quest shows a full gauge: with clearCount 5 it reads 5/5 whatever curCount
        // held. This writes into the QuestInfoData object that was passed in.
        if (questClear)
            data.curCount = data.clearCount;
        
		questInfoLab.text = string.Format("[E5CFB8]{0} ([-][FF7F00]{1}[-][E5CFB8]/{2})[-]", LocalizationData.Instance.GetString(data.index), data.curCount, data.clearCount);

		if (questIng)
		{
			clearObj.SetActive(false);
			lockObj.SetActive(false);
			goButtonObj.SetActive(!questClearTarget);
			rewardButtonObj.SetActive(questClearTarget);
		}
		else
		{
			goButtonObj.SetActive(false);
			rewardButtonObj.SetActive(false);
			lockObj.SetActive(!questClear);
			clearObj.SetActive(questClear);
		}
	}

	public void GoButtonClick()
	{
        if (data.index == 75018)
        {
            // 진형편성 튜토리얼이 완료되지 않은 경우에만 체크합니다.
            // 진형 1개 이상 편성한 경우엔 튜토리얼이 완료된 것으로 보고 진행합니다.
            bool anyEquip = false;

            // A zero entry in EquipHeroList counts as an empty slot. One nonzero entry skips the
            // popup and takes the normal shortcut path below.
            TeamSixInfo teamSixInfo = GameDataManager.Instance.userInfo.teamSixInfo;
            for (int i = 0; i < teamSixInfo.EquipHeroList.Length; ++i)
            {
                if (teamSixInfo.EquipHeroList[i] != 0)
                {
                    anyEquip = true;
                    break;
                }
            }

            // 진형 편성 하지 않았으면 출력.
            if (!anyEquip)
            {
                BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(LocalizationData.Instance.GetWord(90066),
                LocalizationData.Instance.GetWord(110200), UIWidget.Pivot.Center, delegate()
                {
                    DeleteWorldMap();
                    BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(UITutorialPart.FomationFive);
                });

                return;
            }
        }


		// A failed shortcut check leaves the quest UI open.
		if (!Extensions.CheckShortcut(data.clearPoint))
			return;

		BaseUIManager<QuestUIManager>.Instance.DestroyUI();
		Extensions.GoShortcut(data.clearPoint);
	}

	public void RewardButtonClick()
	{
		// The reward is applied first; the index checks below only decide which tutorial opens
		// afterwards.
		QuestDataHelper.Instance.ApplyReward();

        if(data.index == 75005)
        {
            int idx = 1;
            // The saved start spawn for the current open-world dungeon defaults to 1 when no key
            // exists. Values 1 to 3 select an NPC, and any other value leaves npcId at 0.
            if (PlayerPrefs.HasKey(string.Format("OPENWORLD_START_SPAWN_{0}", Globals.openWorldDungeonIndex)))
            {
                idx = PlayerPrefs.GetInt(string.Format("OPENWORLD_START_SPAWN_{0}", Globals.openWorldDungeonIndex));
            }

            int npcId = 0;
            switch(idx)
            {
                case 1:
                    npcId = 14011;
                    break;
                case 2:
                    npcId = 14012;
                    break;
                case 3:
                    npcId = 14013;
                    break;
            }

            int count = DungeonQuestDataHelper.Instance.GetTotalQuestCountFromNpcId(npcId);
            int curCount = DungeonQuestDataHelper.Instance.GetProgressedQuestCountFromNpcId(npcId);
            // No tutorial starts when every quest of that NPC has progressed or when a dungeon
            // quest is already current.
            if (count == curCount)
                return;

            if (DungeonQuestDataHelper.Instance.GetCurrentQuest() != null)
                return;

            DeleteWorldMap();
            BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(UITutorialPart.OpenWorld);
        }

        if(data.index == 75006)
        {
            DeleteWorldMap();
            BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(UITutorialPart.EquipUpgrade);
        }

        if(data.index == 75008)
        {
            DeleteWorldMap();
            BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(UITutorialPart.Exchange);
        }

        if (data.index == 75018)
        {
            DeleteWorldMap();
            BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(UITutorialPart.JobBuff);
        }

        if(data.index == 75020)
        {
            DeleteWorldMap();
            BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(UITutorialPart.PetEvolution);
        }

        if(data.index == 75026)
        {
            DeleteWorldMap();
            BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(UITutorialPart.SkillBuff);
        }
    }

    /// <summary>
    /// When the world map UI exists, it makes two BackUI calls and then reopens the quest window
    /// before the caller starts its tutorial. When the world map UI does not exist, it does
    /// nothing.
    /// </summary>
    private void DeleteWorldMap()
    {
        if (BaseUIManager<WorldMapUIManager>.IsInstance)
        {
            GameManager.Instance.BackUI();
            GameManager.Instance.BackUI();
            BaseUIManager<QuestUIManager>.Instance.questWindow.ShowWindow();
        }
    }

	public void ClearButtonClick()
	{
		BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85093);
	}

	public void LockButtonClick()
	{
		BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85094);
	}
}
