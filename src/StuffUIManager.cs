/*
 * Owns the stuff window. Its DestroyUI clears the singleton and destroys the object directly,
 * without GameManager's UI stack.
 */
using System;

public class StuffUIManager : BaseUIManager<StuffUIManager>, IBaseUI
{
	public StuffWindow window;

	public void Init()
	{
		window = transform.Find("Window").GetComponent<StuffWindow>();
	}

	public void DestroyUI()
	{
		_instance = null;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{
		DestroyForNextScene();
	}
}
