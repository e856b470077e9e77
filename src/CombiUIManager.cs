/*
 * Owns the combination window: Init finds and initializes its CombiWindow child, and DestroyUI
 * clears the singleton, refreshes the top-menu notice and destroys the object.
 */
using UnityEngine;
using Script.Data.Enum;

public class CombiUIManager : BaseUIManager<CombiUIManager>, IBaseUI {
	public CombiWindow combiWindow;

	public void Init()
	{	
		combiWindow = transform.Find("CombiWindow").GetComponent<CombiWindow>();
		combiWindow.Init();
	}

	public void DestroyUI()
	{
		_instance = null;

		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Combi);

		Destroy(gameObject);
	}

	void IBaseUI.DestroyForNextScene ()
	{
		DestroyForNextScene();
	}
}
