/*
 * Fills a text chat-slot widget for another player's message. Invalidate looks up child widgets
 * once, renames the slot from the shared ChattingManager.Count counter, and sets the icon,
 * formatted name, time and spoon sprites. It then sets the colour-tagged text and bubble sprite
 * for the chat type, and pins wide labels to 630 so long text wraps. ShowUserInfoButton depends on
 * the ChatInfo stored by Invalidate and shows the sender's profile in the visit window from the
 * server's play-info reply.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class ChatSlotHelper : MonoBehaviour {
    private ChatInfo data;
    private UITexture iconTex;
    private UILabel nameLab, msgLab, timeLab;
    private UISprite messageSpr;

    private bool isInit = false;
    private int[] itemNames = { 84003, 84052, 84006, 84117, 84313, 84555 };

    private UISprite[] sponserSpr = new UISprite[5];

    private void Init() {
        if (isInit) {
            return;
        }
        isInit = true;

        // get graphic objects in children
        Transform tr = transform;
        iconTex = tr.Find("Icon").GetComponent<UITexture>();
        nameLab = tr.Find("Label").GetComponent<UILabel>();
        msgLab = tr.Find("Message/Label").GetComponent<UILabel>();
        timeLab = tr.Find("Message/Time").GetComponent<UILabel>();

        for (int i = 0; i < 5; ++i) {
            sponserSpr[i] = tr.Find(string.Format("Label/Sponser/{0}", i)).GetComponent<UISprite>();
        }

        messageSpr = tr.Find("Message").GetComponent<UISprite>();
    }

    public void Invalidate(ChatInfo data) {
        Init();

        // init local data	
        this.data = data;
        // Six-digit zero padding, e.g. count 7 gives "000007", and the counter is shared with
        // every slot helper.
        name = ChattingManager.Count.ToString("D6");
        ChattingManager.Count++;

        // icon
        iconTex.ItemIcon(data.leaderIdx);
        //icon label
        nameLab.text = data.GetName();

        // A 12-hour clock with no AM/PM marker, so 14:05:09 shows as "02:05:09".
        timeLab.text = data.date.ToLocal().ToString("hh:mm:ss");

        // sponser
        Extensions.SetSpoonSprite(sponserSpr, data.vipLevel, false);

        // Each chat type gets its own NGUI colour tag and bubble sprite. Types that match no
        // branch use the channel colour and sprite.
        if (data.type == ChatType.Channel) {
            msgLab.text = string.Format("[CCCCCC]{0}[-]", data.text);
            messageSpr.spriteName = "ui_base_tooltip_008";
        }
        else if (data.type == ChatType.Wisper) {
            msgLab.text = string.Format("[CCAA00]{0}[-]", data.text);
            messageSpr.spriteName = "ui_base_tooltip_009";
        }
        else if (data.type == ChatType.Guild) {
            msgLab.text = string.Format("[CC4400]{0}[-]", data.text);
            messageSpr.spriteName = "ui_base_tooltip_010";
        }
        else if (data.type == ChatType.System) {
            // Item system messages are shown with no added colour tag. Any other systemChatType
            // leaves msgLab.text as it was from the slot's previous use.
            if (data.systemChatType == SystemChatType.None) {
                msgLab.text = string.Format("[CC9966]{0}[-]", data.text);
            }
            else if (data.systemChatType == SystemChatType.Item) {
                msgLab.text = data.text;
            }

            messageSpr.spriteName = "ui_base_tooltip_007";
        }

        else if (data.type == ChatType.Notice || data.type == ChatType.System) {
            msgLab.text = string.Format("[CC9966]{0}[-]", data.text);
            messageSpr.spriteName = "ui_base_tooltip_007";
        }
        else {
            msgLab.text = string.Format("[CCCCCC]{0}[-]", data.text);
            messageSpr.spriteName = "ui_base_tooltip_008";
        }

        // A label 630 or wider is pinned to 630 and grows in height instead, so a width of 700
        // wraps onto more lines. A narrower one, e.g. 400, keeps free sizing to fit its text.
        if (msgLab.localSize.x >= 630) {
            msgLab.overflowMethod = UILabel.Overflow.ResizeHeight;
            msgLab.width = 630;
        }
        else {
            msgLab.overflowMethod = UILabel.Overflow.ResizeFreely;
        }
    }

    public void ShowUserInfoButton() {
        // Only System messages skip the request; Notice messages still send it.
        if (data.type == ChatType.System) {
                return;
            }

        var infoSFSO = SFSObject.NewInstance();
            infoSFSO.PutInt("1", data.userId);
            infoSFSO.PutByte("2", 1);
            // The reply handler reads data when it runs, so a later Invalidate on this slot
            // changes the name and uid it uses.
            Protocol.GetPlayInfo.Send(infoSFSO, (isSuccess, sfsObject, code, result) => {
                if (isSuccess) {
                    var vData = new VisitUserData();
                    // Slots past the reply's hero count stay null, e.g. two heroes give [hero,
                    // hero, null].
                    Hero[] h = new Hero[3];
                    var hArray = sfsObject.GetSFSArray("1");
                    h[0] = null;
                    h[1] = null;
                    h[2] = null;
                    // Heroes fill the slots in reply order, with their stats rebuilt from the
                    // server's grade, level, strength and transcend bytes.
                    for (int i = 0; i < hArray.Count; ++i) {
                        var heroObj = hArray.GetSFSObject(i);
                        h[i] = new Hero();
                        h[i].ID = heroObj.GetInt("1");
                        h[i].curGrade = heroObj.GetByte("2");
                        h[i].curLevel = heroObj.GetByte("3");
                        h[i].curStrength = heroObj.GetByte("4");
                        h[i].curTranscend = heroObj.GetByte("5");
                        h[i].NetID = heroObj.GetInt("6");
                        h[i].SetHeroData(h[i].ID);
                        h[i].RenewBasicStat();
                    }

                    vData.hero = h;
                    vData.level = sfsObject.GetInt("2");
                    vData.vipLevel = sfsObject.GetByte("3");
                    vData.guildName = sfsObject.GetUtfString("4");
                    vData.fightPoint = sfsObject.GetInt("5");
                    vData.iconId = sfsObject.GetInt("6");
                    vData.name = data.nickname;
                    vData.uid = data.userId;

                    // show Visit,
                    BaseUIManager<VisitUIManager>.Instance.visitWindow.ShowWindow(vData, true);
                }
            });
    }
}
