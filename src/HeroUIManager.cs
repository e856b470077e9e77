/*
 * Finds the HeroWindow under child "Window" in Init; DestroyUI clears the singleton reference,
 * then destroys the object.
 */
using UnityEngine;

public class HeroUIManager : BaseUIManager<HeroUIManager>, IBaseUI
{
	public HeroWindow			window;

	public void	Init()
	{
		window = transform.Find("Window").GetComponent<HeroWindow>();
	}

	public void	DestroyUI()
	{
		_instance = null;
		GameObject.Destroy(gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{
		DestroyForNextScene();
	}
}
