/*
 * Owns the equipment detail window. Init finds the Window child and registers DestoryEvent with
 * GameManager.AddUI, DestroyUI closes through GameManager.BackUI, and DestoryEvent clears the
 * singleton reference before destroying the object.
 */
using System;
using UnityEngine;

public class EquipDetailUIManager : BaseUIManager<EquipDetailUIManager>, IBaseUI
{
    public EquipDatailWindow Window;

    public void Init()
    {
        this.Window = base.transform.Find("Window").GetComponent<EquipDatailWindow>();
        NonCreateSingleton<GameManager>.Instance.AddUI(new Action(this.DestoryEvent), false);
    }

    public void DestroyUI()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    private void DestoryEvent()
    {
        _instance = null;
        UnityEngine.Object.Destroy(base.gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
