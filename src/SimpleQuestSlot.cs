/*
 * Shows the current quest's reward and whether that quest is complete or in progress, and hides
 * itself when there is no current quest. Clicking it opens the full quest window.
 */
using UI.Helper;
using UnityEngine;

public class SimpleQuestSlot : MonoBehaviour
{
	public bool haveGrade;
	public bool haveComplete;
	public bool haveGauge;

	private GameObject completeObj;
	private GameObject ingObj;

	private RewardIconHelper rewardSlot;

	public void Init()
	{
		var trans = this.transform;
		rewardSlot = trans.Find("Reward").GetComponent<RewardIconHelper>();
		ingObj = trans.Find("Ing").gameObject;

		// The Complete child is looked up only when haveComplete is set, and each later use is
		// guarded by the same flag.
		if (haveComplete)
			this.completeObj = trans.Find("Complete").gameObject;
	}

	public void Invalidate()
	{
		QuestInfoData questinfo = QuestDataHelper.Instance.curQuest;
		if (null == questinfo)
		{
			base.gameObject.SetActive(false);
			return;
		}

		rewardSlot.Invalidate(questinfo.reward, 0);

		// The quest counts as complete once curCount reaches clearCount; until then the Ing marker
		// is shown instead.
		if(questinfo.curCount >= questinfo.clearCount)
		{
			if (haveComplete)
				this.completeObj.SetActive(true);
			ingObj.SetActive(false);
		}
		else
		{
			if (haveComplete)
				this.completeObj.SetActive(false);
			ingObj.SetActive(true);
		}
	}

	public void SlotButtonClick()
	{
		BaseUIManager<QuestUIManager>.Instance.questWindow.ShowWindow();
	}
}
