/*
 * Holds the GuildTownWindow child, set up by Init; DestroyUI clears the singleton instance, shows
 * the town top menu again, destroys this object and sets Globals.isTown to false.
 */
using UnityEngine;

public class GuildTownUIManager : BaseUIManager<GuildTownUIManager>, IBaseUI{
    public GuildTownWindow guildTownWindow;

    //----
    public void Init() {
        guildTownWindow = this.transform.Find("GuildTownWindow").GetComponent<GuildTownWindow>();
        guildTownWindow.Init();
    }

    public void DestroyUI() {
        BaseUIManager<GuildTownUIManager>._instance = null;

        TownUIManager.Instance.topMenuWindow.SetActive(true);
        Destroy(gameObject);
        Globals.isTown = false;
    }

    void IBaseUI.DestroyForNextScene() {
        DestroyForNextScene();
    }
}
