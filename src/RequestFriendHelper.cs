/*
 * Binds one row of incoming friend requests and handles its buttons. Accept and reject both send
 * the request id with key "2" set to 1 or 0; on success the request is removed from the shared
 * request list and the friendship window redraws it. Accept is refused with a message, and nothing
 * is sent, when the requester is in the chat block dictionary. The visit button fetches the
 * requester's play info and opens the visit window.
 */
using UnityEngine;
using Script.Data.Enum;
using Script;
using Sfs2X.Entities.Data;

public class RequestFriendHelper : MonoBehaviour
{
    private bool isAwake = false;
    private UITexture iconTex;
    private UILabel nameLab;

    /// <summary>
    /// The request shown in this row: requestId identifies the request to the server, and userId
    /// identifies the requester.
    /// </summary>
    RequestFriendData friendData;
    private LocalizeHelper localHelper;

    void Awake()
    {
        if (isAwake)
            return;
        isAwake = true;

        iconTex = transform.Find("Icon/Texture").GetComponent<UITexture>();
        nameLab = transform.Find("Name").GetComponent<UILabel>();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void FriendInit(RequestFriendData data)
    {
        if (!isAwake)
            Awake();
        
        friendData = data;
        iconTex.ItemIcon(friendData.leaderId);
        nameLab.text = string.Format("Lv.{0} {1} {2}", friendData.level, ReputationDataHelper.Instance.GetName(friendData.titleId), friendData.name);
    }

    /// <summary>
    /// Removes this row's request from the shared list before asking the window to redraw, so that
    /// the redraw no longer includes it.
    /// </summary>
    void RespondToFriendRequestUI()
    {
        FriendShipDataHelper.Instance.requestFriendList.Remove(friendData);
        BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.RefrashRequestFriend();
    }

    public void AcceptFriendButton()
    {
        // Checked before any request is built, so a blocked user cannot be accepted from this row.
        if (NonCreateSingleton<ChattingManager>.Instance.chatBlockDic.ContainsKey(friendData.userId))      
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85285);
            return;
        }
        
        SFSObject reqS = SFSObject.NewInstance();
        reqS.PutInt("1", friendData.requestId);
        reqS.PutByte("2", (byte)1);
        Protocol.RespondToFriendRequest.Send(reqS, (isSuccess, sfsObject, code, result) =>
            {
            if (isSuccess)
                RespondToFriendRequestUI();
            else
                LocalizationData.Instance.GetSeverErrorToString(code, result);
        });
    }

    public void RejectFriendButton()
    {
        SFSObject reqS = SFSObject.NewInstance();
        reqS.PutInt("1", friendData.requestId);
        reqS.PutByte("2", (byte)0);
        Protocol.RespondToFriendRequest.Send(reqS, (isSuccess, sfsObject, code, result) =>
            {
            if (isSuccess)
                RespondToFriendRequestUI();
            else
                LocalizationData.Instance.GetSeverErrorToString(code, result);
        });
    }

    /// <summary>
    /// Uses the same decoding as the other rows, but assigns the read values straight to the hero
    /// fields; isFriend is not set here.
    /// </summary>
    public void VisitButtonClick()
    {
        SFSObject reqS = SFSObject.NewInstance();
        reqS.PutInt("1", friendData.userId);
        reqS.PutByte("2", (byte)1);
        Protocol.GetPlayInfo.Send(reqS, (isSuccess, sfsObject, code, result) =>
            {
            if (isSuccess)
            {
                VisitUserData userData = new VisitUserData();
                Hero[] heros = new Hero[3];
                ISFSArray heroArray = sfsObject.GetSFSArray("1");

                heros[0] = null;
                heros[1] = null;
                heros[2] = null;
                // Entry i fills slot i, and slots past the array's length stay null.
                for (int i = 0; i < heroArray.Count; i++)
                {
                    ISFSObject hObject = heroArray.GetSFSObject(i);
                    heros[i] = new Hero();
                    heros[i].ID = hObject.GetInt("1");
                    heros[i].curGrade = hObject.GetByte("2");
                    heros[i].curLevel = hObject.GetByte("3");
                    heros[i].curStrength = hObject.GetByte("4");
                    heros[i].curTranscend = hObject.GetByte("5");
                    heros[i].NetID = hObject.GetInt("6");
                    heros[i].SetHeroData(heros[i].ID);
                    heros[i].RenewBasicStat();
                }
                userData.hero = heros;

                userData.level = sfsObject.GetInt("2");
                userData.vipLevel = sfsObject.GetByte("3");
                userData.guildName = sfsObject.GetUtfString("4");
                userData.fightPoint = sfsObject.GetInt("5");

                userData.iconId = friendData.leaderId;
                userData.name = friendData.name;
                userData.uid = friendData.userId;

                BaseUIManager<VisitUIManager>.Instance.visitWindow.ShowWindow(userData, true);
            }
        });
    }
}
