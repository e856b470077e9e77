/*
 * Holds the six-seat window and the hero and pet IDs it reads as the current selection. DestoryUI
 * clears the singleton, refreshes the top-menu notice and destroys the object.
 */
using UnityEngine;

public class Seat6UIManager : BaseUIManager<Seat6UIManager>, IBaseUI {

	public Seat6Window seat6Window;

	public int SelectHeroID = 0;
	public int SelectPetID = 0;

	#region Interface
	
	public void Init()
	{
		seat6Window = transform.Find("Seat6Window").GetComponent<Seat6Window>();
	}
	
	public void DestoryUI()
	{
		_instance = null;
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Seat6);
		Destroy(gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{ 
		DestroyForNextScene();
	}

	#endregion
}
