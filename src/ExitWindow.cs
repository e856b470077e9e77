/*
 * Confirm-quit popup that pauses the game while open. ShowPopup saves Time.timeScale and sets it
 * to 0; Hide puts it back. Yes logs an event and kills the process.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public class ExitWindow : MonoBehaviour
{
	private float teamTimeScale;

	public void ShowPopup()
	{
		this.teamTimeScale = Time.timeScale;
		0f.ChangeTimeScale(false);
		GameManager.Instance.AddUI(new Action(this.Hide), false);
		SoundManager.Instance.PlayEffect("Sound_Popup_Warring", 1f, false, false, false);
		base.gameObject.SetActive(true);
	}

	public void YesButtonClick()
	{
		AdbrixManager.Instance.FirstTimeExperience("LogOutGame");
		// Ends the process at once, skipping normal shutdown.
		Process.GetCurrentProcess().Kill();
	}

	public void NoButtonClick()
	{
		GameManager.Instance.BackUI(true);
	}

	private void Hide()
	{
		base.gameObject.SetActive(false);
		this.teamTimeScale.ChangeTimeScale(false);
	}
}
