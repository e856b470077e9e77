/*
 * Popup that shows another player's profile and offers whisper, battle, block and friend-request
 * buttons. ShowWindow binds child widgets through Init on first use, fills the name, icon, heroes
 * and fight point, and then shows or hides the four button masks. The masks depend on the chat
 * block list, the pending friend-request list and whether the player appears in MultiManager's
 * character table. The static isAskData flag is shared by every instance and records that the
 * friend-request list has been loaded from the server once. Each button handler that changes state
 * calls ShowWindow again with the stored data and isAsk so the masks match the new state.
 */
using UnityEngine;
using System;
using System.Linq;
using Script.Data.Enum;

public class VisitWindow : MonoBehaviour
{
    public VisitUserData data;
    UnitIcon[] hero3Icon = new UnitIcon[3];
    UITexture iconTex;
    UILabel nameLab;

    TeamBuffSlot teamBuffSlot;
    UILabel fightPointLab;
    UILabel battleStyleLab;
    UILabel elementLab;
    GameObject[] maskObj = new GameObject[4];
    UILabel battleLab;
    UILabel blockLab;

    GameObject askButtonObj;

    LocalizeHelper localHelper;
    bool isInit;
    /// <summary>
    /// Remembers whether the friend button should be visible, so the refresh calls made after block
    /// or friend actions restore the same layout.
    /// </summary>
    bool isAsk = true;
    /// <summary>
    /// Static, so a successful fetch of the friend-request list by any window lets later windows
    /// read the cached list without sending another request.
    /// </summary>
    static bool isAskData = false;

    static Action<bool> bvg;

    /// <summary>
    /// Safe to call more than once, because the flag means the Find calls run only on the first
    /// call. Every path must exist under this object, or GetComponent on a null Transform throws.
    /// </summary>
    void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;

        Transform tr = transform;
        iconTex = tr.Find("UserInfo/Icon").GetComponent<UITexture>();
        nameLab = tr.Find("UserInfo/Label").GetComponent<UILabel>();

        teamBuffSlot = tr.Find("TeamBuff").GetComponent<TeamBuffSlot>();
        for (int i = 0; i < 3; ++i)
        {
            hero3Icon[i] = tr.Find(string.Format("Seat/HeroSlot/{0}", i)).GetComponent<UnitIcon>();
        }
        fightPointLab = tr.Find("TeamBuff/FightPoint").GetComponent<UILabel>();
        battleStyleLab = tr.Find("TeamBuff/BattleStyle/Label").GetComponent<UILabel>();
        elementLab = tr.Find("TeamBuff/Element/Label").GetComponent<UILabel>();

        // Buttons/0 through Buttons/3 each have a Mask child. An active mask marks that button as
        // unavailable, and ShowWindow addresses the masks by these indices.
        for (int i = 0; i < 4; ++i)
        {
            maskObj[i] = tr.Find(string.Format("Buttons/{0}/Mask", i)).gameObject;
        }
        battleLab = tr.Find("Buttons/1/Label").GetComponent<UILabel>();
        blockLab = tr.Find("Buttons/2/Label").GetComponent<UILabel>();

        askButtonObj = tr.Find("Buttons/3").gameObject;

