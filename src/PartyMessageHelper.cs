/*
 * Draws one line of party chat on a UILabel. Own messages are green and everyone else's are white.
 * The sender is matched by comparing the message's uid with the local user ID.
 */
using UnityEngine;

public class PartyMessageHelper : MonoBehaviour
{
    private UILabel msgLab;
    private PartyRoomWindow.PartyChatInfo data;

    private bool init = false;
    /// <summary>
    /// Runs once per object; RenewSlot calls it before every redraw.
    /// </summary>
    private void Init()
    {
        if (this.init)
            return;

        this.init = true;

        msgLab = this.GetComponent<UILabel>();
    }

    public void RenewSlot(PartyRoomWindow.PartyChatInfo data)
    {
        this.Init();

        this.data = data;
        this.Invalidate();
    }

    private void Invalidate()
    {
        this.msgLab.color = (GameDataManager.Instance.userInfo.ID == this.data.uid) ? MINE_CHAT_COLOR : OTHER_CHAT_COLOR;
        this.msgLab.text = data.Message;
    }

    ////////////////////////////////////////////
    //  0. ETC
    ////////////////////////////////////////////
    private readonly static Color MINE_CHAT_COLOR = new Color(170 / 255f, 1, 0);
    private readonly static Color OTHER_CHAT_COLOR = new Color(1, 1, 1);
}
