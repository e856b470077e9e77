/*
 * Runs the guild member list. It owns memberList, hands it to CUIListView through the OnUpdateItem
 * and OnGetItemCount callbacks, and handles the send-all and receive-all heart buttons. Invalidate
 * loads the data: it calls Init once to wire the callbacks, then replaces memberList with
 * GuildData's list. GuildMemberHelper rows edit the same GuildMemberData objects and call
 * RemoveMember after a kick, and each local change here ends in ViewInit to redraw.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SealServerCommon.DataWraper.Guild;
using Sfs2X.Entities.Data;
using SealServerCommon.DataWraper.User;
using Script.Data.Enum;

public class GuildMemberTab : MonoBehaviour
{
    LocalizeHelper localHelper;
    //! ListView
    public CUIListView guildMemberView;

    //! History
    UILabel memberLab;

    //! variable
    private bool isInit = false;
    /// <summary>
    /// Starts empty, so the list view sees 0 items until Invalidate runs.
    /// </summary>
    List<GuildMemberData> memberList = new List<GuildMemberData>();

    public void Init()
    {
        if (isInit)
        {
            return;
        }

        isInit = true;
        var tr = transform;

        memberLab = tr.Find("History/Count").GetComponent<UILabel>();

        guildMemberView.OnUpdateItem = OnUpdateItem;
        guildMemberView.OnGetItemCount = OnGetItemCount;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    //! 윈도우 숨기기
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    //! ItemViews - UpdateItem
    public void OnUpdateItem(int index, GameObject go)
    {
        GuildMemberHelper helper = go.GetComponent <GuildMemberHelper>();
        // Each row gets the master flag from GuildData, which decides whether the enroll button
        // shows on the player's own row.
        helper.RenewSlot(memberList[index], GuildData.Instance.guildInfoData.isMaster);
    }

    //! ItemViews - GetItemCount
    public int OnGetItemCount()
    {
        return memberList.Count;
    }

    public void Invalidate()
    {
        Init();

        // The label reads (count/max), with max taken from GUILD_MEMBER_MAX for the guild level;
        // 12 members and a max of 20 give "(12/20)".
        memberLab.text = string.Format("({0}/{1})", BaseUIManager<GuildUIManager>.Instance.guildWindow.guildInfoData.memberNum.ToString(), BasisType.GUILD_MEMBER_MAX.GetInt(BaseUIManager<GuildUIManager>.Instance.guildWindow.guildInfoData.level));
        memberList = GuildData.Instance.GetGuildMeberList();
        this.gameObject.SetActive(true);
        // The list view is set up only after memberList is replaced, so its callbacks read the new
        // list.
        guildMemberView.Init(true);
    }

    void ViewInit()
    {
        // More than 6 items takes Refresh, otherwise Init(true): 7 members refresh, 6
        // reinitialise.
        if (OnGetItemCount() > 6)
        {
            guildMemberView.Refresh();
        }
        else
        {
            guildMemberView.Init(true);
        }
    }

    //! 멤버 제거
    public void RemoveMember(int id)
    {
        // max_i is cached, so the break after RemoveAt is required, or the loop would read past
        // the end of the shortened list. Only the first match is removed, and an unknown id leaves
        // the list unchanged but still redraws.
        for(int i=0, max_i = memberList.Count; i<max_i; ++i)
        {
            if ( memberList[i].id.Equals(id))
            {
                memberList.RemoveAt(i);
                break;
            }
        }

        ViewInit();
    }

    //! 관리 신청
    public void ManagerButton()
    {
        ViewInit();
    }

    //! 가입 승인.거절
    public void ConfirmButton()
    {
        ViewInit();
    }

    //! 모두 하트 보내기
    public void AllSendButton()
    {
        if (GuildData.Instance.IsExitGuild())
        {
            return;
        }

        SFSObject sendObj = SFSObject.NewInstance();
        // Sends id 0 and byte 1, where the single-member send sends a member id and byte 0.
        sendObj.PutInt("1", 0);
        sendObj.PutByte("2", 1);

        Protocol.SendHeartToGuildMember.Send(sendObj, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
        {
            if ( isSuccess )
            {
                int uid = sfsObject.GetInt("1");
                int totalHonorPoint = sfsObject.GetInt("2");
                GameKeyManager.Instance.SetHonorPoint(totalHonorPoint);
                SendHeartToGuildMemberAllComplete();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString( code, result);
            }
        });
    }

    void SendHeartToGuildMemberAllComplete()
    {
        for (int i = 0, max_i = memberList.Count; i < max_i; ++i)
        {
            // Only members whose cooldown has passed get a new one, and members still cooling keep
            // their honorTime; this matches the isSendHonor test in GuildMemberHelper.
            if (GameKeyManager.Instance.CurTime.Ticks > memberList[i].honorTime.Ticks)
            {
                memberList[i].honorTime = GameKeyManager.Instance.CurTime.AddSeconds(BasisType.GUILD_MEMBER_HONOR_TRADE_COOLTIME.GetInt(-1));
            }
        }
        ViewInit();
    }

    //! 모두 받기
    public void AllReceiveButton()
    {
        SFSObject sendObj = SFSObject.NewInstance();
        sendObj.PutInt("1", 0);
        sendObj.PutByte("2", 1);
        Protocol.ReceiveHeartFromGuildMember.Send(sendObj, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
        {
            if ( isSuccess )
            {
                int uid = sfsObject.GetInt("1");
                int totalHonorPoint = sfsObject.GetInt("2");
                GameKeyManager.Instance.SetHonorPoint(totalHonorPoint);
                ReceiveHeartFromGuildMemberAllComplete();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString( code, result);
            }
        });
    }
    void ReceiveHeartFromGuildMemberAllComplete()
    {
        for(int i=0, max_i = this.memberList.Count; i<max_i ; ++i)
        {
            // Every member is marked as received, whatever state it had before.
            memberList[i].honorState = 1;
        }
        ViewInit();
    }
}
