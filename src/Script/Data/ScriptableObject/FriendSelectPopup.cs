using System.Collections.Generic;
using Com.Prinovan.TownMini;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Script.Data.ScriptableObject
{
	/// <summary>
	/// Lists the friends whose leader hero can be taken into a stage; the choice is kept in
	/// Globals.selectedFriend and shown by the stage info popup.
	/// </summary>
	public class FriendSelectPopup : MonoBehaviour
	{
		public CUIListView friendListView;

		private List<HelpFriendData> friendList = new List<HelpFriendData>();
		private bool isInit;

		private void Init()
		{
			if (isInit)
				return;
			isInit = true;

			friendListView.OnUpdateItem = OnUpdateFriend;
			friendListView.OnGetItemCount = OnGetFriendCount;
		}

		/// <summary>
		/// Sends "1" 1 for the normal (not siege) list; the reply's "1" holds
		/// {"1" user id, "2" name, "3" leader hero id}.
		/// </summary>
		public void ShowPopup()
		{
			Init();

			ISFSObject sendData = SFSObject.NewInstance();
			sendData.PutByte("1", 1);
			Protocol.GetSimpleFriendList.Send(sendData, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
			{
				if (isSuccess)
				{
					friendList.Clear();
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
					NonCreateSingleton<GameManager>.Instance.AddUI(Hide);
					gameObject.SetActive(true);
					friendListView.Init(true);
				}
				else
				{
					LocalizationData.Instance.GetSeverErrorToString(code, result);
				}
			});
		}

		private void Hide()
		{
			gameObject.SetActive(false);
		}

		private void OnUpdateFriend(int index, GameObject go)
		{
			go.GetComponent<FriendSelectSlot>().Invalidate(this, friendList[index]);
		}

		private int OnGetFriendCount()
		{
			return friendList.Count;
		}

		public void Select(HelpFriendData friend)
		{
			Globals.selectedFriend = friend;
			NonCreateSingleton<GameManager>.Instance.BackUI();
			BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.Invalidate_StageInfo();
		}

		public void CloseButtonClick()
		{
			NonCreateSingleton<GameManager>.Instance.BackUI();
		}
	}

	/// <summary>
	/// One friend row of the FriendSelectPopup.
	/// </summary>
	public class FriendSelectSlot : MonoBehaviour
	{
		private UITexture iconTex;
		private UISprite backSpr;
		private UILabel nameLab;
		private UILabel fightPointLab;
		private FriendSelectPopup popup;
		private HelpFriendData data;

		public void Invalidate(FriendSelectPopup popup, HelpFriendData data)
		{
			if (iconTex == null)
			{
				Transform t = transform;
				iconTex = t.Find("Icon").GetComponent<UITexture>();
				backSpr = t.Find("Icon/Back").GetComponent<UISprite>();
				nameLab = t.Find("Name").GetComponent<UILabel>();
				fightPointLab = t.Find("FightPoint").GetComponent<UILabel>();
			}

			this.popup = popup;
			this.data = data;

			iconTex.ItemIcon(data.heroId);
			backSpr.GradeBackIcon(HeroDataHelper.Instance.heroDic[data.heroId].grade);
			nameLab.text = data.name;
			fightPointLab.text = HeroDataHelper.Instance.heroDic[data.heroId].fightPoint.ToString();
		}

		public void SelectButtonClick()
		{
			popup.Select(data);
		}
	}
}
