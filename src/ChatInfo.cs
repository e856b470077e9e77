/*
 * Holds one chat message (sender, text, item-drop fields, timestamp) and builds the sender's
 * display name. The constructor stamps the current game time, and System and Notice messages get a
 * fixed leader icon index and a localized GM nickname, which GetName returns unchanged.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class ChatInfo {
    public ChatType type;
    public SystemChatType systemChatType;
    public int userId;
    public string nickname;
    public string guildName = string.Empty;
    public string text;
    public int leaderIdx;
    public byte vipLevel;
    public int level;
    public string wisper;
    public int index;
    public int itemType;
    public string itemName;
    public int grade;
    public bool isPiece;
    public int count;
    public byte getType;
    public bool isSelf = false;
    public DateTime date;
    public int linkId;

    public ChatInfo(ChatType type = ChatType.Channel) {
        date = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
        systemChatType = SystemChatType.None;
        this.type = type;

        if (type == ChatType.System || type == ChatType.Notice) {
            leaderIdx = 10005;
            nickname = string.Format("{0} GM{1}", LocalizationData.Instance.GetWord(90105), LocalizationData.Instance.GetWord(90501));
        }
    }

    public string GetGuildName() {
        if (string.IsNullOrEmpty(guildName)) {
            return string.Empty;
        }
        // The guild is wrapped in an NGUI colour tag, e.g. "Lions" gives "[FF5500][Lions][-]"; an
        // empty name adds no tag.
        return string.Format("[FF5500][{0}][-]", guildName);
    }

    public string GetName() {
        if (type == ChatType.System || type == ChatType.Notice) {
            return nickname;
        }
        // With no guild, level 12 and nickname "Ann", this gives " Lv.12Ann" with a leading space.
        return string.Format("{0} Lv.{1}{2}", GetGuildName(), level, nickname);
    }
}
