/*
 * Owns the guide book window. Init finds it and registers DestoryEvent with GameManager, and
 * DestoryUI asks GameManager to go back. On destroy it clears the singleton, refreshes the town
 * top menu's guide book notice and then destroys its object.
 */
using UnityEngine;

public class GuideBookUIManager : BaseUIManager<GuideBookUIManager>, IBaseUI
{	
	public GuideBookWindow guideBookWindow;
	
	public void Init()
	{
		guideBookWindow = 	transform.Find( "GuideBookWindow" ).GetComponent<GuideBookWindow>();

		NonCreateSingleton<GameManager>.Instance.AddUI( DestoryEvent );
	}
	
	public void DestoryUI()
	{
        NonCreateSingleton<GameManager>.Instance.BackUI();
	}
	
	void DestoryEvent()
	{
		_instance = null;
		TownUIManager.Instance.topMenuWindow.InvalidateNotice( UIType.GuideBook );
		GameObject.Destroy( gameObject );
	}

	void IBaseUI.DestroyForNextScene()
	{
		DestroyForNextScene();
	}
}
