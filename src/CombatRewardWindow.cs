/*
 * A window that starts hidden and is shown or hidden by toggling its own GameObject.
 */
using UnityEngine;

public class CombatRewardWindow: MonoBehaviour
{


	void Awake()
	{
		HideWindow();
	}

	public void ShowWindow()
	{
		gameObject.SetActive(true);
	}

	public void HideWindow()
	{
		gameObject.SetActive(false);
	}

	public void CloseButtonClick()
	{
		HideWindow();
	}
}
