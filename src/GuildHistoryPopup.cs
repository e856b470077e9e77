/*
 * Shows the guild history popup. Each ShowWindow requests the history from the server, rebuilds
 * historyList from the response array and reinitialises the list view, whose callbacks read
 * historyList by index. Init must run before the first show to connect those callbacks.
 */
using System.Collections.Generic;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using Shared.Common;
using UnityEngine;

public class GuildHistoryPopup : MonoBehaviour
{
	public CUIListView historyListView;

	bool buttonLock;

	List<GuildHistoryData> historyList = new List<GuildHistoryData>();

	public void Init()
	{	
		historyListView.OnUpdateItem = OnUpdateHistory;
		historyListView.OnGetItemCount = OnGetHistoryCount;
	}

	public void ShowWindow()
	{
		gameObject.SetActive(true);
		RenewWindow();
	}

	public void HideWindow()
	{
		gameObject.SetActive(false);
	}

	void RenewWindow()
	{
		Protocol.GetGuildHistory.Send(null, (isSuccess, sfsObject, code, result) => {
			if (isSuccess) {
				// The list is cleared only on success, so after a failed request the previous
				// entries remain.
				historyList.Clear();
				ISFSArray sfsArray = sfsObject.GetSFSArray("1");
				for (int i = 0; i < sfsArray.Count; i++) {
					ISFSObject data = sfsArray.GetSFSObject(i);
					GuildHistoryData temp = new GuildHistoryData();
					// The entry keys map as follows: "1" is the leader hero id, "2" the name, "3"
					// a byte converted to HistoryType and "4" a long converted to DateTime.
					temp.leaderHeroId = data.GetInt("1");
					temp.name = data.GetUtfString("2");
					temp.type = data.GetByte("3").ToEnum<HistoryType>();
					temp.time = data.GetLong("4").ToDateTime();
					historyList.Add(temp);
					temp.Log();
				}
				Invalidate();
			}
			else {
				//handle the error
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}

	#region Redraw

	void Invalidate()
	{
		historyListView.Init();
	}

	#endregion

	void OnUpdateHistory(int index, GameObject go)
	{
		HistoryHelper helper = go.GetComponent<HistoryHelper> ();
		helper.RenewSlot(historyList[index]);
	}

	private int OnGetHistoryCount()
	{ 
		return historyList.Count;
	}

	#region Button Event

	public void CloseButtonClick()
	{
		if (buttonLock) {
			return;
		}
		HideWindow();
	}

	#endregion
}
