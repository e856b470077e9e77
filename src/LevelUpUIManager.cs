/*
 * Holds the level-up window found under its transform. DestroyUI clears the shared instance and
 * destroys the object, and the interface hook forwards to the base teardown.
 */
using UnityEngine;

public class LevelUpUIManager : BaseUIManager<LevelUpUIManager>, IBaseUI
{
    public LevelUpWindow levelUpWindow;

    public void Init()
    {
        levelUpWindow = transform.Find("LevelUpWindow").GetComponent<LevelUpWindow>();
    }

    public void DestroyUI()
    {
        _instance = null;
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
