/*
 * Holds the seat window and the selected hero and pet ids for the Seat3 screen. Destory tears it
 * down by clearing the singleton, refreshing the top menu notice, destroying any team buff UI and
 * then its own object.
 */
using UnityEngine;

public class Seat3UIManeger : BaseUIManager<Seat3UIManeger>, IBaseUI
{
	public Seat3Window seatWindow;

	public int SelectHeroID;
	public int SelectPetID;

	public void Init()
	{
		this.seatWindow = this.transform.GetComponentInChildren<Seat3Window>();
	}

	public void Destory()
	{
		Seat3UIManeger._instance = null;

		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Seat3);

		if (TeamBuffUIManager.IsInstance)
			TeamBuffUIManager.Instance.DestroyUI();

		Destroy(this.gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{
		this.DestroyForNextScene();
	}
}
