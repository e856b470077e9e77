/*
 * Runs a friends window with two tabs. Tab 0 lists current friends and has send-all and
 * receive-all honor buttons. Tab 1 has three sub-tabs: two request lists and a Bluetooth invite
 * panel with reward tiers. Each CUIListView gets count and item callbacks that read the lists on
 * FriendShipDataHelper.Instance, and server replies refill those lists before the view's Init is
 * called. Setup runs once through Awake or Init, then selects tab 0. While the window is enabled
 * it listens to NearbyMsgManager events, keeps nearby users in _userList and refreshes the
 * Bluetooth popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

public class FriendShipWindow : MonoBehaviour
{
    /// <summary>
    /// Indexed by curTab: 0 is the game friend tab and 1 is the search tab. Both loops and
    /// SetIsNewFriendRequest assume exactly two entries.
    /// </summary>
    UI.Helper.TabButtonHelper[] tabButton = new UI.Helper.TabButtonHelper[2];
    /// <summary>
    /// Indexed by curSubTab. Index 0 loads the ask list, index 1 the request list, and index 2 (the
    /// default branch) the Bluetooth invite panel.
    /// </summary>
    UI.Helper.TabButtonHelper[] subTabButton = new UI.Helper.TabButtonHelper[3];
    /// <summary>
    /// Replaced in Awake_FriendShip by the InviteListHelper found under the Bluetooth node.
    /// CheckBluetoothReward walks its reward tiers.
    /// </summary>
    InviteListHelper bluetoothInvitelist = new InviteListHelper();

    /// <summary>
    /// Limits Invalidate_GameFriend's Bluetooth fetch and its starting-tab choice to the first call
    /// on this instance.
    /// </summary>
    bool isFirst = true;

    /// <summary>
    /// Set by Awake so that Init runs Awake only when it has not already run.
    /// </summary>
    bool awake = false;
    LocalizeHelper localHelper;
    /// <summary>
    /// Parsed from the button name in TapButtonClick. RelationshipButton and GetCurrentTab expose
    /// it.
    /// </summary>
    int curTab = 0;
    /// <summary>
    /// RefreshAsk and RefreshConnectList read this to act only while the matching sub-tab is shown.
    /// </summary>
    int curSubTab = 0;

    public CUIListView GameFriendCUIList;

    public CUIListView SearchCUIList;
    /// <summary>
    /// Filled by OnSubitText from the input field. SubmitInput sends nothing while it is empty.
    /// </summary>
    string searchName = string.Empty;

    /// <summary>
    /// The ask and request sub-tabs share this one view. Each setter swaps its item template and
    /// callbacks before calling Init.
    /// </summary>
    public CUIListView RequestCUIList;
    /// <summary>
    /// Element 0 is the row template for the ask list and element 1 is the template for the request
    /// list.
    /// </summary>
    public GameObject[] RequestItem;
    
    UIInput nameInput;

    GameObject gamefriendObj;
    GameObject searchFriendObj;

    GameObject CommonMenu;
    GameObject relationNew;

    UILabel lblFriendsCount;
    UILabel lblFriendsDesc;
    GameObject socialPointObj;
    UILabel lblSocialPoint;

    /// <summary>
    /// These masks are shown when a send-all or receive-all has nothing to act on. SetGameFriend
    /// hides them again.
    /// </summary>
    GameObject sendAllMask;
    GameObject receiveAllMask;

    RelationshipPopup relationshipPopup;
    BluetoothPopup bluetoothPopup;

    /// <summary>
    /// Nearby users currently detected, matched by name. Find messages add to it, lost messages
    /// remove from it, and it is cleared when the app pauses.
    /// </summary>
    public List<NearbyUserData> _userList = new List<NearbyUserData>();

    /// <summary>
    /// Set when the nearby API reports NearbyFail. iphoneStartApi checks it after its delay so it
    /// does not start a failed session.
    /// </summary>
    bool iOSFailReceive = false;

    /// <summary>
    /// Init must run before AddUI so that fields are resolved. AddUI registers CloseEvent with
    /// GameManager so the window can be closed from there.
    /// </summary>
    public void ShowWindow()
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");
        Init();
        GameManager.Instance.AddUI(CloseEvent);
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        this.gameObject.SetActive(true);
    }

    public void HideWindow()
    {
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// Localizes first, then resolves every child reference.
    /// </summary>
    void Awake()
    {
        awake = true;
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
        Awake_FriendShip();
    }

    /// <summary>
    /// Lets ShowWindow use the resolved fields even if Unity has not yet run Awake on this object.
    /// </summary>
    void Init()
    {
        if (!awake)
            Awake();
    }

    #region Awake execute Functions
    /// <summary>
    /// Each transform.Find path must exist in the prefab, or GetComponent or gameObject throws. The
    /// method ends by selecting tab 0, so the game friend tab is the first one shown.
    /// </summary>
    void Awake_FriendShip()
    {
        nameInput = transform.Find("FriendShip/SearchFriendTab/SearchFriend/Input").GetComponent<UIInput>();

        for (int i = 0; i < 2; ++i)
            tabButton[i] = transform.Find(string.Format("TabGrid/{0}", i)).GetComponent<UI.Helper.TabButtonHelper>();

        for (int i = 0; i < subTabButton.Length; ++i)
            subTabButton[i] = transform.Find(string.Format("FriendShip/SearchFriendTab/WaitFriend/Window/{0}", i)).GetComponent<UI.Helper.TabButtonHelper>();

        #region game friend

        gamefriendObj = transform.Find("FriendShip/GameFriendTab").gameObject;

        #endregion game friend

        #region search friend

        searchFriendObj = transform.Find("FriendShip/SearchFriendTab").gameObject;

        transform.Find("FriendShip/SearchFriendTab/Bluetooth/Background").GetComponent<UITexture>().mainTexture
                    = AssetBundleManager.Instance.LoadAsset<Texture>("texture.unity3d", "ui_slotbar_bluetooth");

        #endregion search friend

        #region Common
        CommonMenu = transform.Find("FriendShip/CommonMenu").gameObject;
        relationNew = CommonMenu.transform.Find("BtnRelationship/New").gameObject;

        lblFriendsCount = transform.Find("FriendShip/GameFriendTab/FriendMenu/FriendsTitle/lblCount").GetComponent<UILabel>();
        lblFriendsDesc = transform.Find("FriendShip/GameFriendTab/FriendMenu/FriendsTitle/lblDesc").GetComponent<UILabel>();
        // Word 90406 is a format string; its first placeholder receives the FRIEND_MAX value.
        lblFriendsDesc.text = string.Format(LocalizationData.Instance.GetWord(90406), BasisType.FRIEND_MAX.GetInt());

        socialPointObj = transform.Find("FriendShip/CommonMenu/SocialPoint").gameObject;
        lblSocialPoint = socialPointObj.transform.Find("Label").GetComponent<UILabel>();

        sendAllMask = transform.Find("FriendShip/GameFriendTab/FriendMenu/Button_Send/Mask").gameObject;
        receiveAllMask = transform.Find("FriendShip/GameFriendTab/FriendMenu/Button_Receive/Mask").gameObject;

        relationshipPopup = transform.Find("RelationshipPopup").GetComponent<RelationshipPopup>();

        bluetoothPopup = transform.Find("BluetoothPopup").GetComponent<BluetoothPopup>();
        bluetoothInvitelist = transform.Find("FriendShip/SearchFriendTab/Bluetooth").GetComponent<InviteListHelper>();

        #endregion Common

		// Returns at once if tab 0's button already reports active. Otherwise it shows the game
		// friend tab and loads its data.
		TapButtonClick("0");
    }

    #endregion Awake execute Functions

    #region Game Friend

    /// <summary>
    /// For example, with 12 friends and a maximum of 30 this gives "12[FFD400FF]/30[-]"; the color
    /// tag wraps only the "/30" part.
    /// </summary>
    public void RefreshFriendsCount()
    {
        lblFriendsCount.text = string.Format("{0}[FFD400FF]/{1}[-]",
            FriendShipDataHelper.Instance.friendList.Count,
            BasisType.FRIEND_MAX.GetInt());
    }

    /// <summary>
    /// Wires the list callbacks before asking the helper to renew the friend list. Then it
    /// refreshes the request badge and clears both masks.
    /// </summary>
    void SetGameFriend()
    {        
        GameFriendCUIList.OnUpdateItem = OnUpdateGameFriend;
        GameFriendCUIList.OnGetItemCount = OnGetCountGameFriend;

        FriendShipDataHelper.Instance.RenewFriendList();

        SetIsNewFriendRequest();

        sendAllMask.SetActive(false);
        receiveAllMask.SetActive(false);
    }

    /// <summary>
    /// Calls the view's Init every time. On the first call only, it also fetches the Bluetooth
    /// friend ids and picks a tab: four or fewer friends switch to the search tab, more refresh
    /// this list.
    /// </summary>
    public void Invalidate_GameFriend()
    {
        GameFriendCUIList.Init();
        if (isFirst)
        {
            isFirst = false;

            // 블루투스 동행 친구 목록 받아옴
            Protocol.GetBlueToothFriend.Send(null, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    FriendShipDataHelper.Instance.BluetoothFriendList.Clear();
                    // Key "1" holds a plain int array; each value is appended in order after the
                    // list is cleared.
                    ISFSArray sfsArray = sfsObject.GetSFSArray("1");
                    for (int i = 0; i < sfsArray.Count; i++)
                    {
                        FriendShipDataHelper.Instance.BluetoothFriendList.Add(sfsArray.GetInt(i));
                    }
                }
                else
                {
                    LocalizationData.Instance.GetSeverErrorToString(code, result);
                }
            });

            if (FriendShipDataHelper.Instance.friendList.Count <= 4)
            {
                TapButtonClick("1");
            }
            else
            {
                RefrashGameFriend();
            }
        }
    }

    /// <summary>
    /// Item callback: index comes from the view and must be below OnGetCountGameFriend.
    /// </summary>
    public void OnUpdateGameFriend(int index, GameObject go)
    {
        GameFriendHelper helper = go.GetComponent<GameFriendHelper>();
        helper.FriendInit(FriendShipDataHelper.Instance.friendList[index]);
    }

    public int OnGetCountGameFriend()
    {
        return FriendShipDataHelper.Instance.friendList.Count;
    }

    /// <summary>
    /// Five or fewer items take Reset and more take Refresh. The same threshold appears in every
    /// list refresh in this class, e.g. 3 friends reset the view and 8 refresh it.
    /// </summary>
    public void RefrashGameFriend()
    {
        if (OnGetCountGameFriend() <= 5)
        {
            GameFriendCUIList.Reset();
        }
        else
        {
            GameFriendCUIList.Refresh();
        }

        RefreshFriendsCount();
    }
    #endregion

    #region Search Friend
    /// <summary>
    /// Loads recommended friends. The view is only re-initialized inside the success reply, so it
    /// keeps showing old data until the reply arrives.
    /// </summary>
    void SetSearchFriend()
    {
        SearchCUIList.OnUpdateItem = OnUpdateSearchFriend;
        SearchCUIList.OnGetItemCount = OnGetCountSearchFriend;

        Protocol.GetRecommendedFriendList.Send(null, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                FriendShipDataHelper.Instance.recommendFriendList.Clear();

                ISFSArray sfsArray = sfsObject.GetSFSArray("1");

                for (int i = 0; i < sfsArray.Count; i++)
                {
                    ISFSObject arrObj = sfsArray.GetSFSObject(i);

                    // Drops any entry whose name equals the player's own nickname.
                    if (arrObj.GetUtfString("2").Equals(GameDataManager.Instance.userInfo.NicName))
                        continue;

                    RecommendFriendData data = new RecommendFriendData();
                    data.userId = arrObj.GetInt("1");
                    data.name = arrObj.GetUtfString("2");
                    data.titleId = arrObj.GetInt("3");
                    data.leaderId = arrObj.GetInt("4");
                    data.level = arrObj.GetInt("5");
                    data.Log();

                    FriendShipDataHelper.Instance.recommendFriendList.Add(data);
                }

                // Init runs after the list is refilled so the count callback sees the new entries.
                SearchCUIList.Init();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    public void OnUpdateSearchFriend(int index, GameObject go)
    {
        SearchFriendHelper helper = go.GetComponent<SearchFriendHelper>();
        helper.FriendInit(FriendShipDataHelper.Instance.recommendFriendList[index]);
    }

    public int OnGetCountSearchFriend()
    {
        return FriendShipDataHelper.Instance.recommendFriendList.Count;
    }

    public void RefrashSearchFriend()
    {
        if (OnGetCountSearchFriend() <= 5)
        {
            SearchCUIList.Reset();
        }
        else
        {
            SearchCUIList.Refresh();
        }
    }

    /// <summary>
    /// Re-requests the recommended list from the server instead of just redrawing.
    /// </summary>
    public void RefrashSearchFriendButton()
    {
        SetSearchFriend();
    }

    public void OnSubitText()
    {
        searchName = nameInput.value;
    }

    /// <summary>
    /// An empty searchName sends no request. Otherwise the server's single result replaces the
    /// recommended list in the same view.
    /// </summary>
    public void SubmitInput()
    {
        if (searchName.Length == 0)
            return;

        SFSObject sendSfsObj = SFSObject.NewInstance();
        sendSfsObj.PutUtfString("1", searchName);
        Protocol.SearchForFriend.Send(sendSfsObj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                FriendShipDataHelper.Instance.recommendFriendList.Clear();

                // A user id of 0 in the reply means no match. The list stays empty and message
                // 85183 is shown.
                if (sfsObject.GetInt("1") != 0)
                {
                    RecommendFriendData data = new RecommendFriendData();
                    data.userId = sfsObject.GetInt("1");
                    data.name = sfsObject.GetUtfString("2");
                    data.titleId = sfsObject.GetInt("3");
                    data.leaderId = sfsObject.GetInt("4");
                    data.level = sfsObject.GetInt("5");
                    data.Log();

                    FriendShipDataHelper.Instance.recommendFriendList.Add(data);
                }
                else
                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85183);

                // Runs in both cases, so a search that finds no one leaves the view empty.
                SearchCUIList.Init();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }
    #endregion

    #region Request Friend
    /// <summary>
    /// Loads the request sub-tab. It uses the same protocol as SetAskFriend with byte "2" set to 2
    /// instead of 1. The template switches to RequestItem[1].
    /// </summary>
    void SetRequestFriend()
    {
        RequestCUIList.m_Item = RequestItem[1];
        RequestCUIList.OnUpdateItem = OnUpdateRequestFriend;
        RequestCUIList.OnGetItemCount = OnGetCountRequestFriend;

        SFSObject param = SFSObject.NewInstance();
        param.PutByte("1", 0);
        param.PutByte("2", 2);
        Protocol.GetFriendRequestList.Send(param, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                FriendShipDataHelper.Instance.requestFriendList.Clear();

                ISFSArray sfsArray = sfsObject.GetSFSArray("1");

                for (int i = 0; i < sfsArray.Count; i++)
                {
                    ISFSObject arrObj = sfsArray.GetSFSObject(i);

                    RequestFriendData data = new RequestFriendData();
                    // Field keys differ from the recommended list: here "1" is the request id, and
                    // level, title and leader sit under "4" to "6".
                    data.requestId = arrObj.GetInt("1");
                    data.userId = arrObj.GetInt("2");
                    data.name = arrObj.GetUtfString("3");
                    data.level = arrObj.GetInt("4");
                    data.titleId = arrObj.GetInt("5");
                    data.leaderId = arrObj.GetInt("6");
                    data.Log();

                    FriendShipDataHelper.Instance.requestFriendList.Add(data);
                }

                RequestCUIList.Init();

                // The badge flag is derived from the fresh count: any entry turns it on and an
                // empty list turns it off.
                FriendShipDataHelper.Instance.isNewFriendRequest = OnGetCountRequestFriend() > 0;
                SetIsNewFriendRequest();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    public void OnUpdateRequestFriend(int index, GameObject go)
    {
        RequestFriendHelper helper = go.GetComponent<RequestFriendHelper>();
        helper.FriendInit(FriendShipDataHelper.Instance.requestFriendList[index]);
    }

    public int OnGetCountRequestFriend()
    {
        return FriendShipDataHelper.Instance.requestFriendList.Count;
    }

    /// <summary>
    /// Besides redrawing, this recomputes the badge, so callers that remove entries clear the badge
    /// once the list empties.
    /// </summary>
    public void RefrashRequestFriend()
    {
        if (OnGetCountRequestFriend() <= 5)
        {
            RequestCUIList.Reset();
        }
        else
        {
            RequestCUIList.Refresh();
        }

        FriendShipDataHelper.Instance.isNewFriendRequest = OnGetCountRequestFriend() > 0;
        SetIsNewFriendRequest();
    }

    /// <summary>
    /// The same flag drives the badge on main tab 1 and on sub-tab 1.
    /// </summary>
    void SetIsNewFriendRequest()
    {
        tabButton[1].Invalidate_New(FriendShipDataHelper.Instance.isNewFriendRequest);
        subTabButton[1].Invalidate_New(FriendShipDataHelper.Instance.isNewFriendRequest);
    }
    #endregion

    #region Ask Friend
    /// <summary>
    /// Refetches only while the ask sub-tab is shown. Running SetAskFriend otherwise would rewire
    /// the shared RequestCUIList away from the visible sub-tab.
    /// </summary>
    public void RefreshAsk()
    {
        if (curSubTab == 0)
        {
            SetAskFriend();
        }
    }

    /// <summary>
    /// The isFirst parameter hides the field of the same name. It is true only when TapButtonClick
    /// enters tab 1, so a successful reply then also loads the recommended list.
    /// </summary>
    void SetAskFriend(bool isFirst=false)
    {
        RequestCUIList.m_Item = RequestItem[0];
        RequestCUIList.OnUpdateItem = OnUpdateAskFriend;
        RequestCUIList.OnGetItemCount = OnGetCountAskFriend;

        SFSObject param = SFSObject.NewInstance();
        param.PutByte("1", 0);
        param.PutByte("2", 1);
        Protocol.GetFriendRequestList.Send(param, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                if(isFirst)
                {
                    SetSearchFriend();
                }

                FriendShipDataHelper.Instance.askFriendList.Clear();

                ISFSArray sfsArray = sfsObject.GetSFSArray("1");

                for (int i = 0; i < sfsArray.Count; i++)
                {
                    ISFSObject arrObj = sfsArray.GetSFSObject(i);

                    RequestFriendData data = new RequestFriendData();
                    data.requestId = arrObj.GetInt("1");
                    data.userId = arrObj.GetInt("2");
                    data.name = arrObj.GetUtfString("3");
                    data.level = arrObj.GetInt("4");
                    data.titleId = arrObj.GetInt("5");
                    data.leaderId = arrObj.GetInt("6");
                    data.Log();

                    FriendShipDataHelper.Instance.askFriendList.Add(data);
                }

                RequestCUIList.Init();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    public void OnUpdateAskFriend(int index, GameObject go)
    {
        AskFriendHelper helper = go.GetComponent<AskFriendHelper>();
        helper.FriendInit(FriendShipDataHelper.Instance.askFriendList[index]);
    }

    public int OnGetCountAskFriend()
    {
        return FriendShipDataHelper.Instance.askFriendList.Count;
    }

    /// <summary>
    /// Shares RequestCUIList with the request sub-tab, so it is only meaningful while the ask
    /// callbacks are installed.
    /// </summary>
    public void RefrashAskFriend()
    {
        if (OnGetCountAskFriend() <= 5)
        {
            RequestCUIList.Reset();
        }
        else
        {
            RequestCUIList.Refresh();
        }
    }
    #endregion

    #region bluetooth friend

    /// <summary>
    /// Rebuilds the invite panel, then fetches Bluetooth friend ids under "1" and already-claimed
    /// reward tiers under "2" before checking for rewards to claim.
    /// </summary>
    void SetInviteFriend()
    {
        initInviteList();

        Protocol.GetBlueToothFriend.Send(null, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                FriendShipDataHelper.Instance.BluetoothFriendList.Clear();
                FriendShipDataHelper.Instance.BluetoothRewardList.Clear();
                ISFSArray sfsArray = sfsObject.GetSFSArray("1");

                for (int i = 0; i < sfsArray.Count; i++)
                {
                    FriendShipDataHelper.Instance.BluetoothFriendList.Add(sfsArray.GetInt(i));
                }

                sfsArray = sfsObject.GetSFSArray("2");

                for (int i = 0; i < sfsArray.Count; i++)
                {
                    FriendShipDataHelper.Instance.BluetoothRewardList.Add(sfsArray.GetInt(i));
                }

                CheckBluetoothReward();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    /// <summary>
    /// Claims at most one tier per call. Any tier whose condition1 is not yet in
    /// BluetoothRewardList and is at most the Bluetooth friend count is sent. On success it records
    /// the tier and calls itself again. Example: tiers 1, 3 and 5 with 4 friends and none claimed
    /// claim 1, then 3, then stop at 5.
    /// </summary>
    public void CheckBluetoothReward()
    {
        int rewardCheck;

        foreach (Reward r in bluetoothInvitelist.reward)
        {
            // FirstOrDefault returns 0 when the tier is absent, so for positive tiers rewardCheck
            // < 1 means "not claimed yet".
            rewardCheck = FriendShipDataHelper.Instance.BluetoothRewardList.FirstOrDefault(x => x == r.condition1);

            if (rewardCheck < 1 && FriendShipDataHelper.Instance.BluetoothFriendList.Count >= r.condition1)
            {
                SFSObject param = SFSObject.NewInstance();
                param.PutInt("1", r.condition1);
                Protocol.GetBlueToothFriendReward.Send(param, (isSuccess, sfsObject, code, result) =>
                {
                    if (isSuccess)
                    {
                        GameUpdateData data = new GameUpdateData(sfsObject.GetSFSObject("1"));
                        data.Renew();
                        data.ShowRewardPopup();
                        FriendShipDataHelper.Instance.BluetoothRewardList.Add(r.condition1);
                        CheckBluetoothReward();
                    }
                    else
                    {
                        LocalizationData.Instance.GetSeverErrorToString(code, result);
                    }
                });

                // Stops after one request; the success callback's recursion handles the next tier.
                break;
            }
        }

        // Runs on every pass, before any reward reply arrives, so the panel updates its counts
        // right away.
        UpdateInviteList();
    }

    void initInviteList()
    {
        bluetoothInvitelist.Init(RewardCategoryType.BlutoothInvite);
    }

    public void UpdateInviteList()
    {
        bluetoothInvitelist.updateCnt(RewardCategoryType.BlutoothInvite);
    }

	public void UpdateSocialPoint()
	{
		lblSocialPoint.text = GameDataManager.Instance.GetGoodsPoint(GoodsPointType.SocialPoint).ToString();
	}

    #endregion bluetooth friend

    /// <summary>
    /// Closes through GameManager.BackUI rather than hiding directly. ShowWindow registered
    /// CloseEvent through AddUI.
    /// </summary>
    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI();
    }

    /// <summary>
    /// Hides the window, restores the town's challenge mode and notice, then has the manager
    /// destroy the friendship UI.
    /// </summary>
    void CloseEvent()
    {
        HideWindow();
        TownUIManager.Instance.townWindow.ShowChallangeMode(true);
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.FriendShip);
        FriendShipUIManager.Instance.DestroyUI();
    }

    public void HelpButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73009);
    }

    /// <summary>
    /// name must be the tab index as digits, or int.Parse throws. Clicking the already-active tab
    /// returns early, so it neither refetches nor changes panels.
    /// </summary>
    public void TapButtonClick(string name)
    {
        curTab = int.Parse(name);

        if (tabButton[curTab].IsActive())
            return;

        for (int i = 0; i < 2; ++i)
            tabButton[i].Enable(i == curTab);

        gamefriendObj.SetActive(curTab == 0);
        searchFriendObj.SetActive(curTab == 1);

        if (curTab == 0)
        {
            CommonMenu.SetActive(true);
            // Refreshes the social point label each time tab 0 opens, because receive-all can
            // change that value.
            lblSocialPoint.text = GameDataManager.Instance.GetGoodsPoint(GoodsPointType.SocialPoint).ToString();
            UpdateNewButton();
        }
        else
        {
            CommonMenu.SetActive(false);
        }
            

        switch (curTab)
        {
            case 0:
                SetGameFriend();
                break;
            case 1:
                // Passes isFirst so the sub-tab's active-check is bypassed and both the ask list
                // and the recommended list load on entry.
                SubTapButtonClick("0",true);
                break;
        }
        
    }

    /// <summary>
    /// Every sub-tab switch resets the search input to word 85180. Re-clicking the active sub-tab
    /// returns early unless isFirst is set.
    /// </summary>
    public void SubTapButtonClick(string name,bool isFirst = false)
    {
        curSubTab = int.Parse(name);

        if (!isFirst && subTabButton[curSubTab].IsActive())
            return;

        nameInput.value = LocalizationData.Instance.GetWord(85180);

        for (int i = 0; i < subTabButton.Length; ++i)
            subTabButton[i].Enable(i == curSubTab);

        switch (curSubTab)
        {
            case 0:
                RequestCUIList.m_ScrollView.SetActive(true);
                bluetoothInvitelist.gameObject.SetActive(false);
                SetAskFriend(isFirst);
                break;

            case 1:
                RequestCUIList.m_ScrollView.SetActive(true);
                bluetoothInvitelist.gameObject.SetActive(false);
                SetRequestFriend();
                break;

            // Covers index 2 and any other value. It hides the shared list view and shows the
            // Bluetooth panel.
            default:
                RequestCUIList.m_ScrollView.SetActive(false);
                bluetoothInvitelist.gameObject.SetActive(true);
                SetInviteFriend();
                break;
        }
    }

    public void ShopButton()
    {
        BaseUIManager<MarbleUIManager>.Instance.window.ShowWindow();
    }

    public void RelationshipButton()
    {
        relationshipPopup.OpenPopup(curTab);
    }

    public void RelationshipRefresh()
    {
        relationshipPopup.RefreshPopup();
    }

    public int GetCurrentTab()
    {
        return curTab;
    }

    #region allSendReceive

    /// <summary>
    /// If no friend has isSendHonor, it shows the mask and sends nothing. Otherwise one request
    /// with id 0 and flag true covers every friend.
    /// </summary>
    public void SendAllHonorButton()
    {
        FriendData friendData = FriendShipDataHelper.Instance.friendList.FirstOrDefault(x => x.isSendHonor == true);

        if (friendData == null)
        {
            sendAllMask.SetActive(true);
            return;
        }
        

        SFSObject param = SFSObject.NewInstance();
        param.PutInt("1", 0);
        param.PutBool("2", true);
        Protocol.SendHeartToFriend.Send(param, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                // The reply's point amount is added through GameKeyManager, not set.
                int pointCash = sfsObject.GetInt("1");

                GameKeyManager.Instance.AddHonorPoint(pointCash);

                int count = FriendShipDataHelper.Instance.friendList.Count;

                for (int i = 0; i < count; i++)
                {
                    // Only friends that were sendable get a cooldown. For example, a cooltime of
                    // 3600 sets honorTime to the current time plus one hour.
                    if (FriendShipDataHelper.Instance.friendList[i].isSendHonor)
                        FriendShipDataHelper.Instance.friendList[i].honorTime = GameKeyManager.Instance.CurTime.AddSeconds(BasisType.FRIEND_HONOR_TRADE_COOLTIME.GetInt());
                }

                if (count <= 5)
                {
                    GameFriendCUIList.Reset();
                }
                else
                {
                    GameFriendCUIList.Refresh();
                }
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    /// <summary>
    /// Runs only if some friend has a nonzero honorState. After a successful reply it clears every
    /// friend's state.
    /// </summary>
    public void ReceiveAllHonorButton()
    {
        FriendData friendData = FriendShipDataHelper.Instance.friendList.FirstOrDefault(x => x.honorState != 0);

        if (friendData == null)
        {
            receiveAllMask.SetActive(true);
            return;
        }

        SFSObject param = SFSObject.NewInstance();
        param.PutInt("1", 0);
        param.PutByte("2", 1);
        param.PutByte("3", 0);
        Protocol.ReceiveHeartFromFriend.Send(param, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                int pointGet = sfsObject.GetInt("1");

                // Stores the returned value as the social point total, replacing it rather than
                // adding to it.
                GameDataManager.Instance.SetGoodsPoint(GoodsPointType.SocialPoint, pointGet);

                BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.UpdateSocialPoint();

                int count = FriendShipDataHelper.Instance.friendList.Count;

                for (int i = 0; i < count; i++)
                {
                    FriendShipDataHelper.Instance.friendList[i].honorState = 0;
                }

                if (count <= 5)
                    GameFriendCUIList.Reset();
                else
                    GameFriendCUIList.Refresh();
            }
        });
    }

    /// <summary>
    /// Social and honor receiving share one request here.
    /// </summary>
    public void ReceiveAllSocialButton()
    {
        ReceiveAllHonorButton();
    }
    #endregion

    /// <summary>
    /// One relationship-reward flag drives both the relationship button badge and the badge on tab
    /// 0.
    /// </summary>
    public void UpdateNewButton()
    {
        bool isNew = FriendShipDataHelper.Instance.IsRelationshipReward();
        relationNew.SetActive(isNew);
        tabButton[0].Invalidate_New(isNew);
    }

    /// <summary>
    /// Handlers are attached only while enabled and detached in OnDisable, so hiding the window
    /// stops nearby updates and re-enabling does not stack handlers.
    /// </summary>
    void OnEnable()
    {
        NearbyMsgManager.Instance.ReceiveFindMessagesEvent += OnReceiveFindMessage; // 감지
        NearbyMsgManager.Instance.ReceiveLostMessagesEvent += OnReceiveLostMessage; // 사라짐
        NearbyMsgManager.Instance.ReceiveApiStateEvent += OnReceiveApiState;
    }

    void OnDisable()
    {
        NearbyMsgManager.Instance.ReceiveFindMessagesEvent -= OnReceiveFindMessage; // 감지
        NearbyMsgManager.Instance.ReceiveLostMessagesEvent -= OnReceiveLostMessage; // 사라짐
        NearbyMsgManager.Instance.ReceiveApiStateEvent -= OnReceiveApiState;
        
    }

    /// <summary>
    /// Refuses to start when the friend list is already at FRIEND_MAX. Otherwise it opens the popup
    /// and initializes the nearby API; subscribing begins once a NearbySuccess state arrives.
    /// </summary>
    public void NearbyApiConnect()
    {
        if (FriendShipDataHelper.Instance.friendList.Count >= BasisType.FRIEND_MAX.GetInt())
        {
            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(LocalizationData.Instance.GetWord(84946),
            LocalizationData.Instance.GetWord(90540), UIWidget.Pivot.Center,null);
            return;
        }
		bluetoothPopup.OpenPopup ();
        NearbyMsgManager.Instance.MessageApiInit("YOUR_NEARBY_API_KEY");
    }

    public void NearbyApiClose()
    {
        CloseApi();
    }

    /// <summary>
    /// Waits three seconds and starts subscribing and publishing only if no NearbyFail state
    /// arrived in the meantime.
    /// </summary>
    IEnumerator iphoneStartApi()
    {
        yield return new WaitForSeconds(3f);
        if (iOSFailReceive == false) {
            startApi ();
        }
    }

    /// <summary>
    /// Subscribes first, then publishes the player's own data one second later through
    /// StartPublish.
    /// </summary>
    void startApi()
    {
        NearbyMsgManager.Instance.StartSubscription();       
        StartCoroutine(StartPublish());
    }

    public IEnumerator StartPublish()
    {
        yield return new WaitForSeconds(1f);

        // Publishes the player's id, leader hero id, level and nickname as JSON through
        // NearbyJsonManager.
        NearbyUserData jData = NearbyJsonManager.Instance.InitNearbyJsonData(GameDataManager.Instance.userInfo.ID,
            GameDataManager.Instance.userInfo.LeaderHeroID, GameDataManager.Instance.userInfo.Level, GameDataManager.Instance.userInfo.NicName);
        NearbyMsgManager.Instance.PubMessage (NearbyJsonManager.Instance.NearbyToJson (jData));
    }

    /// <summary>
    /// Stops nearby messaging and hides the popup. NearbyFail also takes this path.
    /// </summary>
    public void CloseApi()
    {
        NearbyMsgManager.Instance.StopNearby ();
		bluetoothPopup.gameObject.SetActive (false);
    }

    /// <summary>
    /// The state arrives as a numeric string cast to NearbyState, so a non-numeric string makes
    /// int.Parse throw. Unlisted states are ignored.
    /// </summary>
    public void OnReceiveApiState(string state)
    {
        switch ((NearbyMsgManager.NearbyState)int.Parse(state))
        {
            case NearbyMsgManager.NearbyState.NearbyPermissionDenied:
                BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(LocalizationData.Instance.GetWord(84946),
                LocalizationData.Instance.GetWord(113016), UIWidget.Pivot.Center, null);
                break;
            case NearbyMsgManager.NearbyState.NearbySuccess:
                startApi();
                break;
            case NearbyMsgManager.NearbyState.NearbyFail:
                iOSFailReceive = true;
                CloseApi();
                BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(LocalizationData.Instance.GetWord(84946),
                LocalizationData.Instance.GetWord(90414), UIWidget.Pivot.Center, null);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears detected users on pause; users still nearby are added again by later find messages.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            _userList.Clear();
        }
    }

    /// <summary>
    /// Ignores users from another server. Users are matched by name: a new name is added, and a
    /// known name only has its idList replaced.
    /// </summary>
    public void OnReceiveFindMessage(string msg)
    {
        NearbyUserData jData = NearbyJsonManager.Instance.JsonToNearby(msg);

        if(jData.serverId != Globals.ConnectServer)
            return;

        // 감지한 친구 정보 리스트에 입력
        NearbyUserData user = _userList.FirstOrDefault(x => x.name == jData.name);

        if (user == null)
        {
            _userList.Add(jData);
        }
        else
        {
            user.idList = jData.idList;
        }

        RefreshConnectList();
    }

    /// <summary>
    /// Removes the user by name from _userList and by user id from BluetoothSendList, then
    /// refreshes the popup.
    /// </summary>
    public void OnReceiveLostMessage(string msg)
    {
        NearbyUserData jData = NearbyJsonManager.Instance.JsonToNearby(msg);

        // 사라진 친구 리스트에서 삭제
        _userList.RemoveAll(x => x.name == jData.name);

        FriendShipDataHelper.Instance.BluetoothSendList.RemoveAll(x => x == jData.userId);

        RefreshConnectList();
    }

    /// <summary>
    /// Refreshes only when the Bluetooth sub-tab is current and its popup is open.
    /// </summary>
    public void RefreshConnectList()
    {
        if (curSubTab == 2 && bluetoothPopup.gameObject.activeSelf)
            bluetoothPopup.RefreshConnect();
    }
}
