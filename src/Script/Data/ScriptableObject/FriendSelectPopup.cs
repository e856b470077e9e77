using System.Collections.Generic;
using Com.Prinovan.TownMini;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Script.Data.ScriptableObject
{
	// Lists the friends whose leader hero can be taken into a stage.
	public class FriendSelectPopup : MonoBehaviour
	{
		public CUIListView friendListView;

		private List<HelpFriendData> friendList = new List<HelpFriendData>();
		private bool isInit;

		/// <summary>
		/// Hooks up the list view callbacks only once, although ShowPopup calls this every time it
		/// opens.
		/// </summary>
		private void Init()
		{
			if (isInit)
				return;
			isInit = true;

			friendListView.OnUpdateItem = OnUpdateFriend;
			friendListView.OnGetItemCount = OnGetFriendCount;
		}

		// "1" 1 asks for the normal (not siege) list.
		public void ShowPopup()
		{
			Init();

			ISFSObject sendData = SFSObject.NewInstance();
			sendData.PutByte("1", 1);
			Protocol.GetSimpleFriendList.Send(sendData, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
			{
				if (isSuccess)
				{
					// The old list is cleared only on success, so a failed request leaves the last
					// list in place.
					friendList.Clear();
					// Reply "1" holds one entry per friend: "1" user id, "2" name, "3" leader hero
					// id.
					ISFSArray arr = sfsObject.GetSFSArray("1");
					for (int i = 0; i < arr.Count; i++)
					{
						ISFSObject obj = arr.GetSFSObject(i);
						HelpFriendData friend = new HelpFriendData();
						friend.userId = obj.GetInt("1");
						friend.name = obj.GetUtfString("2");
						friend.heroId = obj.GetInt("3");
						friendList.Add(friend);
					}

					NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
					// Hide is registered with GameManager before the popup shows, so BackUI in
					// SelectFriend can close it.
					NonCreateSingleton<GameManager>.Instance.AddUI(Hide);
					gameObject.SetActive(true);
					// The view is built only after friendList is filled, because OnGetFriendCount
					// reads its count.
					friendListView.Init(true);
				}
				else
				{
					// On failure the popup is never shown.
					LocalizationData.Instance.GetSeverErrorToString(code, result);
				}
			});
		}

		private void Hide()
		{
			gameObject.SetActive(false);
		}

		// The friend's leader hero goes with the stage's team (EnterDungeon's "3"); the stage info
		// shows it once this popup is closed.
		public void SelectFriend(HelpFriendData friend)
		{
			// The pick is stored globally before the popup closes, so Invalidate_StageInfo below
			// sees it.
			Globals.selectedFriend = friend;
			NonCreateSingleton<GameManager>.Instance.BackUI();
			BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.Invalidate_StageInfo();
		}

		private void OnUpdateFriend(int index, GameObject go)
		{
			go.GetComponent<FriendSelectSlot>().Invalidate(friendList[index]);
		}

		private int OnGetFriendCount()
		{
			return friendList.Count;
		}
	}

	public class FriendSelectSlot : MonoBehaviour
	{
		private UITexture iconTex;
		private UISprite backSpr;
		private UILabel nameLab;
		private UILabel fightPointLab;
		private HelpFriendData data;

		/// <summary>
		/// Child widgets are looked up on first use only and reused after that. data.heroId must be
		/// a key in heroDic.
		/// </summary>
		public void Invalidate(HelpFriendData data)
		{
			this.data = data;
			if (iconTex == null)
			{
				Transform t = transform;
				iconTex = t.Find("Icon").GetComponent<UITexture>();
				backSpr = t.Find("Icon/Back").GetComponent<UISprite>();
				nameLab = t.Find("Name").GetComponent<UILabel>();
				fightPointLab = t.Find("FightPoint").GetComponent<UILabel>();
			}

			iconTex.ItemIcon(data.heroId);
			backSpr.GradeBackIcon(HeroDataHelper.Instance.heroDic[data.heroId].grade);
			nameLab.text = data.name;
			fightPointLab.text = HeroDataHelper.Instance.heroDic[data.heroId].fightPoint.ToString();
		}

		public void SlotButtonClick()
		{
			// The slot reaches the popup through its parents, so it must sit under a
			// FriendSelectPopup.
			GetComponentInParent<FriendSelectPopup>().SelectFriend(data);
		}
	}
}
