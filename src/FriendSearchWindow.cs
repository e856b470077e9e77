/*
 * A yes/no popup showing one recommended friend's icon, title-prefixed name and battle point. Each
 * button passes its answer to the stored callback, then hides the popup.
 */
using SealServerCommon.DataWraper.Friend;
using System;
using UnityEngine;

public class FriendSearchWindow : MonoBehaviour {
	Action<bool> CallBack;

	UILabel TitelLab;
	UILabel InfoLab;

	UITexture iconTex;
	UILabel nameLab;
	UILabel fightPointLab;

	bool isAwake;

	void Awake() {
		if (isAwake) {
			return;
		}
		isAwake = true;
		TitelLab = transform.Find("Title").GetComponent<UILabel>();
		InfoLab = transform.Find("Info").GetComponent<UILabel>();

		iconTex = transform.Find("Friend/Icon/Texture").GetComponent<UITexture>();
		nameLab = transform.Find("Friend/Name").GetComponent<UILabel>();
		fightPointLab = transform.Find("Friend/FigthPoint/Label").GetComponent<UILabel>();
	}

	public void ShowPopup(string title, string info, RecommendedFriendWrapper data, Action<bool> callback) {
		// Awake is called here when the popup opens from an inactive state, so the labels are
		// found before use.
		if (!isAwake) { this.Awake(); }

		CallBack = callback;
		gameObject.SetActive(true);
		TitelLab.text = title;
		InfoLab.text = info;

		iconTex.ItemIcon(data.LeaderHeroId);
		// The name line is the title name looked up from TitleId, a space, then the player name.
		nameLab.text = string.Format("{0} {1}", ReputationDataHelper.Instance.GetName(data.TitleId), data.Name);
		fightPointLab.text = data.BattlePoint.ToString();
	}

	public void YesButtonClick() {
		if (CallBack != null)
			CallBack(true);

		Hide();
	}

	public void NoButtonClick() {
		if (CallBack != null)
			CallBack(false);

		Hide();
	}

	void Hide() {
		gameObject.SetActive(false);
	}
}
