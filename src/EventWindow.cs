/*
 * Popup that lists special events. Init binds the CUIListView callbacks, and ShowWindow requests
 * the event list from the server, stores it in EventDataHelper under SpecialEvent, then rebuilds
 * the list. Each list item is a SpecialSlot filled by OnUpdateItem from that stored data, and
 * OnGetItemCount reads the count from the same place. Closing goes through GameManager's UI stack:
 * ShowWindow registers CloseEvent, and CloseButton calls BackUI.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

public class EventWindow : MonoBehaviour 
{
    private LocalizeHelper localHelper;

	public CUIListView specialEventListView;

    private GameObject noEventObj;

    private bool isInit;

    public void Init()
    {
        // The guard makes repeated Init calls do nothing, so the callbacks are bound and the popup
        // sound plays only once per window.
        if(this.isInit) return;
        this.isInit = true;

        var t = transform;
        this.localHelper = GetComponent<LocalizeHelper>();
        this.localHelper.Localize();

        this.specialEventListView.OnUpdateItem = OnUpdateItem;
        this.specialEventListView.OnGetItemCount = OnGetItemCount;
        this.noEventObj = t.Find("NoEvent").gameObject;

        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);
    }

	public void ShowWindow()
	{
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        // Registers CloseEvent with GameManager so that BackUI, called from CloseButton, can tear
        // this screen down.
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);

        var sendObject = SFSObject.NewInstance();
        sendObject.PutByte("1", 0);

        Protocol.GetGameEventList.Send(sendObject, (isSuccess, sfsObject, code, result) => 
		{
            if (isSuccess)
            {   
                EventDataHelper.Instance.SetEventData(evenTab.SpecialEvent, sfsObject.GetSFSArray("1"));
                // The count is read after SetEventData has stored the new array, so the NoEvent
                // object is shown only when the fresh list is empty. A failed request changes
                // nothing on screen.
                this.noEventObj.SetActive(this.specialEventListView.OnGetItemCount() == 0);
                this.specialEventListView.Init(true);
            }
        });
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

	public void Refresh()
    {
        this.specialEventListView.Init(true);
    }

	public void CloseButton()
	{
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
	}

    /// <summary>
    /// Destroys the owning manager, and with it this window, before running any follow-up steps.
    /// </summary>
    void CloseEvent()
    {
        BaseUIManager<EventUIManager>.Instance.DestroyUI();

        if(GameDataManager.Instance.isNaverCafeShow)
        {
            // The flag is cleared before executeHome, so the GLink home screen opens only once per
            // flag being set.
            GameDataManager.Instance.isNaverCafeShow = false;
            GLink.sharedInstance().executeHome();
        }
        
        GameDataManager.Instance.CheckBeforeTraining();
    }

	public void HelpButton()
	{
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73035);
	}
}
