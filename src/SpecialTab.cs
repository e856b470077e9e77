/*
 * Tab that lists special events. Init binds the list view's callbacks once, and Invalidate shows
 * the tab and rebuilds the list. Each item is drawn by a SpecialSlot from EventDataHelper's
 * SpecialEvent data.
 */
using UnityEngine;

public class SpecialTab : MonoBehaviour
{
	public CUIListView eventListView;

	private bool isInit;
    public void Init()
    {
        if(this.isInit) return;
        this.isInit = true;

        var t = transform;
        this.eventListView.OnUpdateItem = OnUpdateItem;
        this.eventListView.OnGetItemCount = OnGetItemCount;
    }

	public void Hide()
	{
		gameObject.SetActive(false);
	}
 
	public void OnUpdateItem(int index, GameObject go)
    {
        var item = go.GetComponent<SpecialSlot>();
        item.Invalidate(EventDataHelper.Instance.GetEventData(evenTab.SpecialEvent, index));
    }

	public int OnGetItemCount()
    {
        return EventDataHelper.Instance.GetCount(evenTab.SpecialEvent);
    }

	public void Invalidate()
	{
		// Init must run before eventListView.Init so that the item callbacks are already bound
		// when the list rebuilds.
		Init();
		gameObject.SetActive(true);
        this.eventListView.Init(true);
	}
}
