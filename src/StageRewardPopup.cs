/*
 * Shows three world-map rewards with their claimed masks. Invaildate runs Init once, registers
 * Hide with GameManager.AddUI and fills each slot from data[0] to data[2], so data must hold at
 * least three entries.
 */
using Script.Data.ScriptableObject;
using Script.Management;
using UI.Helper;
using UnityEngine;

public class StageRewardPopup : MonoBehaviour
{
	public void Invaildate(WorldMap[] data)
	{
		Init();

		// Registered on every call, unlike StageInfoPopup, which first checks activeSelf.
		NonCreateSingleton<GameManager>.Instance.AddUI(Hide);

		for (int i = 0; i < 3; i++)
		{
			reward[i].Invalidate(data[i].reward);
			reward[i].Invalidate_Mask(data[i].isGetItem);
		}

		gameObject.SetActive(true);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}

	void Init()
	{
		if (isInit)
			return;

		isInit = true;

		var t = transform;

		for (int i = 0; i < 3; i++)
			reward[i] = t.Find(string.Format("Reward{0}", i)).GetComponent<RewardIconHelper>();

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	#region Event

	public void ConfirmButton()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI();
	}
	

	#endregion
	
	RewardIconHelper[] reward = new RewardIconHelper[3];

	private LocalizeHelper localHelper;
	private bool isInit;

}
