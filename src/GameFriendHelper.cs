/*
 * Drives one row of the in-game friend list. FriendInfo holds a friend's cached stats and works
 * out a send-cooldown flag and a localized last-login string from the game clock. GameFriendHelper
 * binds a FriendData record to the row's labels and toggles, and turns button clicks into server
 * requests. FriendInit must run before any button handler, because each handler reads
 * friendData.userId. Each handler builds an SFSObject keyed by short numeric strings and sends it
 * through a Protocol entry. On success it updates the shared data (FriendShipDataHelper,
 * GameDataManager) and the row's own Off/Icon objects, so the row matches without a full rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using AntiCheat = CodeStage.AntiCheat.ObscuredTypes;

public class FriendInfo
{
    /// <summary>
    /// True when a heart can be sent. DateTime.MaxValue means no earlier send; otherwise more than
    /// 24 hours must have passed since LastHeartTime. Example: last sent at 10:00 and now 09:59 the
    /// next day leaves one minute, which is positive, so false. At 10:01 the span is negative, so
    /// true. At exactly 24 hours the span is zero, so still false.
    /// </summary>
    public bool isSendHonor
    {
        get
        {
            if (LastHeartTime == DateTime.MaxValue) return true;
            return (LastHeartTime.AddHours(24) - NonCreateSingleton<GameKeyManager>.Instance.CurTime).Ticks < 0;
        }
    }
    /// <summary>
    /// Picks one of four localized templates from the time since LastLogin. Under an hour uses
    /// template 0 with minutes. Whole hours with zero minutes return template 1 as is. Other times
    /// under a day use template 2 with hours and minutes, and a day or more uses template 3 with
    /// days. Example: 2h05m gives template 2 with 2 and 5.
    /// </summary>
    public string LastLoginTime
    {
        get
        {
            TimeSpan time = NonCreateSingleton<GameKeyManager>.Instance.CurTime - LastLogin;
            if (time.Days == 0)
            {
                if (time.Hours == 0) return string.Format(Globals.ToStringFriendDay(0), time.Minutes);
                if (time.Minutes == 0) return Globals.ToStringFriendDay(1);
                return string.Format(Globals.ToStringFriendDay(2), time.Hours, time.Minutes);
            }
            return string.Format(Globals.ToStringFriendDay(3), time.Days);
        }
    }
    public int BattlePoint = 0; // 전투력 수정

    public int LeaderHeroId = 0;
    public string Name;
    public int requestId;
    public int TitleId;
    public bool HeartIn;
    public DateTime LastHeartTime;
    public int level;
    public DateTime LastLogin;

}


/// <summary>
/// Sits on a friend-list row and expects the child paths used in Awake. References are looked up
/// once and then reused by FriendInit and every click handler.
/// </summary>
public class GameFriendHelper : MonoBehaviour
{
    /// <summary>
    /// Localization word ids for the four special-friend badges, in the same order as the Special/0
    /// to Special/3 children. The length must match specialLbls.
    /// </summary>
    private readonly int[] LABEL_INDEX = { 84663, 84664, 84665, 84666 };
    UILabel[] specialLbls = new UILabel[4];
    UILabel[] shadowLbls = new UILabel[4];
    /// <summary>
    /// Guards Awake so the child lookups run only once, whether Unity calls it or FriendInit calls
    /// it first.
    /// </summary>
    bool isAwake;
    FriendData friendData;

    UITexture iconTex;
    GameObject bIcon;
    UILabel nameLab;
    GameObject sendObj;
    GameObject receiveObj;
    GameObject onlineObj;
    GameObject sendIcon;
    GameObject receiveIcon;
    GameObject onlineIcon;
    GameObject loginIcon;
    GameObject logoutIcon;
    UILabel logoutTime;
    LocalizeHelper localHelper;

    void Awake()
    {
        if (isAwake) return;
        isAwake = true;
        iconTex = transform.Find("Icon/Texture").GetComponent<UITexture>();
        bIcon = transform.Find("Icon/Bluetooth").gameObject;
        nameLab = transform.Find("Name").GetComponent<UILabel>();
        sendObj = transform.Find("Button_Send/Off").gameObject;
        receiveObj = transform.Find("Button_Receive/Off").gameObject;
        onlineObj = transform.Find("Button_Battle/Off").gameObject;
        sendIcon = transform.Find("Button_Send/Icon").gameObject;
        receiveIcon = transform.Find("Button_Receive/Icon").gameObject;
        onlineIcon = transform.Find("Button_Battle/Icon").gameObject;
        loginIcon = transform.Find("ServerIcon/On").gameObject;
        logoutIcon = transform.Find("ServerIcon/Off").gameObject;
        logoutTime = transform.Find("ServerIcon/lblState").GetComponent<UILabel>();

        for (int i = 0; i < specialLbls.Length; ++i)
        {
            specialLbls[i] = transform.Find(string.Format("Special/{0}", i)).GetComponent<UILabel>();
            shadowLbls[i] = specialLbls[i].transform.Find("Shadow").GetComponent<UILabel>();

            // The badge label and its Shadow child get the same text so they stay in step. The
            // text is fixed here, and FriendInit only changes which badge is visible.
            specialLbls[i].text = shadowLbls[i].text = string.Format("< {0} >", LocalizationData.Instance.GetWord(LABEL_INDEX[i]));
        }

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void FriendInit(FriendData data)
    {
        // FriendInit may run before Unity has awakened this component, so the lookups are forced
        // here first.
        if (!isAwake) Awake();
        friendData = data;
        iconTex.ItemIcon(friendData.leaderId);
        // FirstOrDefault yields 0 when the id is absent, so the Bluetooth mark shows only when the
        // user id is in the list and above zero.
        bool isBluetooth = FriendShipDataHelper.Instance.BluetoothFriendList.FirstOrDefault(x => x == data.userId) > 0;
        bIcon.SetActive(isBluetooth);
        nameLab.text = string.Format("Lv.{0} {1} {2}", friendData.level, ReputationDataHelper.Instance.GetName(friendData.titleId), friendData.name);
        // Each button pairs an Off object with an Icon object set to opposite states, so one of
        // the two is visible. Send shows Icon when isSendHonor is true, receive when honorState is
        // nonzero, and battle when the friend is online.
        sendObj.SetActive(!friendData.isSendHonor); // 명예 수정
        receiveObj.SetActive(!friendData.honorState.ToBool()); // 명예 수정
        onlineObj.SetActive(!friendData.isOnline);
        sendIcon.SetActive(friendData.isSendHonor); // 명예 수정
        receiveIcon.SetActive(friendData.honorState.ToBool()); // 명예 수정
        onlineIcon.SetActive(friendData.isOnline);
        loginIcon.SetActive(friendData.isOnline);
        logoutIcon.SetActive(!friendData.isOnline);
        if (friendData.isOnline)
        {
            logoutTime.text = string.Empty;
        }
        else
        {
            string empty = LocalizationData.Instance.GetWord(113020);
            TimeSpan time = NonCreateSingleton<GameKeyManager>.Instance.CurTime - friendData.logOutTime;
            // The largest non-zero unit wins. For example, 1 day 3 hours shows days only, 2 hours
            // 10 minutes shows hours and minutes, and under one minute uses the text with no
            // number.
            if (time.Days > 0)
            {
                logoutTime.text = string.Format(LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.FRIEND_TIME_3), time.Days);
            }
            else if (time.Hours > 0)
            {
                logoutTime.text = string.Format(LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.FRIEND_TIME_2), time.Hours, time.Minutes);
            }
            else if (time.Minutes > 0)
            {
                logoutTime.text = string.Format(LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.FRIEND_TIME_0), time.Minutes);
            }
            else
            {
                logoutTime.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.FRIEND_TIME_1);
            }
        }

        for (int i = 0; i < specialLbls.Length; ++i)
        {
            // A type of 1 to 4 shows the matching special badge; type 0, a normal friend, hides
            // all four.
            specialLbls[i].gameObject.SetActive(friendData.type == (i + 1));
        }
    }

    /// <summary>
    /// Starts a friendly PvP challenge. When CheckNobody returns true for PVPFriendly, the player
    /// is offered a shortcut that closes the current UI and opens the hero UI. Otherwise the
    /// friend's team is fetched first, so an empty team is caught before any match request goes
    /// out.
    /// </summary>
    public void FriendBattleButtonClick()
    {
        if(Extensions.CheckNobody(E_InGameType.PVPFriendly, 0))
            BasisPopupUIManager.Instance.selectWindow.ShowPopup(84929, select =>
            {
                if (select)
                {
                    Extensions.DestroyUIForGoShortcut();
                    BaseUIManager<HeroUIManager>.Instance.window.ShowUI(2);
                }
            });
        else
        {
            // GetPlayInfo request: key 1 is the friend's user id and key 2 is 1. VisitButtonClick
            // sends the same request.
            var reqObj = SFSObject.NewInstance();
            reqObj.PutInt("1", friendData.userId);
            reqObj.PutByte("2", 1);
            Protocol.GetPlayInfo.Send(reqObj, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    int temple = 0;
                    Hero[] heros = new Hero[3];
                    ISFSArray array = sfsObject.GetSFSArray("1");
                    // An empty hero array leaves all three slots null, which later stops the
                    // challenge. In that case temple keeps its value of 0.
                    if (array.Count == 0)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            heros[i] = null;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < array.Count; i++)
                        {
                            ISFSObject hero = array.GetSFSObject(i);
                            int id = hero.GetInt("1");
                            byte gradeId = hero.GetByte("2");
                            byte level = hero.GetByte("3");
                            byte strength = hero.GetByte("4");
                            byte transcend = hero.GetByte("5");
                            int netId = hero.GetInt("6");

                            // Each entry fills slot i in server order. The byte stats are cast
                            // explicitly into the ObscuredInt fields.
                            heros[i] = new Hero();
                            heros[i].Data = HeroDataHelper.Instance.heroDic[id];
                            heros[i].ID = id;
                            heros[i].curGrade = gradeId;
                            heros[i].curLevel = (AntiCheat.ObscuredInt)level;
                            heros[i].curStrength = (AntiCheat.ObscuredInt)strength;
                            heros[i].curTranscend = (AntiCheat.ObscuredInt)transcend;
                            heros[i].NetID = netId;
                        }
                        temple = sfsObject.GetInt("5");
                    }
                    BasisPopupUIManager.Instance.choiceWindow.ShowPopup(84782, isYes =>
                    {
                        if (isYes)
                        {
                            // Proceeds only if at least one slot holds a hero. With none, popup
                            // 83118 is shown and no PVPFriendly request is sent.
                            bool check = false;
                            for (int i = 0; i < 3; i++)
                            {
                                if (heros[i] != null)
                                {
                                    check = true;
                                    break;
                                }
                            }
                            if (!check)
                            {
                                PopupData popup = LocalizationData.Instance.GetPopupWord(83118);
                                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(popup.info);
                                return;
                            }

                            var reqObj1 = SFSObject.NewInstance();
                            reqObj1.PutInt("1", friendData.userId);
                            // On success a popup names the friend. Its callback sends
                            // PVPFriendlyCancel with a null payload.
                            Protocol.PVPFriendly.Send(reqObj1, (isSuccess1, sfsObject1, code1, result1) =>
                            {
                                if (isSuccess1)
                                {
                                    PopupData popup = LocalizationData.Instance.GetPopupWord(83112);
                                    string desc = string.Format(popup.info, friendData.name);
                                    BasisPopupUIManager.Instance.checkWindow.ShowPopup(desc, false, () =>
                                    {
                                        Protocol.PVPFriendlyCancel.Send(null);
                                    }
                                    );
                                }
                                else
                                {
                                    // Server failures go to GetSeverErrorToString with the code
                                    // and result, and the row is left unchanged. The other
                                    // handlers follow the same pattern.
                                    LocalizationData.Instance.GetSeverErrorToString(code1, result1);
                                }
                            }
                            );
                        }
                    }
                    );
                }
            }
            );
        }
    }

    /// <summary>
    /// Sends one heart with key 2 set to false. On success, honorTime is set to now plus
    /// FRIEND_HONOR_TRADE_COOLTIME seconds (a value of 3600 gives one hour ahead). The send button
    /// then flips to Off directly, without re-reading isSendHonor.
    /// </summary>
    public void SendButton()
    {
        var reqObj = SFSObject.NewInstance();
        reqObj.PutInt("1", friendData.userId);
        reqObj.PutBool("2", false);
        Protocol.SendHeartToFriend.Send(reqObj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                friendData.honorTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime.AddSeconds(BasisType.FRIEND_HONOR_TRADE_COOLTIME.GetInt());
                sendObj.SetActive(true);
                sendIcon.SetActive(false);
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        }
        );
    }

    /// <summary>
    /// Collects the friend's heart. Response key 1 is passed to SetGoodsPoint as the social point
    /// value, and the friendship window refreshes its display. Setting honorState to 0 matches the
    /// Off state shown here, so a later FriendInit draws the same state.
    /// </summary>
    public void ReceiveButton()
    {
        var reqObj = SFSObject.NewInstance();
        reqObj.PutInt("1", friendData.userId);
        reqObj.PutByte("2", (byte)0);
        reqObj.PutByte("3", (byte)0);
        Protocol.ReceiveHeartFromFriend.Send(reqObj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                int socialPoint = sfsObject.GetInt("1");
                GameDataManager.Instance.SetGoodsPoint(GoodsPointType.SocialPoint, socialPoint);
                BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.UpdateSocialPoint();
                friendData.honorState = 0;
                receiveObj.SetActive(true);
                receiveIcon.SetActive(false);
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        }
        );
    }

    /// <summary>
    /// Checks run in order: first the daily delete limit against the stat counter, then special
    /// friends (type not 0), which cannot be deleted, then a confirmation that shows the used count
    /// and the limit. Example: with a limit of 5 and 5 deletes today, the first check stops it
    /// before any popup.
    /// </summary>
    public void DeleteFriendButton()
    {
        if (GameDataManager.Instance.GetStatData(GameStatKey.FRINED_DAILY_DELETE_COUNT) >= BasisType.DAY_FRIEND_DELETE_COUNT.GetInt())
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(110111);
            return;
        }
        if (friendData.type != 0)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83106); // 특별친구는 삭제할 수 없습니다.
            return;
        }
        PopupData popup = LocalizationData.Instance.GetPopupWord(83104);
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(popup.title, string.Format(popup.info, GameDataManager.Instance.GetStatData(GameStatKey.FRINED_DAILY_DELETE_COUNT), BasisType.DAY_FRIEND_DELETE_COUNT.GetInt()), popup.pivot, isYes =>
        {
            if (isYes)
            {
                var reqObj = SFSObject.NewInstance();
                reqObj.PutInt("1", friendData.userId);
                Protocol.DeleteFriend.Send(reqObj, (isSuccess, sfsObject, code, result) =>
                {
                    if (isSuccess)
                    {
                        // Finds the deleted friend's FriendType key in specialFriend. The key is
                        // collected during the loop and removed only after the foreach ends, so
                        // the collection is not changed while it is being enumerated. Only the
                        // first match is removed.
                        List<FriendType> delKeys = new List<FriendType>();
                        foreach (var it in FriendShipDataHelper.Instance.specialFriend)
                        {
                            if (it.Value.userId == friendData.userId)
                            {
                                delKeys.Add(it.Key);
                                break;
                            }
                        }
                        if (delKeys.Count > 0)
                        {
                            FriendShipDataHelper.Instance.specialFriend.Remove(delKeys[0]);
                        }

                        // Invalidate_GameFriend runs before the friend leaves friendList and
                        // RefrashGameFriend runs after it. The daily delete counter then rises by
                        // one, so the next limit check sees it.
                        BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.Invalidate_GameFriend();
                        FriendShipDataHelper.Instance.friendList.Remove(friendData);
                        BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.RefrashGameFriend();
                        GameDataManager.Instance.AddStatData(GameStatKey.FRINED_DAILY_DELETE_COUNT, 1);
                    }
                    else
                    {
                        LocalizationData.Instance.GetSeverErrorToString(code, result);
                    }
                }
                );
            }
        }
        );
    }

    public void AddSpecialFriend()
    {
    }

    /// <summary>
    /// Fetches the friend's play info and opens the visit window. The three hero slots start null
    /// and are filled in response order, and each hero loads its data by ID and recalculates its
    /// basic stats. Level, VIP level, guild name and fight point come from keys 2 to 5. Icon, name
    /// and uid come from the cached friendData. On failure nothing is shown.
    /// </summary>
    public void VisitButtonClick()
    {
        var reqObj = SFSObject.NewInstance();
        reqObj.PutInt("1", friendData.userId);
        reqObj.PutByte("2", 1);
        Protocol.GetPlayInfo.Send(reqObj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                VisitUserData data = new VisitUserData();
                Hero[] heroArray = new Hero[3];
                ISFSArray array = sfsObject.GetSFSArray("1");
                heroArray[0] = null;
                heroArray[1] = null;
                heroArray[2] = null;
                for (int i = 0; i < array.Count; ++i)
                {
                    ISFSObject hero = array.GetSFSObject(i);
                    heroArray[i] = new Hero();
                    heroArray[i].ID = hero.GetInt("1");
                    heroArray[i].curGrade = hero.GetByte("2");
                    heroArray[i].curLevel = hero.GetByte("3");
                    heroArray[i].curStrength = hero.GetByte("4");
                    heroArray[i].curTranscend = hero.GetByte("5");
                    heroArray[i].NetID = hero.GetInt("6");
                    heroArray[i].SetHeroData((int)heroArray[i].ID);
                    heroArray[i].RenewBasicStat();
                }
                data.hero = heroArray;
                data.level = sfsObject.GetInt("2");
                data.vipLevel = sfsObject.GetByte("3");
                data.guildName = sfsObject.GetUtfString("4");
                data.fightPoint = sfsObject.GetInt("5");
                data.iconId = friendData.leaderId;
                data.name = friendData.name;
                data.uid = friendData.userId;
                data.isFriend = true;
                BaseUIManager<VisitUIManager>.Instance.visitWindow.ShowWindow(data, true);
            }
        }
        );
    }
}
