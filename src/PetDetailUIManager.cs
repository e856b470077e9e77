using System;
using UnityEngine;

public class PetDetailUIManager : BaseUIManager<PetDetailUIManager>, IBaseUI
{
	public PetDetailWindow petDetailWindow;

	public void Init()
	{
		this.petDetailWindow = base.transform.Find("PetDetailWindow").GetComponent<PetDetailWindow>();
		// DestoryEvent is registered as this popup's close action.
		NonCreateSingleton<GameManager>.Instance.AddUI(new Action(this.DestoryEvent), false);
	}

	public void DestroyUI()
	{
		// Closing goes through GameManager.BackUI, not a direct Destroy.
		NonCreateSingleton<GameManager>.Instance.BackUI(true);
	}

	private void DestoryEvent()
	{
		// The rendered pet model is removed before the popup itself is destroyed.
		NonCreateSingleton<GameManager>.Instance.RemoveRenderObj();
		// Cleared before Destroy so the singleton no longer refers to this object.
		_instance = null;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{
		DestroyForNextScene();
	}
}
