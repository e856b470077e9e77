/*
 * Fills the local player's own text chat slot. After a one-time child lookup, Invalidate renames
 * the slot from the shared ChattingManager.Count counter, sets green-tagged text and the 12-hour
 * time, and pins labels 736 or wider at 736 so longer text wraps.
 */
using UnityEngine;

public class ChatSlotSelfHelper : MonoBehaviour {
    private ChatInfo data;
    private UILabel msgLab, timeLab;
    private bool isInit = false;

    private void Init() {
        if (isInit) {
            return;
        }
        isInit = true;

        // get graphic objects in children
        Transform tr = transform;
        msgLab = tr.Find("Message/Label").GetComponent<UILabel>();
        timeLab = tr.Find("Message/Time").GetComponent<UILabel>();
    }

    public void Invalidate(ChatInfo data) {
        Init();

        // init local data	
        this.data = data;
        name = ChattingManager.Count.ToString("D6");
        ChattingManager.Count++;

        //chat label
        if (data.type == ChatType.Wisper) {
            // A whisper names its recipient in white, e.g. wisper "Ann" and text "hi" give "To
            // Ann:" followed by "hi" in green.
            msgLab.text = string.Format("[FFFFFF]To {0}:[-] [77B200]{1}[-]", data.wisper, data.text);
        } else {
            msgLab.text = string.Format("[77B200]{0}[-]", data.text);
        }

        if (msgLab.localSize.x >= 736) {
            msgLab.overflowMethod = UILabel.Overflow.ResizeHeight;
            msgLab.width = 736;
        }
        else {
            msgLab.overflowMethod = UILabel.Overflow.ResizeFreely;
        }
        timeLab.text = data.date.ToLocal().ToString("hh:mm:ss");
    }
}
