/*
 * Shows the current quest's name, progress, reward icon, reward name and count, plus a grade row
 * for hero, pet or equipment rewards. ShowPopup registers CloseEvent with GameManager.AddUI, and
 * the close, all, go and reward handlers leave through GameManager.BackUI rather than deactivating
 * the object directly. The Go button is shown until the quest is clear; after that it is replaced
 * by the reward button, which applies the reward through QuestDataHelper.
 */
using UI.Helper;
using UnityEngine;

public class QuestPopup : MonoBehaviour
{
	private UILabel questNameLab;

	private UILabel questGaugeLab;

	private UITexture rewardIconTex;

	private UILabel rewardNameLab;

	/// <summary>
	/// Six grade sprites, found in Init as the GradeGrid children named 0 to 5 and handed to
	/// SetGrade as a group.
	/// </summary>
	private UISprite[] gradeSpr = new UISprite[6];

	private UIGrid gradeGrid;

	private GameObject goBtnObj;

	private GameObject rewardBtnObj;

	private LocalizeHelper localHelper;

	public void Init()
	{
		Transform trans = base.transform;

		questNameLab = trans.Find("Quest/Name").GetComponent<UILabel>();
		questGaugeLab = trans.Find("Quest/Gauge").GetComponent<UILabel>();
		rewardIconTex = trans.Find("Quest/IconBack/Icon").GetComponent<UITexture>();
		rewardNameLab = trans.Find("Quest/IconBack/Name").GetComponent<UILabel>();
		gradeGrid = trans.Find("Quest/IconBack/GradeGrid").GetComponent<UIGrid>();

		for (int i = 0; i < 6; i++)
			this.gradeSpr[i] = trans.Find(string.Format("Quest/IconBack/GradeGrid/{0}", i)).GetComponent<UISprite>();

		goBtnObj = trans.Find("Button/GoButton").gameObject;
		rewardBtnObj = trans.Find("Button/ClearButton").gameObject;

		localHelper = GetComponent<LocalizeHelper>();
	}

	public void ShowPopup()
	{
		SoundManager.Instance.PlayEffect("Sound_Popup");

		GameManager.Instance.AddUI(CloseEvent);
		this.gameObject.SetActive(true);

		goBtnObj.SetActive(!QuestDataHelper.Instance.curQuest.IsClear);
		rewardBtnObj.SetActive(QuestDataHelper.Instance.curQuest.IsClear);

		QuestInfoData data = QuestDataHelper.Instance.curQuest;

		questNameLab.text = LocalizationData.Instance.GetString(data.index);
		// For example, curCount 3 and clearCount 10 give "(3/10)", with the current count in
		// orange markup and the rest in the lighter colour.
		questGaugeLab.text = string.Format("[E5CFB8]([-][FF7F00]{0}[-][E5CFB8]/{1})[-]", data.curCount, data.clearCount);

		rewardIconTex.ItemIcon(data.reward.RewardId);
		rewardNameLab.text = string.Format("{0} X{1}", LocalizationData.Instance.GetWord(data.reward.RewardId), data.reward.count);

		// The grade comes from the matching hero, pet or equipment dictionary, and an id missing
		// there throws KeyNotFoundException. Any other reward kind hides the grade row.
		if (data.reward.RewardId.IsHero())
		{
			HeroInfoData heroInfo = HeroDataHelper.Instance.heroDic[data.reward.RewardId];
			this.gradeGrid.gameObject.SetActive(true);
			this.gradeGrid.SetGrade(this.gradeSpr, heroInfo.grade);
		}
		else if (data.reward.RewardId.IsPet())
		{
			PetInfoData petInfo = PetDataHelper.Instance.petDic[data.reward.RewardId];
			this.gradeGrid.gameObject.SetActive(true);
			this.gradeGrid.SetGrade(this.gradeSpr, petInfo.grade);
		}
		else if (data.reward.RewardId.IsEquipment())
		{
			EquipmentInfoData equipmentInfo = EquipmentDataHelper.Instance.equipmentDic[data.reward.RewardId];
			this.gradeGrid.gameObject.SetActive(true);
			this.gradeGrid.SetGrade(this.gradeSpr, equipmentInfo.grade);
		}
		else
			this.gradeGrid.gameObject.SetActive(false);

		this.localHelper.Localize();
	}

	public void HidePopup()
	{
		GameManager.Instance.BackUI();
	}

	private void CloseEvent()
	{
		this.gameObject.SetActive(false);
	}

	public void CloseButtonClick()
	{
		GameManager.Instance.BackUI();
	}

	public void AllButtonClick()
	{
		HidePopup();
		BaseUIManager<QuestUIManager>.Instance.questWindow.ShowWindow();
	}

	public void GoButtonClick()
	{
		// If the shortcut check fails, the popup stays open and nothing else happens.
		if (!Extensions.CheckShortcut(QuestDataHelper.Instance.curQuest.clearPoint))
			return;

		HidePopup();
		Extensions.GoShortcut(QuestDataHelper.Instance.curQuest.clearPoint);
	}

	public void RewardButtonClick()
	{
		HidePopup();
		QuestDataHelper.Instance.ApplyReward();
	}
}
