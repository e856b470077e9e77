/*
 * Owns the consolidation window: Init registers DestoryEvent with GameManager, and DestoryEvent
 * clears the singleton, reshows hero selection if it exists, then destroys the object.
 */
using UnityEngine;

public class ConsolidationUIManager : BaseUIManager<ConsolidationUIManager>, IBaseUI {
	public ConsolidationWindow consolidatinoWindow { get; private set; }
	
	public void Init()
	{	
		consolidatinoWindow = GetComponentInChildren<ConsolidationWindow>();
		consolidatinoWindow.Init();
		GameManager.Instance.AddUI(DestoryEvent);
	}
	
	public void DestoryUI()
	{
		// Closes through GameManager's back handling rather than destroying the object directly.
		GameManager.Instance.BackUI();
	}

	void DestoryEvent()
	{
		_instance = null;

		if(HeroSelectionUIManager.IsInstance)
		{
			HeroSelectionUIManager.Instance.heroSelectionWindow.ShowWindow();
		}
		Destroy(gameObject);
	}

	void IBaseUI.DestroyForNextScene ()
	{
		DestroyForNextScene();
	}
}
