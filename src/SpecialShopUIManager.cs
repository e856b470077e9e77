/*
 * Owns the special shop window: Init finds and initialises it, while DestroyUI clears the
 * singleton, refreshes the town top-menu notice for the special shop and destroys the object.
 */
using UnityEngine;

public class SpecialShopUIManager : BaseUIManager<SpecialShopUIManager>, IBaseUI
{
    public SpecialShopWindow window;

    public void Init()
    {
        window = transform.Find("Window").GetComponent<SpecialShopWindow>();
        window.Init();
    }
    public void DestroyUI()
    {
        _instance = null;
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.SpecialShop);
        Destroy(gameObject);
    }
    void IBaseUI.DestroyForNextScene() => DestroyForNextScene();
}
