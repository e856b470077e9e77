/*
 * Main siege screen that caches three dungeon slots and two popups on Awake and refreshes them
 * each time ShowWindow opens it. ShowWindow registers CloseEvent with GameManager.AddUI, and the
 * close button calls GameManager.BackUI. CloseEvent reopens the challenge mode window and destroys
 * the whole siege UI with isLobby set.
 */
using UnityEngine;
using UI.Slot;
using Script.Data.Enum;

public class SiegeWindow : Team1
{
    /// <summary>
    /// Set once in Awake and reached by SiegeDungeonSlot through SiegeUIManager to show the fight
    /// point limit.
    /// </summary>
    public FightPointLimitPopup fightPointPopup { get; set; }
    public SiegeMatchingPopup matchingPopup { get; set; }

    private SiegeDungeonSlot[] dungeonSlot = new SiegeDungeonSlot[3];

    private void Awake()
    {
        Init();
        Transform baseWindow = transform;
        for (int ix = 0; ix < 3; ++ix)
        {
            dungeonSlot[ix] = baseWindow.Find(string.Format("Dungeon/Grid/{0}", ix)).GetComponent<SiegeDungeonSlot>();
        }

        fightPointPopup = baseWindow.Find("FightPointLimitPopup").GetComponent<FightPointLimitPopup>();
        matchingPopup = baseWindow.Find("MatchingPopup").GetComponent<SiegeMatchingPopup>();
    }

    public void ShowWindow()
    {
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        SoundManager.Instance.PlayEffect("Sound_Popup");
        GameManager.Instance.AddUI(CloseEvent);
        gameObject.SetActive(true);
        Invalidate_Team1();

        // Slots refresh on every show, so stage locks and rewards follow the current user data.
        for (int ix = 0; ix < 3; ++ix)
        {
            dungeonSlot[ix].Invalidate();
        }
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI(true);
    }

    private void CloseEvent()
    {
        TownUIManager.Instance.challengeModeWindow.ShowWindow();
        BaseUIManager<SiegeUIManager>.Instance.DestoryUI(true);
    }

    public void HelpButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73006);
    }
}
