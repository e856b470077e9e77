/*
 * Holds the infinity tower window. DestroyUI clears the shared instance before destroying the
 * object and refreshes the Infinity notice when leaving to the lobby.
 */
using UnityEngine;

public class InfinityUIManager : BaseUIManager<InfinityUIManager>, IBaseUI
{
    public InfinityTowerWindow infinityWindow;

    public void Init()
    {
        infinityWindow = transform.Find("InfinityTowerWindow").GetComponent<InfinityTowerWindow>();
    }

    public void DestroyUI(bool isLobby)
    {
        _instance = null;

        if(isLobby)
            TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Infinity);

        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
