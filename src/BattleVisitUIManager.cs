/*
 * Scene UI manager holding the battle visit popup, which Init finds by child name; DestroyUI
 * clears the shared singleton before destroying its object so a later access can rebuild it.
 */
using System;
using UnityEngine;

public class BattleVisitUIManager : BaseUIManager<BattleVisitUIManager>, IBaseUI
{
    public BattleVisitWindow battleVisitWindow;

    public void Init()
    {
        this.battleVisitWindow = base.transform.Find("BattleVisitWindow").GetComponent<BattleVisitWindow>();
    }

    public void DestroyUI()
    {
        BaseUIManager<BattleVisitUIManager>._instance = null;
        UnityEngine.Object.Destroy(base.gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        this.DestroyForNextScene();
    }
}
