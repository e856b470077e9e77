/*
 * Owns the hero summon window. Init sets the window up and registers DestroyEvent with the game
 * manager's UI handling, and DestroyUI asks the game manager to go back. DestroyEvent clears the
 * singleton instance, refreshes the town top menu's hero summon notice, and destroys this object.
 */
using UnityEngine;

public class HeroSummonUIManager : BaseUIManager<HeroSummonUIManager>, IBaseUI
{
    public HeroSummonWindow heroSummonWindow { get; private set; }

    public void Init()
    {
        this.heroSummonWindow = this.transform.Find("HeroSummonWindow").GetComponent<HeroSummonWindow>();
        this.heroSummonWindow.Init();
        
        NonCreateSingleton<GameManager>.Instance.AddUI(this.DestroyEvent, false);
    }

    public void DestroyUI()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    void DestroyEvent()
    {
        HeroSummonUIManager._instance = null;

        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.HeroSummon);

        UnityEngine.Object.Destroy(this.gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        this.DestroyForNextScene();
    }
}
