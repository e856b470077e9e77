/*
 * Finds and initialises the cut scene window. DestroyUI drops the window reference and the shared
 * instance before destroying the object.
 */
using UnityEngine;

public class IntroCutSceneUIManager : BaseUIManager<IntroCutSceneUIManager>, IBaseUI
{
    public IntroCutSceneWindow cutSceneWindow;

    public void Init()
    {
        cutSceneWindow = transform.Find("CutSceneWindow").GetComponent<IntroCutSceneWindow>();
        cutSceneWindow.Init();
    }

    public void DestroyUI()
    {       
        cutSceneWindow = null;
        _instance = null;
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
