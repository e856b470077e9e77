/*
 * Owns UnGuildWindow: Init sets it up and registers DestoryEvent with GameManager, and DestroyUI
 * closes through GameManager.BackUI instead of destroying directly; DestoryEvent clears the
 * instance, refreshes the town notice when the town window is visible and destroys this object.
 */
using UnityEngine;

public class UnGuildUIManager : BaseUIManager<UnGuildUIManager>, IBaseUI {
    
    public UnGuildWindow unGuildWindow;

    //----
    public void Init() {
        unGuildWindow = base.transform.Find("UnGuildWindow").GetComponent<UnGuildWindow>();
        unGuildWindow.Init();

        GameManager.Instance.AddUI(DestoryEvent);
    }

    public void DestroyUI() {
        GameManager.Instance.BackUI();
    }

    private void DestoryEvent() {        
        _instance = null;

        if (TownUIManager.Instance.townWindow.gameObject.activeSelf) {
            TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.GuildTown);
        }

        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene() {
        DestroyForNextScene();
    }
}
