/*
 * Singleton manager that holds the hero info window. DestroyUI clears the instance and destroys
 * its object.
 */
using UnityEngine;

public class BattleHeroUIManager : BaseUIManager<BattleHeroUIManager>, IBaseUI
{
    public BattleHeroWindow window;

    public void Init()
    {
        this.window = transform.Find("Window").GetComponent<BattleHeroWindow>();
    }

    public void DestroyUI()
    {
        _instance = null;
        Destroy(this.gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        this.DestroyForNextScene();
    }
}
