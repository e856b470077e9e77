/*
 * Owns the pet selection window. Init initializes the window and registers DestoryEvent with
 * GameManager. Closing through BackUI then clears the singleton, reopens the combination or
 * occupation window that PetSelectionWindow.Init hid, and destroys this object.
 */
using UnityEngine;

public class PetSelectionUIManager : BaseUIManager<PetSelectionUIManager>, IBaseUI {
    public PetSelectionWindow petSelectionWindow;

    public void Init() {
        petSelectionWindow = this.transform.GetComponentInChildren<PetSelectionWindow>();
        petSelectionWindow.Init();

        GameManager.Instance.AddUI(DestoryEvent);
    }

    public void DestoryUI()
    {
        GameManager.Instance.BackUI();
    }

    void DestoryEvent()
    {
        _instance = null;

        if (BaseUIManager<CombiUIManager>.IsInstance)
        {
            BaseUIManager<CombiUIManager>.Instance.combiWindow.ShowWindow(CombinationType.Pet);
        }
        else if (BaseUIManager<OccupationUIManager>.IsInstance)
        {
            BaseUIManager<OccupationUIManager>.Instance.window.ShowUIByPet();
        }
        Destroy(gameObject);
    }
}
