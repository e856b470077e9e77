using UnityEngine;

/// <summary>
/// In-battle pause: stops game time while open and lets the player resume, retreat to town or
/// leave for the quest screen.
/// </summary>
public class PauseWindow : MonoBehaviour
{
	public void Init()
	{
		gameObject.SetActive(false);
	}

	public void ShowWindow()
	{
		if (gameObject.activeSelf)
			return;

		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
		NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);
		gameObject.SetActive(true);
		Extensions.ChangeTimeScaleZero();
	}

	private void CloseEvent()
	{
		gameObject.SetActive(false);
		NonCreateSingleton<GameManager>.Instance.RenewGameSpeed(true);
	}

	public void ContinueButtonClick()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI();
	}

	public void RetreatButtonClick()
	{
		Leave(OnUIType.None);
	}

	public void GoQuest()
	{
		Leave(OnUIType.Quest);
	}

	// A multi dungeon leaves its room inside GoTown; a single battle is cancelled on the server
	// first and goes to town from the reply.
	private void Leave(OnUIType type)
	{
		NonCreateSingleton<GameManager>.Instance.StopStageRepeat();

		if (Globals.IsMultiDungeon)
		{
			BattleUIManager.Instance.GoTown(type);
			return;
		}

		if (type == OnUIType.Quest)
			Protocol.ServerCallbackEvent = BattleUIManager.Instance.GoQuest;
		else
			Protocol.ServerCallbackEvent = BattleUIManager.Instance.GoTown;
		Protocol.CancelDungeon.Send(null);
	}
}
