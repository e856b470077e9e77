/*
 * A confirmation popup that sets a title, stores a callback and, on the yes button, calls it with
 * true before hiding itself.
 */
using System;
using UnityEngine;

public class FriendRewardWindow : MonoBehaviour {
	Action<bool> CallBack;

	UILabel TitelLab;
	UILabel InfoLab;

	bool isAwake;

	void Awake() {
		if (isAwake) {
			return;
		}
		isAwake = true;
		TitelLab = transform.Find("Title").GetComponent<UILabel>();
	}

	public void ShowPopup(string title, Action<bool> callback) {
		// Setup runs here when the popup opens from an inactive, never-awakened object.
		if (!isAwake) { this.Awake(); }

		CallBack = callback;
		gameObject.SetActive(true);
		TitelLab.text = title;
	}

	public void YesButtonClick() {
		if (CallBack != null)
			CallBack(true);

		Hide();
	}

	void Hide() {
		gameObject.SetActive(false);
	}
}
