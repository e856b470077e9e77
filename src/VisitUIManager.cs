/*
 * Holds the VisitWindow and follows the same lifecycle as UserInfoUIManager. Init registers
 * DestoryEvent with GameManager, DestroyUI goes through BackUI, and DestoryEvent clears the
 * singleton before destroying the object.
 */
using UnityEngine;
using Script.Data.Enum;

public class VisitUIManager : BaseUIManager<VisitUIManager>, IBaseUI {

    public VisitWindow visitWindow;

	// Use this for initialization
    public void Init()
    {
        visitWindow = transform.Find("VisitWindow").GetComponent<VisitWindow>();
        NonCreateSingleton<GameManager>.Instance.AddUI(DestoryEvent, false);
    }

    public void DestroyUI()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    void DestoryEvent()
    {
        _instance = null;
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
