/*
 * Caches the FillterWindow found under the child named Window, and tears the manager down by
 * clearing the shared singleton reference before destroying its GameObject.
 */
using UnityEngine;

public class FillterUIManager : BaseUIManager<FillterUIManager>, IBaseUI
{
    #region Link
    public FillterWindow window;
    #endregion

    #region Instance Method
    public void Init()
    {
        window = transform.Find("Window").GetComponent<FillterWindow>();
    }

    public void DestroyUI()
    {
        _instance = null;
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
    #endregion
}
