/*
 * Singleton root of the rebirth screen: Init finds and sets up HeroRebirthWindow and registers
 * DestroyEvent with GameManager, which later clears the static instance and destroys the object;
 * DestroyUI only asks GameManager to go back.
 */
using UnityEngine;

public class HeroRebirthUIManager : BaseUIManager<HeroRebirthUIManager>, IBaseUI
{
    public HeroRebirthWindow heroRebirthWindow
    {
        get; private set;
    }

    public void Init()
    {
        heroRebirthWindow = transform.Find("HeroRebirthWindow").GetComponent<HeroRebirthWindow>();
        heroRebirthWindow.Init();

        NonCreateSingleton<GameManager>.Instance.AddUI(DestroyEvent);
    }

    public void DestroyUI()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    private void DestroyEvent()
    {
        _instance = null;
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
