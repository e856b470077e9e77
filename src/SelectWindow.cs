/*
 * Shows a yes/no confirmation popup and reports the answer through one stored callback. Either
 * ShowPopup overload registers NoButtonClickEvent with GameManager.AddUI, looks up the labels if
 * Awake has not run yet, stores the callback and fills the title, info and warning labels. The
 * text comes either from the passed strings or from a localized popup entry. YesButtonClick hides
 * the window and invokes the callback with true, and NoButtonClickEvent hides it and invokes it
 * with false. Only the latest callback is kept, so a second ShowPopup before an answer replaces
 * the first.
 */
using UnityEngine;

public class SelectWindow : MonoBehaviour
{

    private System.Action<bool> CallBack = null;
    UILabel TitelLab = null;
    UILabel InfoLab = null;
    UILabel warningLab = null;

    /// <summary>
    /// Guards the label lookup so it runs once, whether Unity calls Awake on activation or
    /// ShowPopup calls it directly first.
    /// </summary>
    private bool isAwake = false;
    public bool isShow = false;

    private void Awake()
    {
        if (isAwake)
            return;
        isAwake = true;
        TitelLab = transform.Find("Title").GetComponent<UILabel>();
        InfoLab = transform.Find("Info").GetComponent<UILabel>();
        warningLab = transform.Find("Warning").GetComponent<UILabel>();
    }

    /// <summary>
    /// warning takes priority over warningStr: 0 shows warningStr, and any other value is a
    /// localized word id. tuto selects a lower panel order (sortingOrder 40, depth 400) instead of
    /// 50 and 1000.
    /// </summary>
    public void ShowPopup(string title, string info, UIWidget.Pivot pivot, System.Action<bool> callback, int warning = 0, bool tuto = false, string warningStr = "")
    {
        GameManager.Instance.AddUI(NoButtonClickEvent);
        SoundManager.Instance.PlayEffect("Sound_Popup_Warring");
        if (tuto)
        {
            UIPanel panel = this.GetComponent<UIPanel>();
            panel.sortingOrder = 40;
            panel.depth = 400;
        }
        else
        {
            UIPanel panel = this.GetComponent<UIPanel>();
            panel.sortingOrder = 50;
            panel.depth = 1000;
        }
        // Awake does not run on an inactive object, so the labels can still be null here. Calling
        // it before the label writes below prevents that.
        if (!isAwake) Awake();
        isShow = true;
        CallBack = callback;
        gameObject.SetActive(true);
        InfoLab.pivot = pivot;
        TitelLab.text = title;
        InfoLab.text = info;
        if (warning == 0)
            warningLab.text = warningStr;
        else
            warningLab.text = LocalizationData.Instance.GetWord(warning);
    }

    public void ShowPopup(int index, System.Action<bool> callback, int warning = 0)
    {
        GameManager.Instance.AddUI(NoButtonClickEvent);
        SoundManager.Instance.PlayEffect("Sound_Popup_Warring");
        if (!isAwake) Awake();
        isShow = true;
        CallBack = callback;
        gameObject.SetActive(true);
        PopupData popupdata = LocalizationData.Instance.GetPopupWord(index);
        InfoLab.pivot = popupdata.pivot;
        TitelLab.text = popupdata.title;
        InfoLab.text = popupdata.info;
        if (warning == 0)
            warningLab.text = string.Empty;
        else
            warningLab.text = LocalizationData.Instance.GetWord(warning);
    }

    public void YesButtonClick()
    {
        // BackUI(false) runs before Hide and the callback. NoButtonClick passes true and neither
        // hides the window nor calls back itself.
        GameManager.Instance.BackUI(false);
        if (Globals.tutorialClickEvent)
            Globals.tutorialClickEvent = false;
        Hide();
        if (CallBack != null)
            CallBack(true);
    }

    public void NoButtonClick()
    {
        GameManager.Instance.uiMoveLock = false;
        GameManager.Instance.BackUI(true);
    }

    void Hide()
    {
        gameObject.SetActive(false);
        isShow = false;
    }

    private void NoButtonClickEvent()
    {
        Hide();
        if (CallBack != null)
            CallBack(false);
    }

    /// <summary>
    /// Returns the yes button with its world position and local scale for UI_LeaderOk; no other
    /// SelectIconType value is handled.
    /// </summary>
    public GameObject GetSelectIcon(SelectIconType sit, out Vector3 pos, out Vector3 localScale)
    {
        GameObject obj = null;
        switch (sit)
        {
            case SelectIconType.UI_LeaderOk:
                obj = transform.Find("YesButton").gameObject;
                break;
        }
        pos = obj.transform.position;
        localScale = obj.transform.localScale;
        return obj;
    }
}
