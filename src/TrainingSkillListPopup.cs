/*
 * Lists skills for training in a list view. Init wires the view's item and count callbacks to this
 * popup. ShowWindow loads the list from SkillDataManager and then rebuilds the view, which asks
 * for the count and fills each row through TrainingSkillHelper. Init must run before ShowWindow,
 * or the view has no callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using UI.Helper;

public class TrainingSkillListPopup : MonoBehaviour
{
    private LocalizeHelper localHelper;

    public CUIListView skillListView;
    private List<SkillInfo> skillList;

    public void Init()
    {
        this.localHelper = this.GetComponent<LocalizeHelper>();
        this.skillListView.OnUpdateItem = this.OnUpdateSkillList;
        this.skillListView.OnGetItemCount = this.OnGetSkillListCount;
    }

    public void ShowWindow()
    {
        NonCreateSingleton<GameManager>.Instance.AddUI(this.CloseEvent);
        this.localHelper.Localize();

        this.gameObject.SetActive(true);
        // Data is loaded before the view is rebuilt, because the count and item callbacks read
        // skillList.
        this.SetInitialData();
        this.RenewWindow();
    }

    public void HideWindow()
    {
        this.gameObject.SetActive(false);
    }

    public void RenewWindow()
    {
        this.Invalidate();
    }

    private void SetInitialData()
    {
        this.skillList = SkillDataManager.Instance.GetSkillListForTraining();
    }

    private void Invalidate()
    {
        this.skillListView.Init();
    }

    private void OnUpdateSkillList(int index, GameObject go)
    {
        TrainingSkillHelper slotHelper = go.GetComponent<TrainingSkillHelper>();
        slotHelper.RenewSlot(this.skillList[index]);
    }

    private int OnGetSkillListCount()
    {
        return this.skillList.Count;
    }

    private void CloseEvent()
    {
        this.HideWindow();
    }

    public void CloseButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }
}
