/*
 * Hosts the hero selection window as a singleton UI manager. Init finds the window among the
 * children and registers DestoryEvent with GameManager's UI handling, and DestoryUI asks
 * GameManager to go back. DestoryEvent clears the singleton, refreshes whichever underlying screen
 * is open, updates the town notice and hero window, and then destroys this object.
 */
using System;
using UnityEngine;

public class HeroSelectionUIManager : BaseUIManager<HeroSelectionUIManager>, IBaseUI
{
    public HeroSelectionWindow heroSelectionWindow;

    public void Init()
    {
        // GetComponentInChildren searches this object and its descendants and returns the first
        // HeroSelectionWindow it finds.
        this.heroSelectionWindow = this.transform.GetComponentInChildren<HeroSelectionWindow>();
        NonCreateSingleton<GameManager>.Instance.AddUI(new Action(this.DestoryEvent), false);
    }

    public void DestoryUI()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    /// <summary>
    /// The else-if chain refreshes only the first open manager, checked in the order seat 3, seat
    /// 6, combination, occupation, dispatch. The render-object removal, world boss, notice and hero
    /// window steps after the chain run whichever branch was taken.
    /// </summary>
    private void DestoryEvent()
    {
        BaseUIManager<HeroSelectionUIManager>._instance = null;
        if (BaseUIManager<Seat3UIManeger>.IsInstance)
        {
            BaseUIManager<Seat3UIManeger>.Instance.seatWindow.ShowUI(-1);
        }
        else if (BaseUIManager<Seat6UIManager>.IsInstance)
        {
            BaseUIManager<Seat6UIManager>.Instance.seat6Window.ShowUI();
        }
        else if (BaseUIManager<CombiUIManager>.IsInstance)
        {
            BaseUIManager<CombiUIManager>.Instance.combiWindow.ShowWindow(CombinationType.Hero);
        }
        else if (BaseUIManager<OccupationUIManager>.IsInstance)
        {
            BaseUIManager<OccupationUIManager>.Instance.window.ShowUI(HeroOccupationDataHelper.Instance.occupationUserData);
        }
        else if (BaseUIManager<DispatchUIManager>.IsInstance)
        {
            BaseUIManager<DispatchUIManager>.Instance.dispatchWindow.RenewWindow();
        }
        NonCreateSingleton<GameManager>.Instance.RemoveRenderObj();
        if (BaseUIManager<WorldBossUIManager>.IsInstance)
        {
            BaseUIManager<WorldBossUIManager>.Instance.worldBossWindow.RenderMonster();
        }
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        if (BaseUIManager<HeroUIManager>.IsInstance)
        {
            BaseUIManager<HeroUIManager>.Instance.window.InvalidateSettingHero();
        }
        UnityEngine.Object.Destroy(base.gameObject);
    }

    /// <summary>
    /// For UI_HeroStrength, returns the child named "3" under HeroInfo/BottomButtons and reports
    /// its world position and local scale through the out parameters.
    /// </summary>
    public GameObject GetSelectIcon(SelectIconType sit, out Vector3 pos, out Vector3 localScale)
    {
        GameObject gameObject = null;
        if (sit != SelectIconType.UI_HeroStrength)
        {
        }
        else
        {
            gameObject = base.transform.Find("HeroSelectionWindow/HeroInfo/BottomButtons/3").gameObject;
        }
        pos = gameObject.transform.position;
        localScale = gameObject.transform.localScale;
        return gameObject;
    }

    /// <summary>
    /// An explicit IBaseUI member cannot be called through this, so the call resolves to the
    /// class's own DestroyForNextScene and does not recurse.
    /// </summary>
    void IBaseUI.DestroyForNextScene()
    {
        this.DestroyForNextScene();
    }
}
