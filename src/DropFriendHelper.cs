/*
 * Manages one special-friend slot whose relationship type is set in the inspector. data holds the
 * slot's friend, with null meaning an empty slot. SetInit redraws the icon, elapsed hours, reward
 * step and buff text from data and from that type's FriendShip step list in FriendShipDataHelper.
 * Dropping a friend list item sends SetSpecialFriend and commits the friend only when the server
 * agrees. The remove, reward and visit buttons send their own requests, and on success update the
 * shared friend lists, the specialFriend map and the friendship window.
 */
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// 특정 친구 헬퍼 1명 같은 거만 할당
/// </summary>
public class DropFriendHelper : MonoBehaviour
{
    /// <summary>
    /// Selects which list every switch reads (Couple, BestFriend, Mento, Competition); any other
    /// value makes those switches do nothing.
    /// </summary>
    public FriendType type;
    public int Minutes;

    UILabel timeLab;

    UITexture iconTex;
    GameObject bIcon;
    GameObject offButtonObj;

    UILabel rewardLab;
    UITexture rewardIconTex;
    UILabel rewardCount;

    GameObject GetRewardObj;

    /// <summary>
    /// 버프 상태에 대한 텍스트
    /// </summary>
    UILabel buffLabOn;
    /// <summary>
    /// 버프 상태에 대한 텍스트
    /// </summary>
    UILabel buffLabOff;

    GameObject foreground;

    /// <summary>
    /// Localized word ids for the four Title labels, matched to Title/0 through Title/3 by
    /// position.
    /// </summary>
    int[] LABEL_INDEX = new int[]{84663, 84664, 84665, 84666};
    UILabel[] specialLbls = new UILabel[4];
    UILabel[] shadowLbls = new UILabel[4];

    /// <summary>
    /// Null while the slot is empty; every Set method branches on it.
    /// </summary>
    SpecialFriendData data;



    void Awake()
    {
        timeLab = transform.Find("Time/lblOff").GetComponent<UILabel>();
        iconTex = transform.Find("Icon/Texture").GetComponent<UITexture>();
        bIcon = transform.Find("Icon/Bluetooth").gameObject;
        offButtonObj = transform.Find("Button_off/Mask").gameObject;

        rewardLab = transform.Find("Button_Reward/Label").GetComponent<UILabel>();
        rewardIconTex = transform.Find("Reward/Icon").GetComponent<UITexture>();
        rewardCount = transform.Find("Reward/Label").GetComponent<UILabel>();

        GetRewardObj = transform.Find("Button_Reward/Get").gameObject;

        buffLabOn = transform.Find("Stat/On").GetComponent<UILabel>();
        buffLabOff = transform.Find("Stat/Off").GetComponent<UILabel>();

        foreground = transform.Find("foreground").gameObject;

        // Each title label and its Shadow child get the same text, wrapped in angle brackets.
        for (int i = 0; i < specialLbls.Length; i++)
        {
            specialLbls[i] = transform.Find(string.Format("Title/{0}", i)).GetComponent<UILabel>();
            shadowLbls[i] = specialLbls[i].transform.Find("Shadow").GetComponent<UILabel>();
            specialLbls[i].text = string.Format("< {0} >", LocalizationData.Instance.GetWord(LABEL_INDEX[i]));
            shadowLbls[i].text = string.Format("< {0} >", LocalizationData.Instance.GetWord(LABEL_INDEX[i]));
        }
    }

    public SpecialFriendData FriendToSpecial(FriendData fd)
    {
        // Builds a separate object, so later changes to date, rewardCount and type on data leave
        // the source FriendData untouched.
        return new SpecialFriendData
        {
            type = fd.type,
            userId = fd.userId,
            date = fd.date,
            rewardCount = fd.rewardCount,

            name = fd.name,
            level = fd.level,
            titleId = fd.titleId,
            leaderId = fd.leaderId,
            lineId = fd.lineId,
            pictureUrl = fd.pictureUrl
        };
    }

    public void SetInit(FriendData fd)
    {
        SetInit(FriendToSpecial(fd));
    }

    public void SetInit(SpecialFriendData sfd)
    {
        // data is stored first because all four Set calls read it.
        data = sfd;
        SetIcon();
        SetTime();
        SetReward();
        SetBuff();
    }

