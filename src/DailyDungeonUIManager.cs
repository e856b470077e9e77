/*
 * Holds the daily dungeon list and detail windows as a singleton and destroys both together.
 */
using UnityEngine;

public class DailyDungeonUIManager : BaseUIManager<DailyDungeonUIManager>, IBaseUI {
    public DailyDungeonWindow dailyDungeonWindow;
    public DailyDungeonDetailWindow dailyDungeonDetailWindow;

    public void Init() {
        dailyDungeonWindow = transform.Find("DailyDungeonWindow").GetComponent<DailyDungeonWindow>();
        dailyDungeonDetailWindow = transform.Find("DailyDungeonDetailWindow").GetComponent<DailyDungeonDetailWindow>();
    }

    /// <summary>
    /// Clears _instance before the object is destroyed. When isLobby is true, it also refreshes the
    /// top menu notice for the daily dungeon.
    /// </summary>
    public void DestotryUI(bool isLobby) {
        _instance = null;
        if(isLobby) {
            TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.DailyDungeon);            
        }

        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene() {
        DestroyForNextScene();
    }
}
