/*
 * Shows the outcome of an equipment upgrade, comparing the old and new strength, an experience
 * gauge and up to three stat rows. Init looks up the child widgets lazily on the first ShowPopup,
 * and closing goes through GameManager, which holds closeEvent.
 */
using System;
using UnityEngine;
using UI.Helper;

public class ConsolidationResultPopup : MonoBehaviour
{
	EquipmentIconHelper iconHelper;
	UILabel name;
	UILabel curStrength;
	UILabel nextStrength;
	UISliderExtention gage;
	UILabel lblGage;
	UIGrid statGrid;
	bool init = false;


	private void Init()
	{
		if(init) return;
		init = true;

		iconHelper = transform.Find("Icon").GetComponent<EquipmentIconHelper>();
		name = transform.Find("Name").GetComponent<UILabel>();
		curStrength = transform.Find("CurStrength").GetComponent<UILabel>();
		nextStrength = transform.Find("NextStrength").GetComponent<UILabel>();
		gage = transform.Find("Gauge/Bar").GetComponent<UISliderExtention>();
		lblGage = transform.Find("Gauge/Label").GetComponent<UILabel>();
		statGrid = transform.Find("Grid").GetComponent<UIGrid>();
	}

	public void ShowPopup(Equipment pre, Equipment next)
	{
		Init();

		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Result_Get", 1f, false, false, false);
		GameManager.Instance.AddUI(closeEvent);

		iconHelper.Invalidate(next);
		name.text = string.Format("[FFD9B2]{0}[-]", LocalizationData.Instance.GetWord(next.Data.nameCode));
		curStrength.text = string.Format("+{0}", pre.curStrength);
		nextStrength.text = string.Format("+{0}", next.curStrength);
		int need = Script.Data.Enum.BasisType.EQUIP_UPGRADE_GET_EXP.GetInt((int)next.curGrade);
		// Experience at or above five times need fills the gauge, and otherwise the remainder
		// within one step is shown; e.g. need 100 and exp 250 gives 0.5, "50%", and exp 500 gives
		// 1, "100%".
		float per = ((int)next.curExp >= need * 5) ? 1 : (((int)next.curExp % need) / (float)need);
		gage.value = per;
		lblGage.text = string.Format("{0}%", (int)(per * 100));
		for (int i = 0; i < 3; i ++)
		{
			Transform go = statGrid.transform.Find(string.Format("{0}", i));	
			// A zero stat option hides its row, and hideInactive with Reposition below closes the
			// gap in the grid.
			if((int)next.statOptions[i] == 0)
			{
				go.gameObject.SetActive(false);
			}
			else
			{
				go.gameObject.SetActive(true);
				go.Find("Stat").GetComponent<UILabel>().text = StatTypeExtensions.ToString(next.statOptions[i]);
				// Both columns use the new equipment's stats, differing only in strength, so the
				// change shown comes from strength alone.
				go.Find("CurStat").GetComponent<UILabel>().text = string.Format("{0:0}", next.GetBasicStatWithStrength(i, (int)pre.curStrength));
				go.Find("NextStat").GetComponent<UILabel>().text = string.Format("{0:0}", next.GetBasicStatWithStrength(i, (int)next.curStrength));
			}
		}
		statGrid.enabled = true;
		statGrid.hideInactive = true;
		statGrid.Reposition();
		 
		gameObject.SetActive(true);
	}

	void closeEvent()
	{
		gameObject.SetActive(false);
	}

	public void CloseButton()
	{
		GameManager.Instance.BackUI();
	}
}