    public void SetIcon()
    {
        if (data == null)
        {
            iconTex.enabled = false;
            offButtonObj.SetActive(true);

            buffLabOn.gameObject.SetActive(false);
            buffLabOff.gameObject.SetActive(true);

            foreground.SetActive(false);
        }
        else
        {
            iconTex.enabled = true;
            offButtonObj.SetActive(false);

            buffLabOn.gameObject.SetActive(true);
            buffLabOff.gameObject.SetActive(false);

            foreground.SetActive(true);
            iconTex.ItemIcon(data.leaderId);
        }

        // The bluetooth badge shows only for a filled slot whose friend id is in
        // BluetoothFriendList; FirstOrDefault returns 0 when there is no match.
        bIcon.SetActive(data != null && FriendShipDataHelper.Instance.BluetoothFriendList.FirstOrDefault(x => x == data.userId) > 0);
    }

    public void SetTime()
    {
        if (data == null)
        {
            timeLab.text = string.Empty;
        }
        else
        {
            // Elapsed time since the slot was set, cut to whole hours by the int cast; e.g. 25.9
            // hours shows as 25 followed by the localized hour word.
            var ts = NonCreateSingleton<GameKeyManager>.Instance.CurTime - data.date;
            timeLab.text = string.Format("{0} {1}", (int)ts.TotalHours, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HOUR));
        }
    }

    public void SetReward()
    {
        // An empty slot previews step 0 of the type's list. A filled slot shows the step at
        // rewardCount, or null once rewardCount reaches the list's length, e.g. 3 steps with
        // rewardCount 3.
        if (data == null)
        {
            // 선택시 1 단계 보여주기

            switch (type)
            {
                case FriendType.Couple:
                    FriendShip couple = FriendShipDataHelper.Instance.coupleList[0];
                    RewardbyType(couple);
                    break;
                case FriendType.BestFriend:
                    FriendShip best = FriendShipDataHelper.Instance.bestFriendList[0];
                    RewardbyType(best);
                    break;
                case FriendType.Mento:
                    FriendShip mento = FriendShipDataHelper.Instance.mendtoList[0];
                    RewardbyType(mento);
                    break;
                case FriendType.Competition:
                    FriendShip comb = FriendShipDataHelper.Instance.competitionList[0];
                    RewardbyType(comb);
                    break;
            }
        }
        else
        {
            switch (type)
            {
                case FriendType.Couple:
                    FriendShip couple = null;
                    if(FriendShipDataHelper.Instance.coupleList.Count > data.rewardCount)
                        couple = FriendShipDataHelper.Instance.coupleList[data.rewardCount];
                    RewardbyType(couple);
                    break;
                case FriendType.BestFriend:
                    FriendShip best = null;
                    if (FriendShipDataHelper.Instance.bestFriendList.Count > data.rewardCount)
                        best = FriendShipDataHelper.Instance.bestFriendList[data.rewardCount];
                    RewardbyType(best);
                    break;
                case FriendType.Mento:
                    FriendShip mento = null;
                    if (FriendShipDataHelper.Instance.mendtoList.Count > data.rewardCount)
                        mento = FriendShipDataHelper.Instance.mendtoList[data.rewardCount];
                    RewardbyType(mento);
                    break;
                case FriendType.Competition:
                    FriendShip comb = null;
                    if (FriendShipDataHelper.Instance.competitionList.Count > data.rewardCount)
                        comb = FriendShipDataHelper.Instance.competitionList[data.rewardCount];
                    RewardbyType(comb);
                    break;
            }
        }
    }

    void RewardbyType(FriendShip fData)
    {
        // Null means no step remains at rewardCount. GetRewardObj is shown with word 90062 and the
        // count text is cleared, while the reward icon keeps whatever it showed before.
        if (fData == null)
        {
            // 받지 않은게 없는 상황
            GetRewardObj.SetActive(true);
            rewardLab.text = LocalizationData.Instance.GetWord(90062);
            rewardCount.text = string.Empty;

            return;
        }

        // Word 90125 is used as a format string that takes the step's hour count.
        rewardLab.text = string.Format(LocalizationData.Instance.GetWord(90125), fData.hour);

        rewardIconTex.ItemIcon(fData.reward.RewardId);
        rewardCount.text = string.Format("X{0}", fData.reward.count);

        // For a filled slot, GetRewardObj is active while elapsed hours are below the step's hour.
        // Example: a step hour of 24 shows it at 10 elapsed hours and hides it at 30.
        if (data == null)
        {
            // 느낌표
            GetRewardObj.SetActive(true);
        }
        else
        {
            // 다 받았는데 아직 시간이 덜 지났으면 느낌표 X, 외 모두 O
            GetRewardObj.SetActive((NonCreateSingleton<GameKeyManager>.Instance.CurTime - data.date).TotalHours < fData.hour);
        }
    }

    public void SetBuff()
    {
        // Empty slot: the Off label takes the first list entry, since each loop breaks after one
        // pass; an empty list leaves the text as it was.
        if (data == null)
        {
            buffLabOn.gameObject.SetActive(false);
            buffLabOff.gameObject.SetActive(true);

            switch (type)
            {
                case FriendType.Couple:
                    foreach (var t in FriendShipDataHelper.Instance.coupleList)
                    {
                        buffLabOff.text = GetBuffString(t);
                        break;
                    }
                    break;
                case FriendType.BestFriend:
                    foreach (var t in FriendShipDataHelper.Instance.bestFriendList)
                    {
                        buffLabOff.text = GetBuffString(t);
                        break;
                    }
                    break;
                case FriendType.Mento:
                    foreach (var t in FriendShipDataHelper.Instance.mendtoList)
                    {
                        buffLabOff.text = GetBuffString(t);
                        break;
                    }
                    break;
                case FriendType.Competition:
                    foreach (var t in FriendShipDataHelper.Instance.competitionList)
                    {
                        buffLabOff.text = GetBuffString(t);
                        break;
                    }
                    break;
            }
        }
        else
        {
            buffLabOn.gameObject.SetActive(true);
            buffLabOff.gameObject.SetActive(false);

            // Filled slot: the On label takes the first entry, in list order, whose hour is at
            // least the elapsed hours. Example: hours 24, 72, 168 with 30 elapsed picks 72. If the
            // elapsed time exceeds every entry, the text is left unchanged.
            var ts = NonCreateSingleton<GameKeyManager>.Instance.CurTime - data.date;
            var hours = ts.TotalHours;

            switch (type)
            {
                case FriendType.Couple:
                    foreach (var t in FriendShipDataHelper.Instance.coupleList)
                    {
                        if (hours <= t.hour)
                        {
                            buffLabOn.text = GetBuffString(t);
                            break;
                        }
                    }
                    break;
                case FriendType.BestFriend:
                    foreach (var t in FriendShipDataHelper.Instance.bestFriendList)
                    {
                        if (hours <= t.hour)
                        {
                            buffLabOn.text = GetBuffString(t);
                            break;
                        }
                    }
                    break;
                case FriendType.Mento:
                    foreach (var t in FriendShipDataHelper.Instance.mendtoList)
                    {
                        if (hours <= t.hour)
                        {
                            buffLabOn.text = GetBuffString(t);
                            break;
                        }
                    }
                    break;
                case FriendType.Competition:
                    foreach (var t in FriendShipDataHelper.Instance.competitionList)
                    {
                        if (hours <= t.hour)
                        {
                            buffLabOn.text = GetBuffString(t);
                            break;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 스탯버프 투스트링
    /// </summary>
    /// <param name="fData"></param>
    /// <returns></returns>
    string GetBuffString(FriendShip fData)
    {
        // An empty slot gives bId 0, so only a filled slot whose friend is a bluetooth friend gets
        // the extra btBuffValue in its text.
        int bId = (data == null) ? 0 : FriendShipDataHelper.Instance.BluetoothFriendList.FirstOrDefault(x => x == data.userId);

        if (bId > 0)
        {
            return StatTypeExtensions.ToString(fData.friendBuff, fData.buffValue, fData.btBuffValue);
        }
        else
        {
            return StatTypeExtensions.ToString(fData.friendBuff, fData.buffValue);
        }
    }

    void OnDrop(GameObject go)
    {
        // Only instantiated copies, whose names contain "Clone", are accepted as drops.
        if (!go.name.Contains("Clone"))
            return;

        // 이미 등록 되어 있는 사람일 경우 반환
        foreach (var sf in FriendShipDataHelper.Instance.specialFriend)
        {
            // The drop is ignored when the dropped friend already holds a special slot of any
            // type.
            if (sf.Value.userId == go.GetComponent<FriendDataHelper>().data.userId)
                return;
        }

        // data is replaced before the server replies; on failure the previous data is restored.
        var prevData = data;
        // The dropped item's FriendDataHelper supplies the friend; the slot is not redrawn until
        // the server replies with success.
        data = FriendToSpecial(go.GetComponent<FriendDataHelper>().data);
        data.Log();

        // Request keys: "1" user id, "2" slot type as a byte, "3" lineId only when it is
        // non-empty.
        ISFSObject senObj = SFSObject.NewInstance();
        senObj.PutInt("1", data.userId);
        senObj.PutByte("2", (byte) type);

        if (string.IsNullOrEmpty(data.lineId) == false)
        {
            senObj.PutUtfString("3", data.lineId);
        }

        Protocol.SetSpecialFriend.Send(senObj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                // The server's long under key "2" becomes the slot start date, and rewardCount
                // restarts at 0 so that SetInit shows step 0 for the new friend.
                data.date = sfsObject.GetLong("2").ToDateTime();
                data.rewardCount = 0;
                data.type = (byte)type;
                SetInit(data);
                data.Log();

                // 신규 등록한 사람의 테이블이 변경되어져 있으면, 다시 등록
                FriendShipDataHelper.Instance.specialFriend[(FriendType)data.type] = data;

                // 기존 목록에도 갱신.
                for (int i = 0; i < FriendShipDataHelper.Instance.friendList.Count; i++)
                {
                    if (FriendShipDataHelper.Instance.friendList[i].userId == data.userId)
                    {
                        FriendShipDataHelper.Instance.friendList[i].type = data.type;
                        break;
                    }
                }

                // The window is refreshed only after the shared data is updated; the game-friend
                // list is redrawn only when tab 0 is the current tab.
                FriendShipUIManager.Instance.friendShipWindow.RelationshipRefresh();
                if (FriendShipUIManager.Instance.friendShipWindow.GetCurrentTab() == 0)
                {
                    FriendShipUIManager.Instance.friendShipWindow.RefrashGameFriend();
                }
            }
            else
            {
                // The slot was never redrawn with the dropped friend, so restoring data is enough
                // to return it to its earlier state; the error code and result go to
                // GetSeverErrorToString.
                data = prevData;
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    public void RemoveSpecialFrinedButtonClick()
    {
        // Expects a filled slot, because data.userId is read at once. The name put into popup
        // 83023 comes from friendList when the friend is there, otherwise from data.name.
        var gameFriendData = FriendShipDataHelper.Instance.friendList.FirstOrDefault(x => x.userId == data.userId);

        PopupData pData = LocalizationData.Instance.GetPopupWord(83023);
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(pData.title, string.Format(pData.info, gameFriendData == null? data.name:gameFriendData.name), pData.pivot, (isYes) =>
        {
            if (isYes)
            {
                ISFSObject sendObj = SFSObject.NewInstance();
                sendObj.PutInt("1", data.userId);
                sendObj.PutByte("2", (byte) type);

                if (string.IsNullOrEmpty(data.lineId) == false)
                {
                    sendObj.PutUtfString("3", data.lineId);
                }

                Protocol.DeleteSpecialFriend.Send(sendObj, (isSuccess, sfsObject, code, result) =>
                {
                    if (isSuccess)
                    {
                        // Type 0 is written into the matching friendList and lineFriendList
                        // entries before SetInit clears data, since those loops still need
                        // data.userId.
                        data.type = 0;

                        // 기존 목록에도 갱신.
                        for (int i = 0; i < FriendShipDataHelper.Instance.friendList.Count; i++)
                        {
                            if (FriendShipDataHelper.Instance.friendList[i].userId == data.userId)
                            {
                                FriendShipDataHelper.Instance.friendList[i].type = data.type;
                                break;
                            }
                        }

                        for (int i = 0; i < FriendShipDataHelper.Instance.lineFriendList.Count; i++)
                        {
                            if (FriendShipDataHelper.Instance.lineFriendList[i].userId == data.userId)
                            {
                                FriendShipDataHelper.Instance.lineFriendList[i].type = data.type;
                                break;
                            }
                        }

                        // The null cast picks the SpecialFriendData overload; a plain null would
                        // be ambiguous between the two SetInit overloads.
                        FriendShipDataHelper.Instance.specialFriend.Remove(type);
                        SetInit((SpecialFriendData)null);
                        // 클로이언트는 클라이언트 정보 갱신
                        FriendShipUIManager.Instance.friendShipWindow.RelationshipRefresh();
                        if (FriendShipUIManager.Instance.friendShipWindow.GetCurrentTab() == 0)
                        {
                            FriendShipUIManager.Instance.friendShipWindow.RefrashGameFriend();
                        }
                    }
                    else
                    {
                        LocalizationData.Instance.GetSeverErrorToString(code, result);
                    }
                });
            }
        });
    }

    public void RewardButtonclick()
    {
        // This local shadows the field, so the slot's friend is reached through this.data below.
        FriendShip data = null;
        switch (type)
        {
            case FriendType.Couple:
                if (FriendShipDataHelper.Instance.coupleList.Count > this.data.rewardCount)
                    data = FriendShipDataHelper.Instance.coupleList[this.data.rewardCount];
                break;
            case FriendType.BestFriend:
                if (FriendShipDataHelper.Instance.bestFriendList.Count > this.data.rewardCount)
                    data = FriendShipDataHelper.Instance.bestFriendList[this.data.rewardCount];
                break;
            case FriendType.Mento:
                if (FriendShipDataHelper.Instance.mendtoList.Count > this.data.rewardCount)
                    data = FriendShipDataHelper.Instance.mendtoList[this.data.rewardCount];
                break;
            case FriendType.Competition:
                if (FriendShipDataHelper.Instance.competitionList.Count > this.data.rewardCount)
                    data = FriendShipDataHelper.Instance.competitionList[this.data.rewardCount];
                break;
        }

        // When a step remains at rewardCount, the request is sent only if the inventory has room
        // for its reward type and count. With no step left, the request goes out without this
        // check.
        if (data != null)
        {
            if (GameDataManager.Instance.CheckInvenSpace(data.reward.type, data.reward.count) == false)
                return;
        }
        
        ISFSObject senObj = SFSObject.NewInstance();
        senObj.PutInt("1", this.data.userId);
        senObj.PutByte("2", (byte) type);

        Protocol.GetSpecialFriendReward.Send(senObj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                if (sfsObject.ContainsKey("1"))
                {
                    // When key "1" is present, it carries game updates that are applied and then
                    // shown in a reward popup.
                    GameUpdateData updateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
                    updateData.Renew(false);
                    updateData.ShowRewardPopup(false);
                }

                // Raising rewardCount and redrawing moves the slot to its next step; e.g. after
                // step 1 is claimed, SetReward shows step 2.
                this.data.rewardCount++;
                SetInit(this.data);
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    public void VisitButtonClick()
    {
        // Visiting needs a filled slot whose friend is also in friendList; otherwise no request is
        // sent.
        if (data == null)
            return;

        var fData = FriendShipDataHelper.Instance.friendList.FirstOrDefault(x => x.userId == data.userId);
        if (fData == null)
            return;

        ISFSObject sendObj = SFSObject.NewInstance();
        sendObj.PutInt("1", fData.userId);
        // Key "2" is sent as byte 1.
        sendObj.PutByte("2", (byte) 1);

        // On failure the callback does nothing and no window opens.
        Protocol.GetPlayInfo.Send(sendObj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                VisitUserData user = new VisitUserData();

                Hero[] hero = new Hero[3];
                ISFSArray heros = sfsObject.GetSFSArray("1");

                hero[0] = null;
                hero[1] = null;
                hero[2] = null;

                // Each entry of array "1" fills the hero slot with the same index; slots beyond
                // the array's count stay null. Grade, level, strength, transcend and net id are
                // set before SetHeroData and RenewBasicStat run.
                for (int i = 0; i < heros.Count; i++)
                {
                    ISFSObject obj = heros.GetSFSObject(i);
                    hero[i] = new Hero();
                    hero[i].ID = obj.GetInt("1");
                    hero[i].curGrade = obj.GetByte("2");
                    hero[i].curLevel = obj.GetByte("3");
                    hero[i].curStrength = obj.GetByte("4");
                    hero[i].curTranscend = obj.GetByte("5");
                    hero[i].NetID = obj.GetInt("6");
                    hero[i].SetHeroData(hero[i].ID);
                    hero[i].RenewBasicStat();
                }

                user.hero = hero;
                user.level = sfsObject.GetInt("2");
                user.vipLevel = sfsObject.GetByte("3");
                user.guildName = sfsObject.GetUtfString("4");
                user.fightPoint = sfsObject.GetInt("5");
                // Icon, name and id come from the local friend record; the other fields come from
                // the response.
                user.iconId = fData.leaderId;
                user.name = fData.name;
                user.uid = fData.userId;
                user.isFriend = true;

                VisitUIManager.Instance.visitWindow.ShowWindow(user, true);
            }
        });
    }
}
