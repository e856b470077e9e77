/*
 * Init finds the SummonGateWindow child and registers DestoryEvent with GameManager's UI handling,
 * and DestroyUI asks GameManager to go back; DestoryEvent clears the singleton, refreshes the town
 * notice, destroys this object, and rechecks SummonUIManager's grades when one exists.
 */
using UnityEngine;

public class SummonGateUIManager : BaseUIManager<SummonGateUIManager>, IBaseUI
{
	public SummonGateWindow	Window;

	public void Init()
	{
		Transform t = transform;

		Window = t.Find("Window").GetComponent<SummonGateWindow>();

		GameManager.Instance.AddUI(DestoryEvent);
	}

	public void DestroyUI()
	{
		GameManager.Instance.BackUI();
	}

	void DestoryEvent()
	{
		_instance = null;

		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.SummonGate);
		
		GameObject.Destroy(gameObject);
		if (SummonUIManager.IsInstance == true) {
			SummonUIManager.Instance.Window.CheckCompGrade();
		}
	}

	void IBaseUI.DestroyForNextScene()
	{
		DestroyForNextScene();
	}
}
