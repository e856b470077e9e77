/*
 * Binds the HeroScoreWindow, initializes it, and registers DestoryEvent with GameManager.
 * DestroyUI goes through BackUI, and DestoryEvent clears the static instance and destroys the
 * object.
 */
using UnityEngine;

public class HeroScoreUIManager : BaseUIManager<HeroScoreUIManager>, IBaseUI
{
    public HeroScoreWindow heroScoreWindow;

    public void Init()
    {
        heroScoreWindow = transform.Find("HeroScoreWindow").GetComponent<HeroScoreWindow>();
        // The window is initialized here, before any caller reaches it through heroScoreWindow.
        heroScoreWindow.Init();
        GameManager.Instance.AddUI(DestoryEvent);
    }

    public void DestroyUI()
    {
        GameManager.Instance.BackUI();
    }

    private void DestoryEvent()
    {
        _instance = null;
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
