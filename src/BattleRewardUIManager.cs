/*
 * Singleton manager that holds the battle reward window. DestroyUI clears the instance and
 * destroys its object.
 */
using UnityEngine;

public class BattleRewardUIManager : BaseUIManager<BattleRewardUIManager>, IBaseUI
{
    public BattleRewardWindow window;

    public void Init()
    {
        this.window = transform.Find("Window").GetComponent<BattleRewardWindow>();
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
