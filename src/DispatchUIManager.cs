/*
 * Singleton root of the dispatch UI. Init finds the window and both popups under this object and
 * initializes each one; their ShowWindow methods depend on that setup. DestoryUI clears the
 * singleton instance, refreshes the dispatch notice on the town top menu and destroys this object.
 */
using UnityEngine;

public class DispatchUIManager : BaseUIManager<DispatchUIManager>, IBaseUI
{
    public DispatchWindow dispatchWindow { get; private set; }
    public DispatchStartPopup startPopup { get; private set; }
    public DispatchCompletePopup competePopup { get; private set; }

    public void Init()
    {
        this.dispatchWindow = transform.Find("DispatchWindow").GetComponent<DispatchWindow>();
        this.startPopup = transform.Find("StartPopup").GetComponent<DispatchStartPopup>();
        this.competePopup = transform.Find("InstantlyCompletePopup").GetComponent<DispatchCompletePopup>();

        dispatchWindow.Init();
        startPopup.Init();
        competePopup.Init();
    }

    public void DestoryUI()
    {
        _instance = null;
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Dispatch);

        Destroy(this.gameObject);
    }

    /// <summary>
    /// The explicit interface member forwards to the inherited DestroyForNextScene.
    /// </summary>
    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
