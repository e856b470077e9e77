/*
 * Shows a PvP tier help popup. Init caches an info label and seven score/name label pairs;
 * ShowWindow registers CloseEvent, fills the text from tooltip lines and tier data, then
 * localizes.
 */
using UnityEngine;

public class BattleHelpWindow : MonoBehaviour {
	private UILabel infoLab;
	private LocalizeHelper localHelper;

	private UILabel[] scoreLabs = new UILabel[7];
	private UILabel[] nameLabs = new UILabel[7];

	public void Init() {
		Transform t;
		t = transform.Find("ScrollBack/Scroll/Label");
		infoLab = t.GetComponent<UILabel>();
		for(int i = 0; i < 7; ++i) {
			t = transform.Find(string.Format("Tier/Grid/{0}/Score", i));
			scoreLabs[i] = t.GetComponent<UILabel>();
			t = transform.Find(string.Format("Tier/Grid/{0}/Name", i));
			nameLabs[i] = t.GetComponent<UILabel>();
		}
		localHelper = GetComponent<LocalizeHelper>();
	}
	
	public void ShowWindow() {
		GameManager.Instance.AddUI(CloseEvent);
		gameObject.SetActive(true);

		ToolTipWord _word = LocalizationData.Instance.GetToolTipWord(73004);
		infoLab.text = string.Empty;

		PvPTierInfo _info;
		for(int i = 0; i < _word.count; ++i) {
			infoLab.text += _word.info[i] + "\n";
		}

		// Row i shows tier i + 1, so pvpTierDic must hold keys 1 through 7; a minScore of 1200
		// appears as "1200P".
		for(int i = 0; i < 7; ++i) {
			_info = PvPTierDataHelper.Instance.pvpTierDic[i + 1];
			scoreLabs[i].text = string.Format("{0}P", _info.minScore);
			nameLabs[i].text = Extensions.GetTierName((TierType)(i + 1));
		}
		localHelper.Localize();
	}

	private void CloseEvent() {
		gameObject.SetActive(false);
	}

	public void CancelButtonClick() {
		GameManager.Instance.BackUI();
	}
}
