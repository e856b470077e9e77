using UnityEngine;

namespace Script.Management
{
	// Shows when the stage auto-repeat stops: never, on a reward, or at hero max level.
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

		// The toggle that is on is the repeat type that StageInfoPopup.GameStartButton(true) starts.
		public void SetRepeatType()
		{
			for (int i = 0; i < typeToggle.Length; i++)
				if (typeToggle[i].value)
					NonCreateSingleton<GameManager>.Instance.curRepeatType = (AutoRepeatType)i;
		}

		private void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
