/*
 * Fills a chat-slot widget for another player's emoticon message and opens that player's profile
 * on request. Invalidate does the one-time child lookup, renames the GameObject from the shared
 * ChattingManager.Count counter, and then sets the icon, name, time, spoon sprites and emoticon
 * texture. ShowUserInfoButton reads the ChatInfo stored by Invalidate, so Invalidate must run
 * first. It then requests play info for the sender and builds VisitUserData from the reply.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class ChatSlotEmoticonHelper : MonoBehaviour {
    private ChatInfo data;
    private UITexture iconTex;
    private UILabel nameLab, timeLab;
    private UITexture emoticonTex;

    private bool isInit = false;

    private UISprite[] sponserSpr = new UISprite[5];

    /// <summary>
    /// The isInit guard makes repeat calls return at once, so Invalidate can call this every time.
    /// </summary>
    private void Init() {
        if (isInit) {
            return;
        }
        isInit = true;

        // get graphic objects in children
        Transform tr = transform;
        iconTex = tr.Find("Icon").GetComponent<UITexture>();
        nameLab = tr.Find("Label").GetComponent<UILabel>();
        emoticonTex = tr.Find("Message/Emoticon").GetComponent<UITexture>();
        timeLab = tr.Find("Message/Time").GetComponent<UILabel>();

        for (int i = 0; i < 5; ++i) {
            sponserSpr[i] = tr.Find(string.Format("Label/Sponser/{0}", i)).GetComponent<UISprite>();
        }
    }

    public void Invalidate(ChatInfo data) {
        Init();

        // init local data	
        this.data = data;
        // The name is the counter zero-padded to six digits, e.g. 42 gives "000042". The counter
        // is shared with the other slot helpers, so each Invalidate takes the next number.
        name = ChattingManager.Count.ToString("D6");
        ChattingManager.Count++;

        // icon
        iconTex.ItemIcon(data.leaderIdx);
        //icon label
        nameLab.text = data.nickname;
        // hh is the 12-hour clock, so 14:05:09 shows as "02:05:09" with no AM/PM marker.
        timeLab.text = data.date.ToLocal().ToString("hh:mm:ss");

        // sponser
        Extensions.SetSpoonSprite(sponserSpr, data.vipLevel, false);

        // Remove(0, 1) drops the first character of the text, so text "x3" loads "Emoticon3" from
        // itemicon.unity3d. Empty text throws here.
        emoticonTex.mainTexture = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<Texture>("itemicon.unity3d", string.Format("Emoticon{0}", data.text.Remove(0, 1)));
    }

    public void ShowUserInfoButton() {
            // System messages send no request; Notice and all other types do.
            if (data.type == ChatType.System) {
                return;
            }

            var infoSFSO = SFSObject.NewInstance();
            infoSFSO.PutInt("1", data.userId);
            infoSFSO.PutByte("2", 1);
            // The callback runs when the reply arrives and reads data at that time, so a later
            // Invalidate changes the name and uid used.
            Protocol.GetPlayInfo.Send(infoSFSO, (isSuccess, sfsObject, code, result) => {
                if (isSuccess) {
                    var vData = new VisitUserData();
                    // There are three hero slots. Entries beyond the reply's array stay null, e.g.
                    // one hero gives [hero, null, null].
                    Hero[] h = new Hero[3];
                    var hArray = sfsObject.GetSFSArray("1");
                    h[0] = null;
                    h[1] = null;
                    h[2] = null;
                    for (int i = 0; i < hArray.Count; ++i) {
                        var heroObj = hArray.GetSFSObject(i);
                        h[i] = new Hero();
                        h[i].ID = heroObj.GetInt("1");
                        h[i].curGrade = heroObj.GetByte("2");
                        h[i].curLevel = heroObj.GetByte("3");
                        h[i].curStrength = heroObj.GetByte("4");
                        h[i].curTranscend = heroObj.GetByte("5");
                        h[i].NetID = heroObj.GetInt("6");
                        // SetHeroData gets the ID just read, and RenewBasicStat runs after grade,
                        // level, strength and transcend are set.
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
