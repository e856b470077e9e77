/*
 * Popup for finishing a running dispatch at once by paying ruby. Init must run first, because it
 * caches localHelper and the labels that ShowWindow and Invalidate use. ShowWindow registers the
 * close handler, stores the state and redraws. After that, Update redraws about once a second,
 * recomputing the remaining time, the ruby cost and whether the player can afford it. When the
 * time reaches zero the popup closes itself through BackUI. Confirm closes it and asks
 * DispatchWindow to send the instant-complete request.
 */
using Script.Data.Enum;
using System;
using UnityEngine;

public class DispatchCompletePopup : MonoBehaviour
{
    private LocalizeHelper localHelper;

    private UILabel mainLab;
    private UILabel timeLab;
    private UILabel costLab;
    
    private GameObject maskObj;

    private DispatchState state;
    private int reqRuby;
    private float renewTimer;

    public void Init()
    {
        this.localHelper = base.GetComponent<LocalizeHelper>();
        Transform thisTransform = this.transform;

        mainLab = thisTransform.Find("CostLab").GetComponent<UILabel>();
        timeLab = thisTransform.Find("TimerLab").GetComponent<UILabel>();
        costLab = thisTransform.Find("YesBtn/Cost").GetComponent<UILabel>();
        maskObj = thisTransform.Find("YesBtn/Mask").gameObject;
    }

    private void Update()
    {
        // Redraws only after ShowWindow has set a state; renewTimer limits the redraw to once per
        // second.
        if(state == null == false)
        {
            if (Time.time > renewTimer)
            {
                renewTimer = Time.time + 1f;
                Invalidate();
            }
        }        
    }

    public void ShowWindow(DispatchState state)
    {
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
        this.localHelper.Localize();

        this.state = state;

        this.gameObject.SetActive(true);
        RenewWindow();
    }

    public void HideWindow()
    {
        this.gameObject.SetActive(false);
    }

    public void RenewWindow()
    {
        // Pushes the next timed redraw a second out, so Update does not repeat this immediate
        // redraw.
        renewTimer = Time.time + 1f;
        Invalidate();
    }

    private void Invalidate()
    {
        // The remaining time is measured against GameKeyManager's clock.
        TimeSpan remain = state.completeTime - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
        timeLab.text = string.Format("[FFBB00]({0} {1:00}:{2:00}:{3:00})[-]", LocalizationData.Instance.GetWord(84773), remain.Hours, remain.Minutes,remain.Seconds);

        // Charges per started hour, using only the Hours part of the span; for example, 2 h 15 min
        // costs 3 times the configured unit, and 10 min costs 1 unit.
        reqRuby = (remain.Hours + 1) * BasisType.DISPATCH_INSTANTLY_COMPLETE_RUBY.GetInt();
        mainLab.text = string.Format(this.localHelper.GetWord(0), reqRuby);

        costLab.text = reqRuby.ToString();

        // Covers the confirm button when the player's ruby is below the current cost.
        maskObj.SetActive(GameDataManager.Instance.userInfo.Ruby < reqRuby);

        // Once the dispatch has finished, the popup closes itself.
        if (remain.TotalSeconds <= 0)
            NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    private void CloseEvent()
    {
        HideWindow();
    }

    public void CancelButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    public void ConfirmButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
        // The popup is closed first, then the completion request runs on the window, which still
        // holds the selected chapter.
        BaseUIManager<DispatchUIManager>.Instance.dispatchWindow.SelectInstantlyComplete();
    }
}
