/*
 * Shows the quest-clear popup with the current quest's name. When its reward button is pressed, it
 * sends the player to the quest list: in the two town scenes it closes open level-up windows and
 * all UI before pressing the town's quest button, and in any other scene it calls the battle pause
 * window's GoQuest. Init must run first, because ShowPopup and Invalidate use the label and
 * LocalizeHelper it caches.
 */
using UI.Helper;
using UnityEngine;

public class QuestClearPopup : MonoBehaviour
{
	private UILabel nameLab;

	private LocalizeHelper localHelper;

	public void Init()
	{
		nameLab = transform.Find("Bottom/Name").GetComponent<UILabel>();
		localHelper = GetComponent<LocalizeHelper>();
	}

	public void ShowPopup()
	{
		SoundManager.Instance.PlayEffect("Sound_Popup");

		// The tutorial mask is turned off while the popup is up and turned back on at the end of
		// RewardButtonClick.
		if (Globals.isUITutorial && BaseUIManager<TutorialUIManager>.IsInstance)
			BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.SetActiveMask(false);

		this.gameObject.SetActive(true);
		Invalidate();

		this.localHelper.Localize();
	}

	public void HidePopup()
	{
		this.gameObject.SetActive(false);
	}

	private void Invalidate()
	{
		// Word 85049 is used as a format string, and the current quest's localized name fills its
		// placeholder.
		nameLab.text = string.Format(LocalizationData.Instance.GetWord(85049), LocalizationData.Instance.GetString(QuestDataHelper.Instance.curQuest.index));
	}

	private void CloseEvent()
	{
		this.gameObject.SetActive(false);
	}

	public void RewardButtonClick()
	{
        GameManager.Instance.pauseBack = false;

		this.gameObject.SetActive(false);

        if (BaseUIManager<FishingUIManager>.IsInstance)
            BaseUIManager<FishingUIManager>.Instance.fishingWindow.TownButton();

        // Only these two town scenes take the town path; every other scene goes through
        // BattleUIManager's pause window.
        if (GameManager.Instance.CurrentScene == SceneType.guildtown_RE || GameManager.Instance.CurrentScene == SceneType.Lobby_Town_RE)
        {
			if (BaseUIManager<PopupUIManager>.Instance.teamBuffLevelUpWindow.gameObject.activeSelf)
				BaseUIManager<PopupUIManager>.Instance.teamBuffLevelUpWindow.YesButtonClick();
			
			if (BaseUIManager<PopupUIManager>.Instance.skillLevelUpWindow.gameObject.activeSelf)
				BaseUIManager<PopupUIManager>.Instance.skillLevelUpWindow.CloseButton();

			Extensions.DestryAllUI();
            TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
            TownUIManager.Instance.townWindow.QuestButtonClick();
        }
        else
        {
			BattleUIManager.Instance.pauseWindow.GoQuest();
        }

		if (Globals.isUITutorial && BaseUIManager<TutorialUIManager>.IsInstance)
			BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.SetActiveMask(true);
	}

	public void CloseButtonClick()
	{
		HidePopup();
	}
}
