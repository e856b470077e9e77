/*
 * Holds the fishing window: Init finds the child FishingWindow and initialises it, and DestoryUI
 * clears the singleton instance before destroying the object.
 */
using UnityEngine;

public class FishingUIManager : BaseUIManager<FishingUIManager>, IBaseUI {
    public FishingWindow fishingWindow;

    public void Init()
    {
        fishingWindow = transform.Find("FishingWindow").GetComponent<FishingWindow>();
        fishingWindow.Init();
    }

    public void DestoryUI()
    {
        _instance = null;
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
