/*
 * A yes/no prompt that shows an info text, passes the choice to the callback given to ShowPopup,
 * and then hides itself.
 */
using System;

using UnityEngine;

using Script.Data.Enum;

public class RequestBattleConnectWindow : MonoBehaviour
{
	private System.Action<bool> CallBack;

	private UILabel InfoLab;

	bool isAwake = false;
	void Awake()
	{
		if (this.isAwake)
			return;

		this.isAwake = true;
		InfoLab = transform.Find("Info").GetComponent<UILabel>();
	}

	public void ShowPopup(string info, System.Action<bool> callback)
	{
		if (!this.isAwake)
			Awake();

		// Each ShowPopup replaces the callback, so only the latest caller gets the answer.
		CallBack = callback;

		gameObject.SetActive(true);

		InfoLab.text = info;
		    
	}

	public void YesButtonClick()
	{
		// A null callback is allowed; the popup still hides.
		if (CallBack != null)
			CallBack(true);

		Hide();
	}

	public void NoButtonClick()
	{
		if (CallBack != null)
			CallBack(false);

		Hide();
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}

}
