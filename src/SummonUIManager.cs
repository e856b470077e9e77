/*
 * Owns the summon window. Init finds the window and registers DestoryEvent with GameManager.
 * DestoryEvent clears the static instance, refreshes the town menu's summon notice and destroys
 * this object.
 */
using UnityEngine;

public class SummonUIManager : BaseUIManager<SummonUIManager>, IBaseUI
{
	public SummonWindow Window;

	public void Init()
	{
		Transform mainWindow = transform;
		Window = mainWindow.Find("Window").GetComponent<SummonWindow>();
		NonCreateSingleton<GameManager>.Instance.AddUI(DestoryEvent, false);
	}
	public void DestroyUI()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI(true);
	}
	private void DestoryEvent()
	{
		_instance = null;
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Summon);
		Destroy(gameObject);
	}
}
