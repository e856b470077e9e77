/*
 * A yes/no prompt: ShowPopup stores the callback, activates the window and sets its text, and each
 * button passes true or false to that callback before hiding the window.
 */
using System;

using UnityEngine;

using Script.Data.Enum;

public class RequestBattleWindow : MonoBehaviour 
{
	private System.Action<bool> CallBack;

	private UILabel InfoLab;

	bool isAwake = false;
	void Awake()
	{
		if (isAwake)
			return;

		isAwake = true;
		InfoLab = transform.Find("Info").GetComponent<UILabel>();
	}

	public void ShowPopup(string info, System.Action<bool> callback)
	{
		if (!this.isAwake)
			Awake();

		this.CallBack = callback;

		this.gameObject.SetActive(true);

		this.InfoLab.text = info;
		    
	}

	public void YesButtonClick()
	{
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
