/*
 * Draws one entry in the party room list and sends the join request when the enter button is
 * pressed. Invalidate stores the PartyRoomInfo and fills the labels from it. EnterButtonClick
 * later reads dungeon, channel and room index from that stored info.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Logging;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
public class PartyRoomHelper : MonoBehaviour
{
    private UILabel numberLab;
    private UILabel nameLab;
    private UILabel fightPointLab;
    private UILabel remainSlotLab;
    private GameObject maskButtonObj;

    private PartyRoomInfo data;
    private bool init = false;

    private LocalizeHelper localHelper;

    private void Init()
    {
        if (this.init)
            return;

        this.init = true;

        var tran = this.transform;

        this.numberLab = tran.Find("Number").GetComponent<UILabel>();
        this.nameLab = tran.Find("Name").GetComponent<UILabel>();
        this.fightPointLab = tran.Find("MinFightPoint/Label").GetComponent<UILabel>();
        this.remainSlotLab = tran.Find("RemainSlot/Label").GetComponent<UILabel>();
        this.maskButtonObj = tran.Find("EnterButton/Mask").gameObject;
    }

    public void Invalidate(PartyRoomInfo info)
    {
        // Localization runs on every redraw, before the lazy Init.
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        this.Init();

        this.data = info;

        this.numberLab.text = data.roomIndex.ToString();
        this.nameLab.text = data.name;
        this.fightPointLab.text = string.Format("{0}▲", data.minFightPoint);
        // remainSlot counts free places, so the label shows occupied places out of four; for
        // example, remainSlot 1 shows "3/4".
        this.remainSlotLab.text = string.Format("{0}/4", (4 - data.remainSlot));
        // The mask over the enter button appears only when no free slot is left.
        this.maskButtonObj.SetActive((this.data.remainSlot == 0));
    }

    public void EnterButtonClick()
    {
        ISFSObject sendData = SFSObject.NewInstance();
        sendData.PutInt("1", this.data.dungeonIndex);
        sendData.PutInt("2", this.data.channel);
        sendData.PutInt("3", this.data.roomIndex);
        sendData.PutInt("4", NonCreateSingleton<MultiManager>.Instance.selectedHeroNetId);

        // The same send function and payload are first registered with ServerChangeHandler, with
        // the flag true, and then sent immediately.
        ServerChangeHandler.SetServerChangeFunc(Protocol.PartyRoomJoin.Send, sendData, true);
        Protocol.PartyRoomJoin.Send(sendData);
    }
}
