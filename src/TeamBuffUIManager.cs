/*
 * Owns the team buff window. Init finds and initializes it and registers DestoryEvent with
 * GameManager.AddUI. DestroyUI goes through GameManager.BackUI instead of destroying the object
 * directly.
 */
using UnityEngine;

public class TeamBuffUIManager : BaseUIManager<TeamBuffUIManager>, IBaseUI
{
    public TeamBuffWindow teamBuffWindow;
    
    public void Init()
    {
        teamBuffWindow = transform.Find("TeamBuffWindow").GetComponent<TeamBuffWindow>();
        teamBuffWindow.Init();
        NonCreateSingleton<GameManager>.Instance.AddUI(DestoryEvent);
    }

    public void DestroyUI()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    /// <summary>
    /// Clears the shared _instance reference and then destroys this object.
    /// </summary>
    void DestoryEvent()
    {
        _instance = null;
        Destroy(this.gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
