/*
 * Pages through the quest list, eight slots at a time. ShowWindow opens on the current quest's
 * page, or on page 1 when there is none. Invalidate runs again on every page change: it sets the
 * title, dims an arrow at either end and refills the slots from QuestDataHelper.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestWindow : MonoBehaviour
{
	private UILabel titleLab;

	private UISprite leftButtonSpr;

	private UISprite rightButtonSpr;

	private QuestSlot[] questSlot = new QuestSlot[8];

	private LocalizeHelper localHelper;

	/// <summary>
	/// One-based page number, kept between 1 and QuestDataHelper.LastPage by the arrow handlers.
	/// </summary>
	private int curPage;

	public void Init()
	{
		Transform trans = this.transform;
		titleLab = trans.Find("Title").GetComponent<UILabel>();

		leftButtonSpr = trans.Find("LeftButton").GetComponent<UISprite>();
		rightButtonSpr = trans.Find("RightButton").GetComponent<UISprite>();

		for (int i = 0; i < questSlot.Length; i++)
		{
			questSlot[i] = trans.Find(string.Format("Table/{0}", i)).GetComponent<QuestSlot>();
			questSlot[i].Init();
		}

		localHelper = GetComponent<LocalizeHelper>();
	}

	public void ShowWindow()
	{
		SoundManager.Instance.PlayEffect("Sound_Popup");

		this.gameObject.SetActive(true);
		this.curPage = QuestDataHelper.Instance.curQuest == null ? 1 : QuestDataHelper.Instance.curQuest.page;
		this.Invalidate();
		this.localHelper.Localize();
	}

	public void HideWindow()
	{
		this.gameObject.SetActive(false);
	}

	public void Invalidate()
	{
		// Title words are indexed from zero, so page 1 uses word 0 and page 3 uses word 2.
		titleLab.text = this.localHelper.GetWord(curPage - 1);
		// An arrow that cannot move further is drawn at half alpha, and its click handler returns
		// without changing the page.
		leftButtonSpr.alpha = this.curPage <= 1 ? 0.5f : 1;
		rightButtonSpr.alpha = this.curPage >= QuestDataHelper.Instance.LastPage ? 0.5f : 1;

		List<QuestInfoData> list = QuestDataHelper.Instance.GetQuestFromPage(this.curPage);
		// Only the first eight quests of a page are shown. Slots beyond the list length are
		// hidden.
		for (int i = 0; i < questSlot.Length; i++)
		{
			this.questSlot[i].gameObject.SetActive(i < list.Count);
			if (i < list.Count)
				this.questSlot[i].Invalidate(list[i]);
		}

	}

	public void CloseButtonClick()
	{
		this.HideWindow();
		BaseUIManager<QuestUIManager>.Instance.DestroyUI();
	}

	public void LeftButtonClick()
	{
		if (this.curPage <= 1)
			return;

		this.curPage--;
		this.Invalidate();
	}

	public void RightButtonClick()
	{
		if (this.curPage >= QuestDataHelper.Instance.LastPage)
			return;

		this.curPage++;
		this.Invalidate();
	}
}
