/*
 * Owns the 5v5 battle window. Init finds the child Battl6Window, and DestoryUI clears the
 * singleton, optionally refreshes the combat notice, and destroys the object.
 */
using UnityEngine;

public class Battle6UIManager : BaseUIManager<Battle6UIManager>, IBaseUI {
	public Battl6Window battl6Window;

	public void Init() {
		battl6Window = transform.Find("Battl6Window").GetComponent<Battl6Window>();
	}

	public void DestoryUI(bool isLobby) {
		_instance = null;
		if(isLobby)
			TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Combat6);
		Destroy(gameObject);
	}

	void IBaseUI.DestroyForNextScene() {
		DestroyForNextScene();
	}
}
