/*
 * Finds and initializes the inventory window and registers DestroyEvent with GameManager. Closing
 * goes through GameManager.BackUI, and DestroyEvent clears the singleton, refreshes the top menu's
 * inventory notice and destroys the object.
 */
using UnityEngine;

public class InvenUIManager : BaseUIManager<InvenUIManager>, IBaseUI
{
    public InvenWindow window { get; private set; }

    public void Init()
    {
        window = transform.Find("Window").GetComponent<InvenWindow>();
        window.Init();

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
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Inven);
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
