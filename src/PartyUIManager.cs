using UnityEngine;

// Holds the party search, room, create and invite windows of the open-world party mode.
public class PartyUIManager : BaseUIManager<PartyUIManager>, IBaseUI
{
	public PartySearchWindow SearchWindow;
	public PartyRoomWindow RoomWindow;
	public PartyCreatePopup CreatePopup;
	public PartyInvitePopup InvitePopup;

	public void Init()
	{
		Transform tran = transform;

		// Children are found by name; a renamed child makes Find return null and this throws.
		SearchWindow = tran.Find("PartySearchWindow").GetComponent<PartySearchWindow>();
		RoomWindow = tran.Find("PartyRoomWindow").GetComponent<PartyRoomWindow>();
		CreatePopup = tran.Find("PartyCreatePopup").GetComponent<PartyCreatePopup>();
		InvitePopup = tran.Find("PartyInvitePopup").GetComponent<PartyInvitePopup>();

		SearchWindow.Init();
		RoomWindow.Init();
		CreatePopup.Init();
		InvitePopup.Init();
	}

	public void DestroyUI()
	{
		// Cleared before Destroy so the singleton no longer refers to this object.
		_instance = null;
		Destroy(gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{
		DestroyForNextScene();
	}
}
