/*
 * Wraps the marble screen. Init finds and initializes its Window child and switches to the
 * daily-special music. DestroyUI restores the lobby music, clears the instance, refreshes the town
 * top menu's marble notice and destroys the object.
 */
using UnityEngine;

public class MarbleUIManager : BaseUIManager<MarbleUIManager>, IBaseUI
{
    public MarbleWindow window;

    public void Init()
    {
        window = transform.Find("Window").GetComponent<MarbleWindow>();
        window.Init();
        NonCreateSingleton<SoundManager>.Instance.PlayBGM("BGM_DailySpecial", false);
    }
    public void DestroyUI()
    {
        NonCreateSingleton<SoundManager>.Instance.PlayBGM("BGM_Lobby", false);
        _instance = null;
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Marble);
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
