using UnityEngine;

namespace Script.Management
{
	/// <summary>
	/// Picks when the stage auto-repeat stops (never, on a reward, or at hero max level) and then
	/// starts the stage in repeat mode.
	/// </summary>
	public class AutoRepeatPopup : MonoBehaviour
	{
		private UIToggle[] typeToggle = new UIToggle[3];
		private bool isInit;

		private void Init()
		{
			if (isInit)
				return;
			isInit = true;

			for (int i = 0; i < typeToggle.Length; i++)
				typeToggle[i] = transform.Find(string.Format("Type/{0}", i)).GetComponent<UIToggle>();
		}

		public void ShowPopup()
		{
			Init();
			NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
			NonCreateSingleton<GameManager>.Instance.AddUI(Hide);
			gameObject.SetActive(true);

			for (int i = 0; i < typeToggle.Length; i++)
				typeToggle[i].value = i == (int)NonCreateSingleton<GameManager>.Instance.curRepeatType;
		}

		private void Hide()
		{
			gameObject.SetActive(false);
		}

		public void StartButtonClick()
		{
			for (int i = 0; i < typeToggle.Length; i++)
			{
				if (typeToggle[i].value)
					NonCreateSingleton<GameManager>.Instance.curRepeatType = (AutoRepeatType)i;
			}

			NonCreateSingleton<GameManager>.Instance.BackUI();
			GetComponentInParent<StageInfoPopup>().GameStartButton(true);
		}

		public void CloseButtonClick()
		{
			NonCreateSingleton<GameManager>.Instance.BackUI();
		}
	}
}
