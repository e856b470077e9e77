/*
 * Holds the single guide-book UI instance and binds its HeroGuideBookWindow child; DestoryUI
 * clears the static instance before destroying the GameObject.
 */
using UnityEngine;

public class HeroGuideBookUIManager : BaseUIManager<HeroGuideBookUIManager>, IBaseUI
{
    public HeroGuideBookWindow heroGuideBookWindow;

    public void Init()
    {
        heroGuideBookWindow = transform.Find("HeroGuideBookWindow").GetComponent<HeroGuideBookWindow>();
    }

    public void DestoryUI()
    {
        _instance = null;
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
