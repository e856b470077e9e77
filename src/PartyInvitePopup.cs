/*
 * Lets the player pick one online friend and sends a party invite for them. Init wires the list
 * view callbacks. ShowPopup resets the selection to -1 and asks FriendShipDataHelper to renew the
 * friend list. Invalidate loads the online friends and rebuilds the list, whose rows are
 * PartyInviteHelper objects that share selectedFriendId with this popup. OkButtonClick sends the
 * invite only when a friend is selected, and it closes the popup in either case.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Logging;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;

public class PartyInvitePopup : MonoBehaviour
{
    public CUIListView friendListView;

    private List<FriendData> onlineFriends;

    /// <summary>
    /// Written by the PartyInviteHelper rows; -1 means nothing is selected.
    /// </summary>
    public int selectedFriendId;

    private LocalizeHelper localHelper;
    ////////////////////////////////////////
    //  1. Init
    ////////////////////////////////////////
    public void Init()
    {
        //  1. 친구 리스트 설정
        this.friendListView.OnUpdateItem = this.OnUpdateFriend;
        // The count callback reads onlineFriends, so Invalidate has to assign that list before the
        // list view asks for items.
        this.friendListView.OnGetItemCount = this.OnGetCountFriend;
    }

    ////////////////////////////////////////
    //  2. 기본 팝업 이벤트 처리
    ////////////////////////////////////////
    public void ShowPopup()
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

        // Registers CloseEvent, so the BackUI call in HidePopup deactivates this popup.
        NonCreateSingleton<GameManager>.Instance.AddUI(this.CloseEvent);

        this.gameObject.SetActive(true);

        //  1. 초기화
        this.selectedFriendId = -1;

        //  2. 바인딩
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        //  3. 친구 리스트
        FriendShipDataHelper.Instance.RenewFriendList(false);
    }
    
    public void HidePopup()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    private void CloseEvent()
    {
        this.gameObject.SetActive(false);
    }

    public void AllReleaseInvite()
    {
        // FindObjectsOfType returns only active instances, so rows that are currently inactive
        // keep their look until their next Invalidate.
        PartyInviteHelper[] helpers = GameObject.FindObjectsOfType<PartyInviteHelper>();

        for (int i = 0; i < helpers.Length; i++)
        {
            helpers[i].ReleaseCheck();
        }
    }

    ////////////////////////////////////////
    //  3. Invalidate
    ////////////////////////////////////////
    public void Invalidate()
    {
        this.onlineFriends = FriendShipDataHelper.Instance.GetOnlineFriendList();
        // Reinitializing the list view makes it query OnGetCountFriend and OnUpdateFriend again
        // for the new list.
        this.friendListView.Init();
    }
    private void OnUpdateFriend(int index, GameObject go)
    {
        PartyInviteHelper helper = go.GetComponent<PartyInviteHelper>();
        helper.Invalidate(this.onlineFriends[index]);
    }

    private int OnGetCountFriend()
    {
        return this.onlineFriends.Count;
    }

    //	1. 버튼 이벤트 처리
    public void OkButtonClick()
    {
        //  선택된 UID가 존재한다면 초대 요청을 보낸다.
        if (this.selectedFriendId != -1)
        {
            ISFSObject sendData = SFSObject.NewInstance();
            sendData.PutInt("1", this.selectedFriendId);

            Protocol.PartyRoomInvite.Send(sendData);
        }

        // The popup closes whether or not an invite was sent.
        this.HidePopup();
    }
}
