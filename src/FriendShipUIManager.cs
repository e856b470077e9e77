/*
 * Keeps the friendship window for other code and ties teardown to GameManager. Init finds
 * FriendShipWindow and registers DestoryEvent through AddUI, and DestroyUI calls BackUI.
 * DestoryEvent clears the singleton, refreshes the top-menu notice and destroys the object.
 */
using UI;
using UnityEngine;

public class FriendShipUIManager : BaseUIManager<FriendShipUIManager>, IBaseUI
{
    public FriendShipWindow friendShipWindow;

    public void Init()
    {
        Transform t = transform;

        friendShipWindow = t.Find("FriendShipWindow").GetComponent<FriendShipWindow>();
        NonCreateSingleton<GameManager>.Instance.AddUI(DestoryEvent, false);
    }

    public void DestroyUI()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    private void DestoryEvent()
    {
        _instance = null;
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.FriendShip);
        Destroy(gameObject);
    }

    #region IBaseUI implementation
    void IBaseUI.DestroyForNextScene ()
    {
        DestroyForNextScene ();
    }
    #endregion
}
