/*
 * Owns the gift window. Init finds and initializes it and registers DestoryEvent with GameManager,
 * and DestroyUI asks GameManager to go back. DestoryEvent clears the singleton instance before
 * destroying the object, so the instance no longer points at this one.
 */
using UnityEngine;
public class GiftUIManager : BaseUIManager<GiftUIManager>, IBaseUI
{	
	public GiftWindow giftWindow;
	
	public void Init()
	{
		giftWindow = 	transform.Find( "GiftWindow" ).GetComponent<GiftWindow>();
		giftWindow.Init();
		
		NonCreateSingleton<GameManager>.Instance.AddUI( DestoryEvent );
	}
	
	public void DestroyUI()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI();
	}
	
	void DestoryEvent()
	{
		_instance = null;
		GameObject.Destroy( gameObject );
	}
	
	/// <summary>
	/// Returns either the receive button of the first list row or the close button, with its world
	/// position and scale. Only these two SelectIconType values are matched.
	/// </summary>
	public GameObject GetSelectIcon( SelectIconType sit, out Vector3 pos, out Vector3 localScale )
	{
		GameObject selectObj = null;
		
		switch( sit )
		{
			case SelectIconType.UI_PostOk:
				selectObj = transform.Find( "GiftWindow/Back_Gift/Back_List/Scroll/0/Button_Receipt" ).gameObject;
				break;
			
			case SelectIconType.UI_PostClose:
				selectObj = transform.Find( "GiftWindow/Back_Gift/Button_Close" ).gameObject;
				break;      
		}
		pos = selectObj.transform.position;
		localScale = selectObj.transform.localScale;    
		
		return selectObj;
	}

	void IBaseUI.DestroyForNextScene()
	{
		DestroyForNextScene();
	}
}
