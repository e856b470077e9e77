/*
 * Owns the first-payment window. Init finds it, initialises it and registers DestroyEvent with
 * GameManager.AddUI. DestroyEvent clears the singleton instance before destroying this object.
 */
#region Using
using UnityEngine;
#endregion

public class FirstPaymentUIManager : BaseUIManager<FirstPaymentUIManager>, IBaseUI
{
	#region Property
	public FirstPaymentWindow firstPaymentWindow { get; private set; }
	#endregion

	#region Function

	public void Init()
	{
		firstPaymentWindow = transform.Find("FirstPaymentWindow").GetComponent<FirstPaymentWindow>();
		firstPaymentWindow.Init();
		GameManager.Instance.AddUI(DestroyEvent, false);
	}
	
	public void DestroyUI()
	{
		GameManager.Instance.BackUI(true);
	}
	
	private void DestroyEvent()
	{
		_instance = null;
		Destroy(gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{
		DestroyForNextScene();
	}
	#endregion
}
