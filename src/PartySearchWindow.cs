using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

// Lists the open party rooms of the current open-world dungeon, with the hero the player will
// bring.
public class PartySearchWindow : MonoBehaviour
{
	public CUIListView roomListView;

	private UITexture heroTex;
	private UILabel heroFightPointLab;

	private List<PartyRoomInfo> roomList = new List<PartyRoomInfo>();

	public void Init()
	{
		Transform tran = transform;

		heroTex = tran.Find("Hero/Icon").GetComponent<UITexture>();
		heroFightPointLab = tran.Find("Hero/FightPoint").GetComponent<UILabel>();

		// The list view reads rows through these callbacks, so they are set before RenewWindow
		// calls roomListView.Init.
		roomListView.OnUpdateItem = OnUpdateRoom;
		roomListView.OnGetItemCount = OnGetRoomCount;

		// Starts hidden until ShowWindow.
		gameObject.SetActive(false);
	}

	public void ShowWindow()
	{
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
		// Closing destroys the whole party UI, not just this window.
		NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);

		gameObject.SetActive(true);

		// The leader hero is preselected on every open.
		ChangeHero((int)GameDataManager.Instance.userInfo.LeaderID);
		RenewWindow();
	}

	private void CloseEvent()
	{
		BaseUIManager<PartyUIManager>.Instance.DestroyUI();
	}

	// The reply's "1" holds the rooms in the same layout as PartyRoomJoin's room object.
	public void RenewWindow()
	{
		ISFSObject sendData = SFSObject.NewInstance();
		sendData.PutInt("1", Globals.openWorldDungeonIndex);

		Protocol.PartyRoomList.Send(sendData, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
		{
			if (isSuccess)
			{
				// Cleared only on success, so a failed reply leaves the last rooms listed.
				roomList.Clear();
				ISFSArray rooms = sfsObject.GetSFSArray("1");
				for (int i = 0; i < rooms.Count; i++)
				{
					ISFSObject info = rooms.GetSFSObject(i);
					roomList.Add(new PartyRoomInfo(info.GetInt("1"), info.GetInt("2"), info.GetInt("3"), info.GetUtfString("4"), info.GetInt("5"), info.GetInt("6"), info.GetBool("7"), info.GetByte("8")));
				}
				roomListView.Init(true);
			}
			else
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}

	public void ChangeHero(int heroNetId)
	{
		NonCreateSingleton<MultiManager>.Instance.selectedHeroNetId = heroNetId;

		Hero hero = HeroDataHelper.Instance.GetHero(heroNetId);
		heroTex.ItemIcon((int)hero.ID);
		// Group separators, e.g. 12345 shows as "12,345" under an English culture.
		heroFightPointLab.text = string.Format("{0:n0}", (int)hero.FightPoint);
	}

	private void OnUpdateRoom(int index, GameObject go)
	{
		// index comes from the list view and stays below OnGetRoomCount.
		go.GetComponent<PartyRoomHelper>().Invalidate(roomList[index]);
	}

	private int OnGetRoomCount()
	{
		return roomList.Count;
	}
}
