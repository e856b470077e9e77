/*
 * Singleton manager for the online-reward screen. Init finds and initializes both an
 * OnlineRewardWindow and an EventWindow child, and DestroyUI clears the instance, refreshes the
 * OnlineReward notice and destroys the object.
 */
using UnityEngine;

public class OnlineRewardUIManager : BaseUIManager<OnlineRewardUIManager>, IBaseUI 
{
	public OnlineRewardWindow onlineRewardWindow;
	public EventWindow eventWindow;

	public void Init()
    {
		onlineRewardWindow = transform.Find("OnlineRewardWindow").GetComponent<OnlineRewardWindow>();
		eventWindow = transform.Find("EventWindow").GetComponent<EventWindow>();
		onlineRewardWindow.Init();
		eventWindow.Init();
	}

	public void DestroyUI()
	{
		_instance = null;
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.OnlineReward);
		Destroy(this.gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{
		DestroyForNextScene();
	}
}
