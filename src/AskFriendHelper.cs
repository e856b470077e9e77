/*
 * Drives one row in a list of friend requests. FriendInit fills the icon and label from a
 * RequestFriendData, and both button handlers send that same data to the server. Visit fetches the
 * player's level, guild and heroes, then opens the visit window. Cancel withdraws the request by
 * its requestId and, on success, drops the entry from askFriendList and redraws the list.
 * FriendInit must run before either button is pressed, because both handlers read friendData.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Sfs2X.Entities.Data;
using UnityEngine;

public class AskFriendHelper : MonoBehaviour {
	bool isAwake;
	RequestFriendData friendData;

	UITexture iconTex;
	UILabel nameLab;

	LocalizeHelper localHelper;
	/// <summary>
	/// The isAwake guard lets FriendInit run this setup itself when it is called before Unity has
	/// awakened the object. It also stops a second pass from looking up the children again.
	/// </summary>
	void Awake() {
		if (isAwake) {
			return;
		}
		isAwake = true;
		iconTex = transform.Find("Icon/Texture").GetComponent<UITexture>();
		nameLab = transform.Find("Name").GetComponent<UILabel>();

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void FriendInit(RequestFriendData data) {
		if (!isAwake) { Awake(); }
		friendData = data;
		iconTex.ItemIcon(friendData.leaderId);
		// For level 12 the label reads "Lv.12 ", then the title name looked up from titleId, then
		// the player name.
		nameLab.text = string.Format("Lv.{0} {1} {2}", friendData.level, ReputationDataHelper.Instance.GetName(friendData.titleId), friendData.name);
	}

	void RespondToFriendAskUI() {
		FriendShipDataHelper.Instance.askFriendList.Remove(friendData);
		BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.RefrashAskFriend();
	}

	public void VisitButtonClick() {
		SFSObject sfso = SFSObject.NewInstance();
		sfso.PutInt("1", friendData.userId);
		sfso.PutByte("2", (byte)1);
		Protocol.GetPlayInfo.Send(sfso, (isSuccess, sfsObject, code, result) => {
			if (isSuccess) {
				VisitUserData vicUser = new VisitUserData();
				Hero[] heroArr = new Hero[3];
				ISFSArray list = sfsObject.GetSFSArray("1");
				// Hero slots are filled in reply order from array "1", and any slot the reply
				// leaves out stays null.
				heroArr[0] = null; heroArr[1] = null; heroArr[2] = null;
				for (int i = 0; i < list.Count; i++) {
					ISFSObject hero = list.GetSFSObject(i);
					heroArr[i] = new Hero();
					heroArr[i].ID = hero.GetInt("1");
					heroArr[i].curGrade = hero.GetByte("2");
					heroArr[i].curLevel = hero.GetByte("3");
					heroArr[i].curStrength = hero.GetByte("4");
					heroArr[i].curTranscend = hero.GetByte("5");
					heroArr[i].NetID = hero.GetInt("6");
					heroArr[i].SetHeroData((int)heroArr[i].ID);
					heroArr[i].RenewBasicStat();
				}
				vicUser.hero = heroArr;
				vicUser.level = sfsObject.GetInt("2");
				vicUser.vipLevel = sfsObject.GetByte("3");
				vicUser.guildName = sfsObject.GetUtfString("4");
				vicUser.fightPoint = sfsObject.GetInt("5");
				// Icon, name and user id come from the local request data, not from the reply.
				vicUser.iconId = friendData.leaderId;
				vicUser.name = friendData.name;
				vicUser.uid = friendData.userId;
				BaseUIManager<VisitUIManager>.Instance.visitWindow.ShowWindow(vicUser, true);
			}
		});
	}
	public void CancelAskButtonClick() {
		SFSObject sfso = SFSObject.NewInstance();
		sfso.PutInt("1", friendData.requestId);
		Protocol.CancleFriendRequest.Send(sfso, (isSuccess, sfsObject, code, result) => {
			if (isSuccess) {
				RespondToFriendAskUI();
			} else {
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}
}
