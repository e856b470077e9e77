/*
 * ShowPopup makes this window visible by activating its GameObject.
 */
using UnityEngine;

public class PopupWindow : MonoBehaviour {
	void Start () {
	}

	void Update () {
	}

	public void ShowPopup() {
		this.gameObject.SetActive(true);
	}
}
