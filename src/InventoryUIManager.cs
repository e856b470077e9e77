/*
 * Finds and initializes InventoryWindow and registers DestroyEvent with GameManager. DestroyUI
 * closes through GameManager.BackUI, and DestroyEvent clears the singleton and destroys the object
 * without touching the top menu notice.
 */
using UnityEngine;

public class InventoryUIManager : BaseUIManager<InventoryUIManager>, IBaseUI
{
    public InventoryWindow inventoryWindow { get; private set; }

    public void Init()
    {
        inventoryWindow = transform.Find("InventoryWindow").GetComponent<InventoryWindow>();
        inventoryWindow.Init();

        GameManager.Instance.AddUI(DestroyEvent, false);
    }

    /// UI 강제 종료
    public void DestroyUI()
    {
        GameManager.Instance.BackUI(true);
    }

    private void DestroyEvent()
    {
        _instance = null;
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
