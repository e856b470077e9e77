/*
 * Init binds the window and registers DestoryEvent with GameManager. DestoryUI goes through
 * GameManager.BackUI instead of destroying directly, and DestoryEvent clears the static instance
 * and destroys the object.
 */
using UnityEngine;

public class HeroLevelTransUIManager : BaseUIManager<HeroLevelTransUIManager>, IBaseUI
{
    public HeroLevelTransWindow window;

    public void Init()
    {
        window = transform.Find("Window").GetComponent<HeroLevelTransWindow>();
        GameManager.Instance.AddUI(DestoryEvent);
    }

    public void DestoryUI()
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
