/*
 * Finds and initializes the TutorialWindow child. DestroyUI clears the inherited _instance field
 * before destroying its own object, so it no longer refers to a destroyed object.
 */
using UnityEngine;

public class TutorialUIManager : BaseUIManager<TutorialUIManager>, IBaseUI
{
    public TutorialWindow tutorialWindow;

    public void Init()
    {
        tutorialWindow = transform.Find("TutorialWindow").GetComponent<TutorialWindow>();

        tutorialWindow.Init();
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
