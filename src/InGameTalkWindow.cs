/*
 * Shows a timed dialogue bar at the bottom of the screen for one talk entry. Init caches the child
 * widgets and must run before ShowWindow. ShowWindow clears any earlier talk, fills the icon, name
 * and message from the talk data, shows the bar, optionally starts the talk sound and starts a
 * coroutine that hides the bar after data.duration seconds. HideWindow stops the sound and every
 * coroutine on this component, so an earlier talk's pending auto-hide cannot close a newer one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Script.Data.Enum;
using UniRx;

public class InGameTalkWindow : MonoBehaviour
{
	private GameObject windowObj;

	private UITexture iconTex;
	private UILabel nameLab;
	private UILabel msgLab;
	private TypewriterEffect msgEffect;

	private CutSceneTalkHelper data;

	public void Init()
	{
		var trans = transform;
		windowObj = trans.Find("Bottom").gameObject;
		iconTex = trans.Find("Bottom/Profile/Icon").GetComponent<UITexture>();
		nameLab = trans.Find("Bottom/Profile/Name").GetComponent<UILabel>();
		msgLab = trans.Find("Bottom/Msg/Label").GetComponent<UILabel>();
		msgEffect = msgLab.GetComponent<TypewriterEffect>();
	}

	public void ShowWindow(CutSceneTalkHelper talk, bool playSound = true)
	{
		// Hiding first cancels the previous talk's timer and sound, so back-to-back talks each get
		// their full duration.
		HideWindow();

		data = talk;
		Invalidate();
		windowObj.SetActive(true);

		if (playSound) {
			SoundManager.Instance.PlayEffect("Sound_talk", 1f, false);
		}

		StartCoroutine(C_ShowTalkWindow());
	}

	public void HideWindow()
	{
		SoundManager.Instance.StopEffect("Sound_talk");

		StopAllCoroutines();
		this.windowObj.SetActive(false);
	}

	/// <summary>
	/// Stops only the sound; the bar stays up until its timer runs out.
	/// </summary>
	public void MessageComplete()
	{
		SoundManager.Instance.StopEffect("Sound_talk");
	}

	private void Invalidate()
	{
		msgLab.text = string.Empty;
		// The text is cleared and the typewriter reset before new text is set, so the effect
		// replays from the first character.
		msgEffect.ResetToBeginning();

		// A hero line shows the player's leader hero icon and the user's nickname; any other line
		// uses nameIndex as both the icon id and the word key.
		if (this.data.isHero)
		{
			iconTex.ItemIcon((int)HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID).ID);
			nameLab.text = GameDataManager.Instance.userInfo.NicName;
			msgLab.text = LocalizationData.Instance.GetString(this.data.messageIndex);
		}
		else
		{
			iconTex.ItemIcon(this.data.nameIndex);
			nameLab.text = LocalizationData.Instance.GetWord(this.data.nameIndex);
			msgLab.text = LocalizationData.Instance.GetString(this.data.messageIndex);
		}
	}

	private IEnumerator C_ShowTalkWindow()
	{
		yield return new WaitForSeconds(this.data.duration);
		HideWindow();
	}
}
