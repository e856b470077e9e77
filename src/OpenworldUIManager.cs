/*
 * Singleton manager for the open-world UI: Init finds the OpenworldWindow child and initializes
 * it, and DestroyUI clears the shared instance before destroying the game object.
 */
using UnityEngine;

public class OpenworldUIManager : BaseUIManager<OpenworldUIManager>, IBaseUI 
{
	public OpenworldWindow openworldWindow { get; private set; }
	
	public void Init()
	{
		openworldWindow = transform.Find("OpenworldWindow").GetComponent<OpenworldWindow>();
		openworldWindow.Init();
	}
	
	public void DestroyUI()
	{
		_instance = null;
		Destroy(this.gameObject);
	}

	void IBaseUI.DestroyForNextScene() 
	{
		DestroyForNextScene();
	}
}
