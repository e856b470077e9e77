/*
 * Singleton UI root for the world boss screen. Init binds its window, and DestroyUI clears the
 * shared instance, refreshes the town's world boss notice and destroys the object.
 */
using UnityEngine;

public class WorldBossUIManager : BaseUIManager<WorldBossUIManager>, IBaseUI
{
    public WorldBossWindow worldBossWindow;

    public void Init()
    {
        worldBossWindow = transform.Find("WorldBossWindow").GetComponent<WorldBossWindow>();
    }

    public void DestroyUI()
    {
        _instance = null;
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.WorldBoss);
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
