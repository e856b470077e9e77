/*
 * Singleton UI manager for the event screen: Init finds and initializes its EventWindow child, and
 * DestroyUI clears the instance, refreshes the top-menu Event notice and destroys the object.
 */
using UnityEngine;

public class EventUIManager : BaseUIManager<EventUIManager>, IBaseUI
{
	public EventWindow eventWindow;

	public void Init()
    {
		eventWindow = transform.Find("EventWindow").GetComponent<EventWindow>();
		eventWindow.Init();
	}

	public void DestroyUI()
	{
		_instance = null;
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Event);
		Destroy(this.gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{
		DestroyForNextScene();
	}
}
