/*
 * Trigger gate that acts only when a collider on the player layer enters and its MultiController
 * reports IsMine. The serialized type then picks one action: open the guild town, return to the
 * town, or show a confirmation popup.
 */
using UnityEngine;

public class TownGate : MonoBehaviour
{
    public GateType type;

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.layer == Globals.Layer.PLAYER)
        {
            MultiController mc = c.gameObject.GetComponent<MultiController>();

            if (mc.IsMine())
            {
                if (type == GateType.GoGuild)
                {
                    JoystickManager.Instance.OnPress(false);
                    TownUIManager.Instance.townWindow.GoGuild();
                }
                else if (type == GateType.GoLobby)
                {
                    JoystickManager.Instance.OnPress(false);
                    GuildTownUIManager.Instance.guildTownWindow.TownButtonClick();
                }
                else if (type == GateType.GoCastle)
                {
                    // The castle gate only shows popup text 83065 and passes null as the popup's
                    // callback.
                    PopupData pData = LocalizationData.Instance.GetPopupWord(83065);
                    BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(pData.title, pData.info, UIWidget.Pivot.Center, null);
                }
            }
        }
    }

    public enum GateType
    {
        GoGuild = 0,
        GoLobby,
        GoCastle
    }
}
