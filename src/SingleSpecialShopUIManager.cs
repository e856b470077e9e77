/*
 * Owns the single special shop window. Init finds the window, initialises it and registers
 * DestroyEvent with GameManager.AddUI. DestroyEvent clears the static instance before destroying
 * the object; DestroyUI only asks GameManager to go back a UI.
 */
using UnityEngine;

public class SingleSpecialShopUIManager : BaseUIManager<SingleSpecialShopUIManager>, IBaseUI
{
	public SingleSpecialShopWindow singleSpecialShopWindow { get; private set; }
	public void Init()
	{
		this.singleSpecialShopWindow = this.transform.Find("SingleSpecialShopWindow").GetComponent<SingleSpecialShopWindow>();
		this.singleSpecialShopWindow.Init();

		NonCreateSingleton<GameManager>.Instance.AddUI(DestroyEvent, false);
	}
	public void DestroyUI()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI(true);
	}
	private void DestroyEvent()
	{
		_instance = null;
		Destroy(gameObject);
	}
}
