/*
 * Owns the GuildHeroWindow child: Init finds and initialises it, and DestoryUI clears the
 * singleton instance, refreshes the town top menu notice unless the player is in the open world,
 * then destroys this object.
 */
using UnityEngine;

public class GuildHeroUIManager : BaseUIManager<GuildHeroUIManager>, IBaseUI {

    public GuildHeroWindow guildHeroWindow;
    
    public void Init() {
        guildHeroWindow = this.transform.Find("GuildHeroWindow").GetComponent<GuildHeroWindow>();
        guildHeroWindow.Init();
    }

    public void DestoryUI() {
        BaseUIManager<GuildHeroUIManager>._instance = null;

        if (!NonCreateSingleton<MultiManager>.Instance.isInOpenWorld) {
            TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.GuildTown);
        }
        GameObject.Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene() {
        DestroyForNextScene();
    }
}
