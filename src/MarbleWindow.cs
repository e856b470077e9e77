/*
 * Hosts the marble tab, and Init must run before ShowWindow because it caches and initializes the
 * tab and localizes the labels. ShowWindow registers CloseEvent with the game manager and opens
 * the tab. The close button calls BackUI rather than closing directly, and CloseEvent destroys the
 * whole manager.
 */
using UnityEngine;

public class MarbleWindow : MonoBehaviour
{
    private bool awake;
    private LocalizeHelper localHelper;

    //Marble
    private MarbleTab marble;

    public void Init()
    {
        Transform tr = transform;
        marble = tr.Find("Marble").GetComponent<MarbleTab>();
        marble.Init();
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
    }

    public void ShowWindow()
    {
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        // CloseEvent is handed to the game manager here, so the back action can close this screen.
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
        marble.ShowWindow();
    }

    public void CloseButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    private void CloseEvent()
    {
        MarbleUIManager.Instance.DestroyUI();
    }

    public void HelpButton()
    {
        PopupUIManager.Instance.helpWindow.ShowPopup(73036);
    }
}
