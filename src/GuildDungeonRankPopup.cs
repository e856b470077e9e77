/*
 * Shows a two-tab ranking popup for the guild dungeon: tab 0 shows today's guild ranking and tab 1
 * shows yesterday's, both read from GuildData. Init must run first, because it finds the tab
 * buttons and the own-score row and connects the list view callbacks. ShowWindow asks GuildData to
 * fetch the chosen day. Its callback stores the tab, highlights that button, fills the own-score
 * row and rebuilds the list, whose callbacks choose today's or yesterday's guild list by
 * curTabIndex.
 */
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UI.Helper;
using UnityEngine;

public class GuildDungeonRankPopup : MonoBehaviour
{
	public CUIListView rankListView;

	/// <summary>
	/// 0 selects today's ranking and anything else selects yesterday's. It is set only inside the
	/// fetch callback, so until the fetch returns the list callbacks keep reading the previous day.
	/// </summary>
	private int curTabIndex;
	private DungeonRankHelper dungeonRankHelper;
	private LocalizeHelper localHelper;

	private TabButtonHelper[] tabButton = new TabButtonHelper[2];

	public void Init()
	{
		Transform trans = transform;

		for (int i = 0; i < 2; i++) {
			// The tab children are named "0" and "1", the same strings that TabButtonClick parses
			// back into an index.
			tabButton[i] = trans.Find(string.Format("Window/Tab/{0}", i)).GetComponent<TabButtonHelper>();
		}

		rankListView.OnUpdateItem = OnUpdateRank;
		rankListView.OnGetItemCount = OnGetRankCount;

		//最近攻略した記録を表示する
		dungeonRankHelper = trans.Find("Window/DungeonRankHelper").GetComponent<DungeonRankHelper>();

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void ShowWindow(int tabIndex)
	{
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

		gameObject.SetActive(true);
		// The popup is already visible at this point, so when IsExitGuild is true it stays open
		// without fetching or redrawing.
		if (GuildData.Instance.IsExitGuild()) {
			return;
		}
		// The first argument is true only for tab 0, which asks for today's ranking rather than
		// yesterday's.
		GuildData.Instance.GetGuildDungeonRank((tabIndex == 0), () => {
			curTabIndex = tabIndex;
			for (int i = 0; i < 2; i++) {
				tabButton[i].Enable(i == curTabIndex);
			}

			//최근 공략 기목 그룹에서 랭크 업데이트
			if (curTabIndex == 0) {
				dungeonRankHelper.Invalidate(GuildData.Instance.todayGuildRank.myScore);
			}
			else {
				dungeonRankHelper.Invalidate(GuildData.Instance.yesterdayGuildRank.myScore);
			}

			// The list is rebuilt after curTabIndex changes, so OnGetRankCount and OnUpdateRank
			// read the newly fetched day.
			rankListView.Init();
		});
	}

	public void HideWindow()
	{
		gameObject.SetActive(false);
	}

	private void OnUpdateRank(int index, GameObject go)
	{
		DungeonRankHelper helper = go.GetComponent<DungeonRankHelper>();
		if (curTabIndex == 0) {
			helper.Invalidate(GuildData.Instance.todayGuildRank.guildList[index]);
		}
		else {
			helper.Invalidate(GuildData.Instance.yesterdayGuildRank.guildList[index]);
		}
	}

	private int OnGetRankCount()
	{
		if (curTabIndex == 0) {
			return GuildData.Instance.todayGuildRank.guildList.Count;
		}
		else {
			return GuildData.Instance.yesterdayGuildRank.guildList.Count;
		}
	}

	#region Button Event

	public void TabButtonClick(string _index)
	{
		int index = int.Parse(_index);
		// Clicking the tab that already reports active does nothing; any other tab goes through
		// ShowWindow again and refetches.
		if(tabButton[index].IsActive())
			return;

		ShowWindow(index);
	}

	public void CloseButtonClick()
	{
		HideWindow();
	}

	#endregion
}
