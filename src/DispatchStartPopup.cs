/*
 * Confirmation popup shown before a dispatch starts. ShowWindow takes the one-based chapter,
 * registers the close handler, localizes the popup and fills the message with that chapter's stage
 * name. Confirm closes the popup and calls SelectStart on the dispatch window, which sends the
 * start request.
 */
using UnityEngine;

public class DispatchStartPopup : MonoBehaviour
{
    private LocalizeHelper localHelper;
    private UILabel mainLab;

    private int index;

    public void Init()
    {
        this.localHelper = GetComponent<LocalizeHelper>();
        mainLab = transform.Find("Label").GetComponent<UILabel>();
    }

    public void ShowWindow(int index)
    {
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
        this.localHelper.Localize();

        this.index = index;

        this.gameObject.SetActive(true);
        RenewWindow();
    }

    public void HideWindow()
    {
        this.gameObject.SetActive(false);
    }

    public void RenewWindow()
    {
        Invalidate();
    }

    private void Invalidate()
    {
        // The index is a one-based chapter while GetStageName is passed a zero-based value, so
        // chapter 1 is looked up as 0.
        mainLab.text = string.Format(this.localHelper.GetWord(0), Extensions.GetStageName((index - 1), -1));
    }

    private void CloseEvent()
    {
        HideWindow();
    }

    public void ConfirmButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
        BaseUIManager<DispatchUIManager>.Instance.dispatchWindow.SelectStart();
    }

    public void CancelButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }
}
