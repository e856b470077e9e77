/*
 * Creates the secret shop window and registers DestoryEvent with GameManager, so closing goes back
 * through its UI stack.
 */
using UnityEngine;

public class SecretShopUIManager : BaseUIManager<SecretShopUIManager>, IBaseUI
{
    public SecretShopWindow secretShopWindow { get; private set; }

    #region IBaseUI Method
    public void Init()
    {
        secretShopWindow = transform.Find("SecretShopWindow").GetComponent<SecretShopWindow>();
        secretShopWindow.Init();

        NonCreateSingleton<GameManager>.Instance.AddUI(DestoryEvent);
    }

    public void DestroyUI()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    void DestoryEvent()
    {
        // Clears the shared instance, refreshes the town's secret shop notice and then destroys
        // the object.
        _instance = null;
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.SecretShop);
        Destroy(gameObject);
    }
    #endregion
}
