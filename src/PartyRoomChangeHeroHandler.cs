/*
 * Applies a party member's hero change. The member record under key "1" is read. When its uid
 * matches the local user, the guild hero window and the party search window switch to the hero
 * index from key "3". For every member, the local one included, a full PartyUserInfo built from
 * keys "1" to "12" is passed to the room window.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class PartyRoomChangeHeroHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.PartyRoomChangeHero; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        ISFSObject info = sfsParams.GetSFSObject("1");

        int uid = info.GetInt("1");
        int heroIdx = info.GetInt("3");
        int heroId = info.GetInt("4");

        // The match is on the numeric user ID, so only the local player's own hero windows are
        // refreshed.
        if (uid == GameDataManager.Instance.userInfo.ID)
        {
            BaseUIManager<GuildHeroUIManager>.Instance.guildHeroWindow.ShowWindow(HeroDataHelper.Instance.GetHero(heroIdx));
            BaseUIManager<PartyUIManager>.Instance.SearchWindow.ChangeHero(heroIdx);
        }

        // The keys are read again from the same record, so uid and heroIdx above always agree with
        // this PartyUserInfo.
        PartyUserInfo partyUserInfo = new PartyUserInfo(info.GetInt("1"), info.GetUtfString("2"), info.GetInt("3"), info.GetInt("4"), info.GetByte("5"), info.GetShort("6"), info.GetByte("7"), info.GetByte("8"), info.GetInt("9"), info.GetBool("10"), info.GetBool("11"), info.GetByte("12"));
        BaseUIManager<PartyUIManager>.Instance.RoomWindow.ChangeHero(uid, partyUserInfo);

        return true;
    }
}
