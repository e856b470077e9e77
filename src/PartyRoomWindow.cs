/*
 * Runs the party room screen: a header with room number, name, minimum fight point and open state,
 * four user slots, ready and start buttons, and a party chat. Init caches child widgets and must
 * run before ShowWindow. ShowWindow takes the room and user list. After that, public methods
 * called with server updates (ReadyUser, EnterNewUser, ChangeHero, ExitUser, ChangeRoomOpen,
 * ChangeLastChat) change roomInfo, userInfoList or chatList and redraw. Leader status and the
 * button set are worked out again from userInfoList on each user redraw. Leaving goes through the
 * GameManager back stack to CloseEvent, which sends the leave packet and returns to the search
 * window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Logging;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;

public class PartyRoomWindow : MonoBehaviour
{
    #region 1. UI 상단
    private UILabel nameLab;
    private UILabel fightPointLab;
    private UISprite isOpenSpr;
    private UILabel isOpenLab;
    #endregion

    #region 2. UI 하단
    /// <summary>
    /// Four fixed slots; Invalidate_User fills the first ones in list order and clears the rest.
    /// </summary>
    private PartyUserSlot[] userSlots = new PartyUserSlot[4];

    private GameObject readyBtnObj;
    private GameObject readyCancelBtnObj;
    private GameObject startBtnObj;
    private GameObject startBtnMaskObj;

    private UIInput chatInp;
    private UILabel singleChatLab;
    private GameObject singleChatObj;
    private GameObject multiChatObj;
    private UISlider inviteMask;
    #endregion

    #region 3. 정보 관리 데이터
    private PartyRoomInfo roomInfo;
    private List<PartyUserInfo> userInfoList;

    /// <summary>
    /// Taken from the list entry whose uid matches the local user; it keeps its previous value when
    /// no entry matches.
    /// </summary>
    private bool myLeader = false;
    private bool isReady = false;

    private LocalizeHelper localHelper;
    #endregion

    #region 4. 하단 채팅
    /// <summary>
    /// Each holds a Time.time value; clicks before it are ignored, for 3 seconds after start and
    /// 0.5 seconds after an open toggle.
    /// </summary>
    private float startButtonTimer;
    private float openButtonTimer;

    /// <summary>
    /// Newest message first, because AddChat inserts at index 0; the single-line view shows only
    /// entry 0.
    /// </summary>
    private List<PartyChatInfo> chatList = new List<PartyChatInfo>();
    public CUIListView multiChatListView;
    private ChatUIType chatUIType;
    #endregion

    #region 0. Struct
    public struct PartyChatInfo
    {
        public int uid;
        public string name, msg;

        public PartyChatInfo(int uid, string name, string msg)
        {
            this.uid = uid;
            this.name = name;
            this.msg = msg;
        }

        /// <summary>
        /// Formats as "name: msg", for example "Kai: hi".
        /// </summary>
        public string Message { get { return string.Format("{0}: {1}", name, msg); } }
    }
    #endregion

    private enum ChatUIType { Single, Multi }

    #region 1. Init
    public void Init()
    {
        //  상단 세팅
        Transform tran = this.transform;

        this.nameLab = tran.Find("Bottom/Info/Name").GetComponent<UILabel>();
        this.fightPointLab = tran.Find("Bottom/Info/FightPoint").GetComponent<UILabel>();
        this.isOpenSpr = tran.Find("Bottom/Button/IsOpenBtn").GetComponent<UISprite>();
        this.isOpenLab = tran.Find("Bottom/Info/IsOpen").GetComponent<UILabel>();

        for (int i = 0; i < 4; i++)
        {
            this.userSlots[i] = tran.Find(string.Format("UserGrid/{0}", i)).GetComponent<PartyUserSlot>();
            this.userSlots[i].Init();
        }

        //  하단 세팅
        this.readyBtnObj = tran.Find("Bottom/Button/ReadyBtn").gameObject;
        this.readyCancelBtnObj = tran.Find("Bottom/Button/ReadyCancelBtn").gameObject;
        this.startBtnObj = tran.Find("Bottom/Button/StartBtn").gameObject;
        this.startBtnMaskObj = tran.Find("Bottom/Button/StartBtn/Button/Mask").gameObject;
        this.chatInp = tran.Find("Bottom/Chat").GetComponent<UIInput>();
        this.singleChatLab = tran.Find("Bottom/SingleChat/Label").GetComponent<UILabel>();
        this.singleChatObj = tran.Find("Bottom/SingleChat").gameObject;
        this.multiChatObj = tran.Find("Bottom/MultiChat").gameObject;
        this.inviteMask = tran.Find("Bottom/Button/InviteBtn/Mask").GetComponent<UISlider>();
    }

    /// <summary>
    /// t starts at 1 and loses deltaTime/time each frame, so it reaches 0 after about time seconds;
    /// with time 5 at 60 frames per second it drops about 0.0033 per frame. The slider follows t,
    /// and the mask is hidden when t reaches zero or below.
    /// </summary>
    private IEnumerator PlayInviteCoolTime(float time)
    {
        inviteMask.gameObject.SetActive(true);

        float t = 1;
        while (t > 0)
        {
            yield return null;

            t -= Time.deltaTime / time;
            this.inviteMask.value = t;
        }

        this.inviteMask.gameObject.SetActive(false);
    }
    #endregion

    #region 2. Show / Hide
    public void ShowWindow(PartyRoomInfo roomInfo, List<PartyUserInfo> userInfoList)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

        //	1. 현재 켜저 있는 팝업이 있다면 끄기
        if (BaseUIManager<PartyUIManager>.Instance.CreatePopup.gameObject.activeSelf)
            BaseUIManager<PartyUIManager>.Instance.CreatePopup.CloseButtonClick();

        if (BaseUIManager<PartyUIManager>.Instance.SearchWindow.gameObject.activeSelf)
            BaseUIManager<PartyUIManager>.Instance.SearchWindow.gameObject.SetActive(false);

        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);

        //	2. 팝업 오픈
        NonCreateSingleton<GameManager>.Instance.AddUI(this.CloseEvent);

        //	3. 초기화
        this.roomInfo = roomInfo;
        this.userInfoList = userInfoList;
        // Reset here; for a non-leader, Invalidate_Ready reads it again from the user's own entry.
        this.isReady = false;

        // Clears the chat history and shows the single-line view on every open.
        this.Init_Chat();

        this.gameObject.SetActive(true);

        //  4. 랭귀지 세팅
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        //	4. 인보크
        this.Invalidate_Room();
        this.Invalidate_User(true);
    }

    public void HideWindow()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    /// <summary>
    /// Runs when GameManager pops this window, so both the close button and any other BackUI call
    /// send PartyRoomOut with a null payload.
    /// </summary>
    private void CloseEvent()
    {
        //  1. 유저에게 자신이 나가겠다는 메시지를 보내준다.
        Protocol.PartyRoomOut.Send(null);
        NonCreateSingleton<MultiManager>.Instance.SetActiveInParty(false);

        gameObject.SetActive(false);

        BaseUIManager<PartyUIManager>.Instance.SearchWindow.gameObject.SetActive(true);
        // Reactivates the search window hidden in ShowWindow and refreshes its content.
        BaseUIManager<PartyUIManager>.Instance.SearchWindow.RenewWindow();
    }
    #endregion

    #region 3. Invalidate
    public void Invalidate_Room()
    {
        this.nameLab.text = string.Format("No.{0} [FFD9B2]{1}[-]", this.roomInfo.roomIndex, this.roomInfo.name);
        // A minimum of 0 shows localized word 90446 instead of a number.
        this.fightPointLab.text = (this.roomInfo.minFightPoint == 0) ? LocalizationData.Instance.GetWord(90446) : string.Format("{0} ▲", this.roomInfo.minFightPoint);
        this.isOpenSpr.spriteName = (this.roomInfo.isOpen) ? UNLOCK_SPRITENAME : LOCK_SPRITENAME;
        // Resizes the sprite to the native size of the lock or unlock image that was just set.
        this.isOpenSpr.MakePixelPerfect();
        this.isOpenLab.color = (this.roomInfo.isOpen) ? UNLOCK_COLOR : LOCK_COLOR;
        this.isOpenLab.text = (this.roomInfo.isOpen) ? LocalizationData.Instance.GetWord(90448) : LocalizationData.Instance.GetWord(90449);
    }

    /// <summary>
    /// Changes only the local flag and the header; OpenButtonClick is what sends the request.
    /// </summary>
    public void ChangeRoomOpen(bool isOpen)
    {
        this.roomInfo.isOpen = isOpen;
        this.Invalidate_Room();
    }

    public void ChangeLastChat(int uid, string name, string msg)
    {
        this.AddChat(uid, name, msg);
    }
    
    /// <summary>
    /// renewRender is passed only to filled slots; empty slots are called with their default.
    /// </summary>
    public void Invalidate_User(bool renewRender = true)
    {
        //  우선 나를 찾는다.
        for (int i = 0; i < this.userInfoList.Count; i++)
        {
            PartyUserInfo info = userInfoList[i];
            if (info.uid.Equals(GameDataManager.Instance.userInfo.ID))
            {
                this.myLeader = info.isLeader;
                break;
            }
        }

        //  1. 유저 상태 세팅
        for (int i = 0; i < 4; i++)
        {
            if (i < userInfoList.Count)
                this.userSlots[i].Invalidate(true, myLeader, userInfoList[i], renewRender);
            else
                this.userSlots[i].Invalidate(false, myLeader, null);
        }

        //  2. 방장 유무에 따른 버튼세팅
        this.Invalidate_Ready();
    }

    /// <summary>
    /// The leader sees only the start button, and its mask is hidden only when every other user is
    /// ready. A leader alone skips every check, so the mask is hidden. A non-leader sees either
    /// ready or ready-cancel, depending on their own isReady.
    /// </summary>
    private void Invalidate_Ready()
    {
        if (myLeader)
        {
            //  방장 입장
            this.startBtnObj.SetActive(true);
            this.readyBtnObj.SetActive(false);
            this.readyCancelBtnObj.SetActive(false);

            bool isSelfAlonePlayer = true;

            //  1. 나를 제외한 모든 유저가 레디 상태인지 확인
            for (int i = 0; i < userInfoList.Count; i++)
            {
                PartyUserInfo info = userInfoList[i];
                if (info.uid.Equals(GameDataManager.Instance.userInfo.ID))
                    continue;

                if (!info.isReady)
                {
                    isSelfAlonePlayer = false;
                    break;
                }
            }

            //  2. 시작 버튼 마스크 전환
            this.startBtnMaskObj.SetActive(!isSelfAlonePlayer);
        }
        else
        {
            //  일반 입장
            for (int i = 0; i < userInfoList.Count; i++)
            {
                PartyUserInfo info = userInfoList[i];
                if (info.uid.Equals(GameDataManager.Instance.userInfo.ID))
                {
                    this.isReady = info.isReady;
                    break;
                }
            }

            this.startBtnObj.SetActive(false);
            this.readyBtnObj.SetActive(!this.isReady);
            this.readyCancelBtnObj.SetActive(this.isReady);
        }
    }

    //	2. 다른 유저의 레디 정보 갱신
    public void ReadyUser(int uid, bool isReady)
    {
        for (int i = 0; i < userInfoList.Count; i++)
        {
            PartyUserInfo info = userInfoList[i];
            if (info.uid.Equals(uid))
            {
                info.isReady = isReady;
                break;
            }
        }

        this.Invalidate_User(false);
    }

    //  3. 새로운 유저 입장
    public void EnterNewUser(PartyUserInfo user)
    {
        this.userInfoList.Add(user);
        this.Invalidate_User(true);
    }

    //  영웅 변경을 하였을 경우
    public void ChangeHero(int uid, PartyUserInfo changeInfo)
    {
        for (int i = 0; i < userInfoList.Count; i++)
        {
            PartyUserInfo info = userInfoList[i];
            if (info.uid.Equals(uid))
            {
                //  해당 유저의 데이터를 새롭게 재정비한다.
                this.userInfoList.RemoveAt(i);
                break;
            }
        }

        //  새로운 리스트에 갱신해준다.
        this.userInfoList.Add(changeInfo);

        //  렌더링을 풀로 새롭게 그려준다.
        this.Invalidate_User(true);
    }

    //	4. 유저가 파티를 나갔을 경우 (단 방장이 나갔을 경우에는 방장을 교체해줘야한다.)
    public void ExitUser(int exitUid, int newLeaderUid)
    {
        for (int i = 0; i < userInfoList.Count; i++)
        {
            PartyUserInfo info = userInfoList[i];
            if (info.uid.Equals(exitUid))
            {
                userInfoList.RemoveAt(i);
                break;
            }
        }

        //  나간 유저가 방장이었다면 교체해준다.
        if (newLeaderUid != -1)
        {
            for (int i = 0; i < userInfoList.Count; i++)
            {
                PartyUserInfo info = userInfoList[i];
                if (info.uid.Equals(newLeaderUid))
                {
                    info.isLeader = true;
                    break;
                }
            }
        }

        this.Invalidate_User(true);
    }
    //  유저 초상화 켜기, 끄기
    public void SetActiveUserPicture(bool active)
    {
        // Runs on all four slots, including empty ones.
        for (int i = 0; i < this.userSlots.Length; i++)
        {
            this.userSlots[i].heroTran.gameObject.SetActive(active);
        }
    }
    #endregion

    #region 5. 버튼 이벤트 처리
    public void CloseButtonClick()
    {
        this.HideWindow();
    }

    #region 7. 버튼 이벤트
    public void HelpButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73038);
    }

    /// <summary>
    /// Only sends the request; the buttons switch when isReady in userInfoList changes and
    /// Invalidate_Ready runs.
    /// </summary>
    public void ReadyButtonClick()
    {
        //	1. 데이터 구조
        ISFSObject sendData = SFSObject.NewInstance();
        sendData.PutBool("1", true);

        Protocol.PartyRoomReady.Send(sendData);
    }

    public void ReadyCancelButtonClick()
    {
        //	1. 데이터 구조
        ISFSObject sendData = SFSObject.NewInstance();
        sendData.PutBool("1", false);

        Protocol.PartyRoomReady.Send(sendData);
    }

    public void StartButtonClick()
    {
        // Clicks within 3 seconds of the last accepted one are dropped; this method does not check
        // leader status, because only the leader is shown the button.
        if (Time.time > this.startButtonTimer)
        {
            this.startButtonTimer = Time.time + 3f;

            //	1. 데이터 구조
            ISFSObject sendData = SFSObject.NewInstance();

            // The scene number is cast to short before sending.
            sendData.PutShort("1", (short)(OpenWorldGateHelper.curMoveSceneNo));
            Protocol.PartyRoomGameStart.Send(sendData);
        }
    }

    public void OpenButtonClick()
    {
        if (!this.myLeader)
            return;

        // Only the leader can toggle; it sends the opposite of the current state, and the change
        // shows only after ChangeRoomOpen runs.
        if (Time.time > this.openButtonTimer)
        {
            this.openButtonTimer = Time.time + 0.5f;

            //	1. 데이터 구조
            ISFSObject sendData = SFSObject.NewInstance();
            sendData.PutBool("1", !this.roomInfo.isOpen);

            Protocol.PartyRoomOpen.Send(sendData);
        }
    }

    public void ChatSubmitButtonClick()
    {
        //	1. 입력 값 체크
        if (this.chatInp.value == string.Empty)
            return;

        NonCreateSingleton<ChattingManager>.Instance.InputPartChat(this.chatInp.value);
        this.chatInp.value = string.Empty;
    }

    public void InviteChatButtonClick()
    {
        //	1. 개방된 방인지 체크
        if (!this.roomInfo.isOpen)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85083);
            return;
        }

        //	2. 이미 맥스 수치인지 체크
        if (this.userInfoList.Count == 4)
            return;

        // Starts the 5-second mask animation; the method does not check whether an earlier
        // cooldown is still running.
        this.StartCoroutine(PlayInviteCoolTime(5));

        ChatInfo chatInfo = new ChatInfo(ChatType.Channel);

        chatInfo.isSelf = true;
        chatInfo.type = ChatType.Channel;
        chatInfo.nickname = GameDataManager.Instance.userInfo.NicName;
        // Fields are joined with '#'; for example, minimum 5000, dungeon 3, channel 1, room 12 and
        // 2 users give "PARTY#5000#3#1#12#5000#2".
        chatInfo.text = string.Format("PARTY#{0}#{1}#{2}#{3}#{4}#{5}", this.roomInfo.minFightPoint, this.roomInfo.dungeonIndex, this.roomInfo.channel, this.roomInfo.roomIndex, this.roomInfo.minFightPoint, this.userInfoList.Count);
        chatInfo.leaderIdx = (int)HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID).ID;

        // Sends the text to channel chat and adds a local entry marked isSelf, so the post also
        // shows in the local chat list.
        NonCreateSingleton<ChattingManager>.Instance.InputChat(chatInfo.text);
        NonCreateSingleton<ChattingManager>.Instance.AddChatList(chatInfo);
    }
    #endregion

    #region 8. 채팅
    public void ChatUpButtonClick()
    {
        this.chatUIType = ChatUIType.Multi;
        this.Invalidate_Chat();
    }

    public void ChatDownButtonClick()
    {
        this.chatUIType = ChatUIType.Single;
        this.Invalidate_Chat();
    }

    //  Init
    private void Init_Chat()
    {
        //  값 초기화
        this.chatUIType = ChatUIType.Single;
        // The callbacks are set again on every show and point at chatList.
        this.multiChatListView.OnUpdateItem = this.OnUpdateMultiChat;
        this.multiChatListView.OnGetItemCount = this.OnGetMultiChatCount;

        this.chatList.Clear();
        this.Invalidate_Chat();
    }
    
    private void Invalidate_Chat()
    {
        //	1. 전환
        this.singleChatObj.SetActive(this.chatUIType == ChatUIType.Single);
        this.multiChatObj.SetActive(this.chatUIType == ChatUIType.Multi);

        if (this.chatUIType == ChatUIType.Single)
        {
            if (this.chatList.Count > 0)
                this.singleChatLab.text = this.chatList[0].Message;
            else
                this.singleChatLab.text = string.Empty;
        }
        else
        {
            // Reinitializing the list view makes it query the count and every item from chatList
            // again.
            this.multiChatListView.Init();
        }
    }

    private void AddChat(int uid, string name, string msg)
    {
        PartyChatInfo info = new PartyChatInfo(uid, name, msg);
        // The list grows with each message while the window stays open and is cleared on the next
        // ShowWindow.
        this.chatList.Insert(0, info);

        this.Invalidate_Chat();
    }

    private void OnUpdateMultiChat(int index, GameObject go)
    {
        PartyMessageHelper helper = go.GetComponent<PartyMessageHelper>();
        helper.RenewSlot(this.chatList[index]);
    }

    private int OnGetMultiChatCount()
    {
        return this.chatList.Count;
    }
    #endregion
    #endregion

    ////////////////////////////////////////////
    //  0. ETC
    ////////////////////////////////////////////
    private readonly static string UNLOCK_SPRITENAME = "ui_icon_unlock";
    private readonly static string LOCK_SPRITENAME = "ui_icon_lock";
    /// <summary>
    /// A green for an open room; LOCK_COLOR below is a red-orange for a closed one.
    /// </summary>
    private readonly static Color UNLOCK_COLOR = new Color(85 / 255f, 1, 0);
    private readonly static Color LOCK_COLOR = new Color(1, 64 / 255f, 0);
}
