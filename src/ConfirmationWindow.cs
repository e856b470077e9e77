/*
 * Shows a titled message popup: ShowPopup runs the label setup if needed, stores an optional
 * callback and registers CloseEvent with GameManager, and CloseEvent runs that callback before
 * hiding.
 */
using UnityEngine;
using UI.Helper;

public class ConfirmationWindow : MonoBehaviour {
	System.Action CallBack;
	UILabel TitelLab;
	UILabel InfoLab;
	bool isAwake;

	void Awake()
	{
		// Unity does not run Awake on an inactive object, so ShowPopup calls it directly, and the
		// flag keeps the lookups from running twice.
		if(isAwake)return;
		isAwake = true;
		TitelLab = transform.Find("Title").GetComponent<UILabel>();
		InfoLab = transform.Find("Info").GetComponent<UILabel>();
	}

	public void ShowPopup(string title, string info, UIWidget.Pivot pivot = UIWidget.Pivot.Center, System.Action callback = null)
	{
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup_Warring", 1f, false, false, false);
		if(!isAwake)Awake();
		GameManager.Instance.AddUI(CloseEvent);
		CallBack = callback;
		gameObject.SetActive(true);
		InfoLab.pivot = pivot;
		TitelLab.text = title;
		InfoLab.text = info;
	}

	public void YesButtonClick()
	{
		GameManager.Instance.BackUI();
	}

	void CloseEvent()
	{
		if(CallBack != null) CallBack();
		Hide ();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

}
