/*
 * Handles an incoming friendly PvP challenge. The challenge is ignored while the player is in a
 * party, rejected automatically while the sleep window is showing, and otherwise put to the player
 * in a choice popup. Accepting sends PVPFriendlyAccept, unless
 * Extensions.CheckNobody(E_InGameType.PVPFriendly) returns true, in which case the player is
 * offered a shortcut to the hero screen instead. Declining sends PVPFriendlyReject. Every reply
 * carries the match id from Globals.friendBattleMatchId under key "1", and also under key "2" the
 * channel string when the challenge had one.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class PVPFriendlyReceiveHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.PVPFriendlyReceive; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        // Returning here sends no reply at all, so the challenger gets neither an accept nor a
        // reject while the local player is in a party.
        if (NonCreateSingleton<MultiManager>.Instance.IsInParty)
        {
            return true;
        }

        bool isDifferentChannel = false;
        string channel = string.Empty;
        // Key "4" is present only when the challenge carries a channel; it is then added under key
        // "2" to whichever reply is sent.
        if (sfsParams.ContainsKey("4"))
        {
            isDifferentChannel = true;
            channel = sfsParams.GetUtfString("4");
        }

        // The popup callbacks below read this global when the player answers, not a local copy, so
        // they send whatever id is stored at that moment.
        Globals.friendBattleMatchId = sfsParams.GetInt("2");
        // While the sleep window is active the challenge is declined at once and no popup is
        // shown.
        if (BaseUIManager<PopupUIManager>.Instance.sleepWindow.sleepObj.activeSelf)
        {
            SFSObject sfsObject = SFSObject.NewInstance();
            sfsObject.PutInt("1", Globals.friendBattleMatchId);
            if (isDifferentChannel)
            {
                sfsObject.PutUtfString("2", channel);
            }
            Protocol.PVPFriendlyReject.Send(sfsObject);
            return true;
        }

        var popupword = LocalizationData.Instance.GetPopupWord(84936);
        // The popup text gets the int at key "3" as {0} and the string at key "1" as {1}.
        var str = string.Format(popupword.info, sfsParams.GetInt("3"), sfsParams.GetUtfString("1"));

        BasisPopupUIManager.Instance.choiceWindow.ShowPopup(str, delegate (bool isYes)
        {
            if (isYes)
            {
                // When this returns true no accept is sent; popup 84929 instead offers to close
                // the current UI and open hero window 2.
                if (Extensions.CheckNobody(E_InGameType.PVPFriendly))
                {
                    BasisPopupUIManager.Instance.selectWindow.ShowPopup(84929, delegate (bool isOk)
                    {
                        if (isOk)
                        {
                            Extensions.DestroyUIForGoShortcut();
                            BaseUIManager<HeroUIManager>.Instance.window.ShowUI(2);
                        }
                    });
                }
                else
                {
                    SFSObject sfsObject = SFSObject.NewInstance();
                    sfsObject.PutInt("1", Globals.friendBattleMatchId);
                    if (isDifferentChannel)
                    {
                        sfsObject.PutUtfString("2", channel);

                        SFSObject changeObject = SFSObject.NewInstance();
                        changeObject.PutInt("1", Globals.friendBattleMatchId);

                        // For a challenge with a channel, a second payload holding only the match
                        // id is registered with ServerChangeHandler along with the accept sender,
                        // and this happens before the accept itself is sent.
                        ServerChangeHandler.SetServerChangeFunc(Protocol.PVPFriendlyAccept.Send, changeObject);
                    }
                    Protocol.PVPFriendlyAccept.Send(sfsObject);
                }
            }
            else
            {
                SFSObject sfsObject = SFSObject.NewInstance();
                sfsObject.PutInt("1", Globals.friendBattleMatchId);
                if (isDifferentChannel)
                {
                    sfsObject.PutUtfString("2", channel);
                }
                Protocol.PVPFriendlyReject.Send(sfsObject);
            }
        });

        // The handler returns true on every path, including the party and sleep early exits.
        return true;
    }
}
