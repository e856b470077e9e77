using UnityEngine;

// In-battle pause: stops game time while open; from it the player leaves for the quest screen.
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

	// A multi dungeon leaves its room inside GoTown; a single battle is cancelled on the server
	// first and goes to the quest screen from the reply.
	public void GoQuest()
	{
		NonCreateSingleton<GameManager>.Instance.StopStageRepeat();

		if (Globals.IsMultiDungeon)
		{
			BattleUIManager.Instance.GoTown(OnUIType.Quest);
			return;
		}

		Protocol.ServerCallbackEvent = BattleUIManager.Instance.GoQuest;
		Protocol.CancelDungeon.Send(null);
	}
}
