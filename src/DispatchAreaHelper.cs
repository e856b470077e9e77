/*
 * Draws one chapter button in the dispatch area list. RenewHelper stores the zero-based index and
 * that chapter's DispatchState, then redraws the button. The highlight compares the index with the
 * window's one-based SelectedChapter. The labels show either a running or completed status or the
 * stage name. A mask covers chapters the player has not reached. SelectArea hands the index back
 * to DispatchWindow, which toggles its selection.
 */
using Script.Data.Enum;
using System;
using UnityEngine;

public class DispatchAreaHelper : MonoBehaviour
{
    private UILabel fightPointLab;
    private UILabel nameLab;
    private UILabel stateLab;
    private UISprite selectSpr;
    private GameObject maskObj;

    private bool init = false;
    private int index;
    private DispatchState state;

    private void Init()
    {
        if (init)
            return;

        init = true;

        Transform thisTransform = this.transform;

        fightPointLab = thisTransform.Find("FightPoint").GetComponent<UILabel>();
        nameLab = thisTransform.Find("Name").GetComponent<UILabel>();
        stateLab = thisTransform.Find("State").GetComponent<UILabel>();
        selectSpr = thisTransform.Find("Select").GetComponent<UISprite>();
        maskObj = thisTransform.Find("Mask").gameObject;
    }

    public void RenewHelper(int index, DispatchState state)
    {
        Init();

        this.index = index;
        this.state = state;

        Invalidate();
    }

    private void Invalidate()
    {
        // The index is zero-based while SelectedChapter is one-based, so button 0 lights up for
        // chapter 1. A SelectedChapter of 0 (nothing chosen) lights up no button.
        selectSpr.enabled = index + 1 == BaseUIManager<DispatchUIManager>.Instance.dispatchWindow.SelectedChapter;

        // The fight-point requirement is looked up by the one-based chapter number.
        fightPointLab.text = BasisType.ADVENTURE_OPEN_FIGHT.GetInt(index + 1).ToString();

        if (state.progress)
        {            
            if (state.IsCompleted)
            {
                stateLab.text = LocalizationData.Instance.GetWord(90224);
                nameLab.text = "00:00";
            }
            else
            {
                TimeSpan remain = state.completeTime - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
                stateLab.text = LocalizationData.Instance.GetWord(90221);
                // Uses only the Hours and Minutes parts of the remaining span; for example, 2 h 5
                // min 30 s is shown as "02:05".
                nameLab.text = string.Format("{0:00}:{1:00}", remain.Hours, remain.Minutes);
            }
        }
        else
        {
            stateLab.text = string.Empty;
            // An idle chapter shows its stage name in place of a timer.
            nameLab.text = Extensions.GetStageName(index, -1);
        }

        // Chapter n unlocks at max stage n*10; for example, button index 2 stays masked until
        // CurrentMaxStage reaches 30. This is the same threshold DispatchWindow.GoPossible uses.
        maskObj.SetActive(GameDataManager.Instance.userInfo.CurrentMaxStage < (index + 1) * 10);
    }

    public void SelectArea()
    {
        BaseUIManager<DispatchUIManager>.Instance.dispatchWindow.SelectArea(index);
    }
}
