/*
 * Singleton UI root for the weekly dungeon screen. Init binds its window, and DestoryUI clears the
 * shared instance and destroys the GameObject.
 */
using UnityEngine;

public class WeekDungeonUIManager : BaseUIManager<WeekDungeonUIManager>, IBaseUI
{
    public WeekDungeonWindow weekDungeonWindow;

    public void Init()
    {
        weekDungeonWindow = transform.Find("WeekDungeonWindow").GetComponent<WeekDungeonWindow>();
    }

    public void DestoryUI(bool isLobby)
    {
        _instance = null;
        // Only lobby callers refresh the town top menu's WeekDungeon notice before destruction.
        if (isLobby)
        {
            TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.WeekDungeon);
        }
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