        localHelper = GetComponent<LocalizeHelper>();
        // Localization must finish here, because ShowWindow reads words 0 to 2 from localHelper
        // straight away.
        localHelper.Localize();
    }

    public void ShowWindow(VisitUserData data, bool isAskFriendButton = true)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

        // Stored before anything else, so the refresh calls in BlockUserButton and AskFriendButton
        // can pass the same flag back in.
        isAsk = isAskFriendButton;

        Init();
        this.data = data;

        iconTex.ItemIcon(data.iconId);
        nameLab.text = string.Format("{0} {1}", data.GetGuildName(), data.GetName());

        // This code reads at least three entries from data.hero. A null entry hides that seat
        // instead of drawing an empty icon.
        teamBuffSlot.Invalidate(data.hero);
        for (int i = 0; i < 3; ++i)
        {
            if (data.hero[i] != null)
            {
                hero3Icon[i].SetHeroIcon(data.hero[i]);
                hero3Icon[i].gameObject.SetActive(true);
            }
            else
            {
                hero3Icon[i].gameObject.SetActive(false);
            }
        }
        fightPointLab.text = string.Format("[FF7F00]PVP {0}:[-] [FFD400]{1}[-]", localHelper.GetWord(0), data.fightPoint);
        battleStyleLab.text = string.Format("{0}:", localHelper.GetWord(1));
        elementLab.text = string.Format("{0}:", localHelper.GetWord(2));

        // A blocked player has buttons 0, 1 and 3 masked and keeps button 2 usable. The label on
        // button 2 switches from word 85012 to word 110107.
        if (NonCreateSingleton<ChattingManager>.Instance.chatBlockDic.ContainsKey(data.uid))
        {
            blockLab.text = LocalizationData.Instance.GetWord(110107);
            maskObj[0].SetActive(true);
            maskObj[1].SetActive(true);
            maskObj[3].SetActive(true);
        }
        else
        {
            // The request list was already fetched, so the decision about masks 2 and 3 is made
            // straight away from the cached list.
            if (isAskData)
            {
                maskObj[0].SetActive(false);
                maskObj[1].SetActive(false);
                blockLab.text = LocalizationData.Instance.GetWord(85012);

                var friend = FriendShipDataHelper.Instance.askFriendList.FirstOrDefault(x => x.userId == data.uid);
                // A pending request to this player, or an existing friendship, masks both button 2
                // and button 3.
                if (friend != null || data.isFriend)
                {
                    maskObj[2].SetActive(true);
                    maskObj[3].SetActive(true);
                }
                else
                {
                    maskObj[2].SetActive(false);
                    maskObj[3].SetActive(false);
                }
            }
            else
            {
                maskObj[0].SetActive(false);
                maskObj[1].SetActive(false);
                blockLab.text = LocalizationData.Instance.GetWord(85012);

                // The server is queried only when the local list is empty. When the list already
                // has entries but the flag is unset, masks 2 and 3 keep their previous state.
                if (FriendShipDataHelper.Instance.askFriendList.Count == 0)
                {
                    Sfs2X.Entities.Data.ISFSObject request = Sfs2X.Entities.Data.SFSObject.NewInstance();
                    request.PutByte("1", 0);
                    request.PutByte("2", 1);
                    // The callback runs later. Masks 2 and 3 are therefore updated after
                    // ShowWindow has returned.
                    Protocol.GetFriendRequestList.Send(request, (isSuccess, sfsObject, code, result) =>
                    {
                        if (isSuccess)
                        {
                            // The flag is set only on success, so a failed fetch is tried again
                            // the next time the window opens.
                            isAskData = true;
                            // The list is cleared before it is refilled, so repeated fetches do
                            // not leave duplicate entries.
                            FriendShipDataHelper.Instance.askFriendList.Clear();

                            // Each element of array "1" is one request, whose fields sit under
                            // keys "1" to "6" and are copied into RequestFriendData.
                            Sfs2X.Entities.Data.ISFSArray recver = sfsObject.GetSFSArray("1");
                            for (int i = 0; i < recver.Count; ++i)
                            {
                                Sfs2X.Entities.Data.ISFSObject recvList = recver.GetSFSObject(i);

                                RequestFriendData requestData = new RequestFriendData();
                                requestData.requestId = recvList.GetInt("1");
                                requestData.userId = recvList.GetInt("2");
                                requestData.name = recvList.GetUtfString("3");
                                requestData.level = recvList.GetInt("4");
                                requestData.titleId = recvList.GetInt("5");
                                requestData.leaderId = recvList.GetInt("6");
                                requestData.Log(); 

                                FriendShipDataHelper.Instance.askFriendList.Add(requestData);
                            }

                            var friend = FriendShipDataHelper.Instance.askFriendList.FirstOrDefault(x => x.userId == data.uid);
                            if (friend != null || data.isFriend)
                            {
                                maskObj[2].SetActive(true);
                                maskObj[3].SetActive(true);
                            }
                            else
                            {
                                maskObj[2].SetActive(false);
                                maskObj[3].SetActive(false);
                            }
                        }
                    });
                }    
            }
        }

        // This step runs after the block checks. When the player is missing from MultiCharDatas,
        // it overwrites mask 1: outside the Lobby_Town_RE scene mask 1 is turned on, and inside
        // that scene it is turned off, even for a blocked player.
        if (NonCreateSingleton<MultiManager>.Instance.MultiCharDatas.ContainsKey(data.uid))
        {
            battleLab.text = LocalizationData.Instance.GetWord(85011);
        }
        else
        {
            maskObj[1].SetActive(!Extensions.IsCurrentScene("Lobby_Town_RE"));
            battleLab.text = LocalizationData.Instance.GetWord(110108);
        }

        // Unlike maskObj[3], this hides the whole button 3 object.
        askButtonObj.SetActive(isAskFriendButton);
    }

    /// <summary>
    /// 다른 유저 정보창이 아니라 보여주고 싶은 정보를 넣어서 사용
    /// </summary>
    public void ShowWindow(string name, int fightPoint, Hero[] heroArr, Pet pet, bool isSix = false)
    {
        // Binds the widgets and activates the object. None of the profile labels are filled on
        // this path.
        Init();
        gameObject.SetActive(true);
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    public void MaskButtonClick()
    {
        // Closing the popup tears down the whole VisitUIManager UI and does not only hide this
        // window.
        BaseUIManager<VisitUIManager>.Instance.DestroyUI();
    }

    public void WisperButton()
    {
        // The name and uid are read before DestroyUI, and the nickname is registered with
        // ChattingManager. Only then does the big chat open on the whisper tab.
        NonCreateSingleton<ChattingManager>.Instance.wisperNicName = data.name;
        NonCreateSingleton<ChattingManager>.Instance.AddNicName(data.name, data.uid);

        BaseUIManager<VisitUIManager>.Instance.DestroyUI();
        BaseUIManager<ChatUIManager>.Instance.chatWindow.ShowBigChat(ChatTab.Wisper);
    }

    public void AskBattleButton()
    {
        // A player found in MultiManager's table goes straight to the friendly PVP flow. Anyone
        // else gets an offer, after confirmation, to join that player's town room.
        if (NonCreateSingleton<MultiManager>.Instance.MultiCharDatas.ContainsKey(data.uid))
        {
            PVPButtonClick();
        }
        else
        {
            string content = string.Format(localHelper.GetWord(5), data.name);

            BasisPopupUIManager.Instance.choiceWindow.ShowPopup(content, isYes =>
            {
                if (isYes)
                {
                    Sfs2X.Entities.Data.SFSObject newObjectRequest = Sfs2X.Entities.Data.SFSObject.NewInstance();

                    newObjectRequest.PutInt("1", data.uid);
                    newObjectRequest.PutInt("2", (int)GameDataManager.Instance.userInfo.LeaderID);

                    // The send function and its request are registered with ServerChangeHandler
                    // and are also sent immediately.
                    ServerChangeHandler.SetServerChangeFunc(Protocol.EnterTownRoomWithFriend.Send, newObjectRequest);
                    Protocol.EnterTownRoomWithFriend.Send(newObjectRequest);
                }
            });
        }
    }

    public void BlockUserButton()
    {
        // The button toggles blocking. An already blocked player is unblocked without
        // confirmation, while blocking asks first with word 4.
        if (NonCreateSingleton<ChattingManager>.Instance.chatBlockDic.ContainsKey(data.uid))
        {
            NonCreateSingleton<ChattingManager>.Instance.RemoveBlockUser(data.uid);
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85016);

            // The window is redrawn so the masks and the button 2 label reflect the new block
            // state.
            ShowWindow(data, isAsk);
        }
        else
        {
            string content = string.Format(localHelper.GetWord(4), data.name);

            BasisPopupUIManager.Instance.choiceWindow.ShowPopup(content, isYes =>
            {
                if (isYes)
                {
                    // The profile fields are copied into a ChatBlock record, which ChattingManager
                    // stores under the uid.
                    ChatBlock block = new ChatBlock();
                    block.userId = data.uid;
                    block.userName = data.name;
                    block.guildName = data.guildName;
                    block.iconId = data.iconId;
                    block.level = data.level;
                    block.vipLevel = data.vipLevel;
                    NonCreateSingleton<ChattingManager>.Instance.AddBlockUser(block);

                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85015);

                    ShowWindow(data, isAsk);
                }
            });
        }
    }

    public void AskFriendButton()
    {
        // The checks run in this order: the friend list is full (110110), the daily request count
        // has reached its limit (110111), and a request to this player is already pending, which
        // returns silently.
        if (FriendShipDataHelper.Instance.friendList.Count >= BasisType.FRIEND_MAX.GetInt())
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(110110);
            return;
        }

        if (GameDataManager.Instance.GetStatData(GameStatKey.FRIEND_DAILY_REQUEST_COUNT) >=
            BasisType.DAY_FRIEND_REQUEST_COUNT.GetInt())
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(110111);

            return;
        }

        var friend = FriendShipDataHelper.Instance.askFriendList.FirstOrDefault(x => x.userId == data.uid);
        if (friend != null)
        {
            return;
        }

        string content = string.Format(localHelper.GetWord(3), data.name);

        BasisPopupUIManager.Instance.choiceWindow.ShowPopup(content, isYes =>
        {
            if (isYes)
            {
                Sfs2X.Entities.Data.ISFSObject request = Sfs2X.Entities.Data.SFSObject.NewInstance();
                request.PutInt("1", data.uid);
                Protocol.SendFriendRequest.Send(request, (isSuccess, sfsObject, code, result) =>
                {
                    if (isSuccess)
                    {
                        // This local variable shadows the field, so the profile is read through
                        // this.data.
                        RequestFriendData data = new RequestFriendData();
                        data.userId = this.data.uid;
                        data.name = this.data.name;
                        data.level = this.data.level;

                        // The request is added locally, so the ShowWindow call below masks buttons
                        // 2 and 3 without fetching the list again.
                        FriendShipDataHelper.Instance.askFriendList.Add(data);

                        BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(110109);

                        ShowWindow(this.data, isAsk);

                        // The daily counter goes up only after the server accepts the request, so
                        // a request declined in the popup or a failed one costs nothing.
                        GameDataManager.Instance.AddStatData(GameStatKey.FRIEND_DAILY_REQUEST_COUNT, 1);
                    }
                });
            }
        });
    }

    /// <summary>
    /// Precondition: data.uid must be a key in MultiCharDatas, because the indexer below throws
    /// otherwise. AskBattleButton checks this before calling.
    /// </summary>
    void PVPButtonClick()
    {
        //대전하기 버튼
        if (Extensions.CheckNobody(E_InGameType.PVPFriendly))
        {
            // When CheckNobody returns true for friendly PVP, the player is offered a jump to the
            // hero screen, shown with argument 2, after the open UI is torn down.
            BasisPopupUIManager.Instance.selectWindow.ShowPopup(84929, isYes =>
            {
                if (isYes)
                {
                    Extensions.DestroyUIForGoShortcut();
                    BaseUIManager<HeroUIManager>.Instance.window.ShowUI(2);
                }
            });
            return;
        }

        //다른유저 확인
        MultiCharacter mc = NonCreateSingleton<MultiManager>.Instance.MultiCharDatas[data.uid];

        // A player already inside content gets message 83111 with their name, and no request is
        // sent.
        if (mc.actingState == ePlayerStatus.ENTER_CONTENTS)
        {
            PopupData popupData = LocalizationData.Instance.GetPopupWord(83111);
            string info = string.Format(popupData.info, mc.name);
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(info);
            return;
        }

        // At least one of the viewed player's first three heroes must be non-null. If all three
        // are null, message 83118 is shown.
        bool isZeroCheck = false;
        for (int i = 0; i < 3; ++i)
        {
            if (data.hero[i] != null)
            {
                isZeroCheck = true;
                break;
            }
        }
        if (isZeroCheck == false)
        {
            PopupData popupData = LocalizationData.Instance.GetPopupWord(83118);
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(popupData.info);
            return;
        }

        Sfs2X.Entities.Data.SFSObject send = Sfs2X.Entities.Data.SFSObject.NewInstance();
        // The request carries the MultiCharacter id, not data.uid.
        send.PutInt("1", mc.id);
        Protocol.PVPFriendly.Send(send, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                PopupData popupData = LocalizationData.Instance.GetPopupWord(83112);
                
                string info = string.Format(popupData.info, mc.name);
                // The waiting popup's callback sends PVPFriendlyCancel.
                BasisPopupUIManager.Instance.checkWindow.ShowPopup(info, false, () =>
                {
                    Protocol.PVPFriendlyCancel.Send();
                });
            }
            else
            {
                // On failure the code and result are handed to GetSeverErrorToString, and its
                // return value is not used.
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }
}
