/*
 * Lets the player pick a guide topic for the town NPC talk window. A chosen button index sets the
 * static guide NPC type on TownNPCController, changes the parent NPCTalkWindow's data, closes this
 * popup and redraws the talk window. Init must run first to find the NPCTalkWindow on the parent
 * transform. ShowPopup registers CloseEvent with GameManager so BackUI can hide the popup.
 */
using UnityEngine;
using UI.Helper;

public class NPCSelectPopup : MonoBehaviour {
    NPCTalkWindow talkWindow;

    LocalizeHelper localHelper;

    public void Init() {
        talkWindow = transform.parent.GetComponent<NPCTalkWindow>();
    }

    public void ShowPopup() {
        GameManager.Instance.AddUI(CloseEvent);
        gameObject.SetActive(true);

        // The helper is fetched on every showing, so Init only has to find the talk window.
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void HidePopup() {
        GameManager.Instance.BackUI();
    }

    void CloseEvent() {
        gameObject.SetActive(false);
    }

    public void GuideButtonClick(string _index) {

        // int.Parse throws a FormatException on text that is not an integer. Indexes 0 to 11 each
        // map to one NPCType and one text id for ChangeData, and the second argument is the same
        // in every case. Any other number changes nothing, but the popup still closes and the talk
        // window still redraws.
        switch (int.Parse(_index)) {
            case 0:
                TownNPCController.guideNPCType = TownNPCController.NPCType.Arena;
                talkWindow.data.ChangeData(80621, 14035);
                break;
            case 1:
                TownNPCController.guideNPCType = TownNPCController.NPCType.Secret;
                talkWindow.data.ChangeData(80622, 14035);
                break;
            case 2:
                TownNPCController.guideNPCType = TownNPCController.NPCType.Guild;
                talkWindow.data.ChangeData(80623, 14035);
                break;
            case 3:
                TownNPCController.guideNPCType = TownNPCController.NPCType.Diary;
                talkWindow.data.ChangeData(80613, 14035);
                break;
            case 4:
                TownNPCController.guideNPCType = TownNPCController.NPCType.Seal;
                talkWindow.data.ChangeData(80614, 14035);
                break;
            case 5:
                TownNPCController.guideNPCType = TownNPCController.NPCType.Rank;
                talkWindow.data.ChangeData(80615, 14035);
                break;
            case 6:
                TownNPCController.guideNPCType = TownNPCController.NPCType.Shop;
                talkWindow.data.ChangeData(80616, 14035);
                break;
            case 7:
                TownNPCController.guideNPCType = TownNPCController.NPCType.Worldboss;
                talkWindow.data.ChangeData(80617, 14035);
                break;
            case 8:
                TownNPCController.guideNPCType = TownNPCController.NPCType.Explore;
                talkWindow.data.ChangeData(80618, 14035);
                break;
            case 9:
                TownNPCController.guideNPCType = TownNPCController.NPCType.Openworld;
                talkWindow.data.ChangeData(80619, 14035);
                break;
            case 10:
                TownNPCController.guideNPCType = TownNPCController.NPCType.Tooltip;
                talkWindow.data.ChangeData(80620, 14035);
                break;
            case 11:
                TownNPCController.guideNPCType = TownNPCController.NPCType.Gift;
                talkWindow.data.ChangeData(80630, 14035);
                break;
            default:
                break;
        }

        // The popup closes before the talk window redraws with the data just set.
        HidePopup();
        talkWindow.Invalidate();
    }

    public void CloseButtonClick() {
        HidePopup();
    }
}
