/*
 * Fills one guild member row from a GuildMemberData and runs that row's buttons. RenewSlot must be
 * called first: it runs the one-time Init lookup of child widgets and stores the data that every
 * button handler later reads. The heart send and receive, kick, promote and visit handlers each
 * build an SFSObject with the member id under key "1" and an action byte under key "2", then send
 * it through a Protocol entry. On success they update the player's honor total, the stored member
 * data or the guild window. Failed replies go to LocalizationData's server-error handler.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

public class GuildMemberHelper : MonoBehaviour 
{
    bool init;
    LocalizeHelper localHelper;
    /// <summary>
    /// memberInfo is the same object as the tab's list entry, because GuildMemberTab assigns its
    /// fields through the list indexer, which compiles only for a class. So the honorTime and
    /// honorState written here persist when the row is redrawn.
    /// </summary>
    GuildMemberData     memberInfo;

    // Display
    UITexture           iconTex;    //! 아이콘
    UILabel             nameLab;    //! 이름
    UILabel             fightPointLab; //! 전투력
    UILabel             donateLab;  //! 기부
    UISprite            stateSpr;   //! 점속상태
    UILabel             stateLab;   //! 점속상태
    GameObject          sendObj;    //! 전송하기
    GameObject          receiveObj; //! 받기
    GameObject          enrollObj;  //! 가입신청
    GameObject          sendoffObj; //! 전송끄기
    GameObject          receiveoffObj;//! 받기 끄기
    UISprite masterSpr;//! 길드장
    /// <summary>
    /// Set by RenewSlot and read only to decide whether the enroll button shows on the player's own
    /// row.
    /// </summary>
    bool isMaster;

    //! 하트 보내기 
    bool isSendHonor
    {
        get
        {
            // True only once honorTime is strictly in the past. If honorTime equals CurTime the
            // difference is 0 ticks, so the heart still counts as cooling down; honorTime one
            // second ahead gives a positive difference and returns false.
            if ( (memberInfo.honorTime - GameKeyManager.Instance.CurTime).Ticks >= 0 )
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

	// Use this for initialization
    void Init()
    {
        // Guard so the widget lookups and localization run once per component, since RenewSlot
        // calls Init on every refresh of the row.
        if (init)
        {
            return;
        }
        init = true;

        // Paths are relative to this row object; a missing child makes Find return null and the
        // GetComponent call throw.
        iconTex = transform.Find("Icon/Texture").GetComponent<UITexture>();
        nameLab = transform.Find("Name").GetComponent<UILabel>();
        fightPointLab = transform.Find("FightPoint/Label").GetComponent<UILabel>();
        donateLab = transform.Find("Donate/Label").GetComponent<UILabel>();
        stateSpr = transform.Find("State").GetComponent<UISprite>();
        stateLab = transform.Find("State/Label").GetComponent<UILabel>();
        sendObj = transform.Find("BaseButton/Button_Send").gameObject;
        receiveObj = transform.Find("BaseButton/Button_Receive").gameObject;
        enrollObj = transform.Find("BaseButton/Button_Enroll").gameObject;
        sendoffObj = transform.Find("BaseButton/Button_Send/Off").gameObject;
        receiveoffObj = transform.Find("BaseButton/Button_Receive/Off").gameObject;
        masterSpr = transform.Find( "Master" ).GetComponent<UISprite>();
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    // Data
    public void RenewSlot(GuildMemberData data, bool isGuildMaster)
    {
        Init();
        memberInfo = data;
        isMaster = isGuildMaster;

        // 내 정보
        if ( GameDataManager.Instance.userInfo.NicName.Equals(data.name) )
        {
            // The own row takes the leader hero from userInfo instead of the member data's
            // leaderId.
            iconTex.ItemIcon( GameDataManager.Instance.userInfo.LeaderHeroID );
            sendObj.SetActive(false);
            receiveObj.SetActive(false);
            // No hearts to oneself; the enroll button shows only on the player's own row and only
            // when the isGuildMaster flag is set.
            enrollObj.SetActive(isMaster);
        }
        else
        {
            iconTex.ItemIcon(data.leaderId);
            sendObj.SetActive(true);
            receiveObj.SetActive(true);
            enrollObj.SetActive(false);
        }

        nameLab.text = string.Format( "Lv.{0} {1}", data.level, data.name);
        fightPointLab.text = string.Format("{0}", data.point.ToString());
        // The send overlay shows while the cooldown runs, that is whenever isSendHonor is false.
        sendoffObj.SetActive( !isSendHonor );
        // The receive overlay follows honorState, which ReceiveComplete and the tab's receive-all
        // set to 1.
        receiveoffObj.SetActive( data.honorState.ToBool() ); 
        // The crown compares the guild's masterId with this member's id, apart from the
        // isGuildMaster flag passed in.
        masterSpr.enabled = (GuildData.Instance.guildInfoData.masterId == data.id);

        stateSpr.spriteName = data.online ? "server_icon" : "server_icon_off";
        donateLab.text = data.donateAmount.ToString();

        if (data.online)
        {
            // The square-bracket hex codes are NGUI color tags, and [-] ends the color.
            stateLab.text = string.Format("[AAFF00]{0}[-]", localHelper.GetWord(0));
        }
        else
        {
            // Time since logout on the game clock; only the largest nonzero unit is shown, with
            // minutes added to hours.
            System.TimeSpan intervalTime = GameKeyManager.Instance.CurTime - data.logoutTime;

            // Days, Hours and Minutes are TimeSpan components, not totals: 1 day 5 h shows only 1
            // day, 3 h 20 m shows hours and minutes, and 45 m shows minutes alone.
            if (intervalTime.Days > 0)
            {
                stateLab.text = string.Format("[FFBF80]{0}[-] [669900]{1}{2}[-]", localHelper.GetWord(1), intervalTime.Days, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DAY));
            }
            else if (intervalTime.Hours > 0)
            {
                stateLab.text = string.Format("[FFBF80]{0}[-] [669900]{1}{2} {3}{4}[-]", localHelper.GetWord(1), intervalTime.Hours, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HOUR), intervalTime.Minutes, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.MIN));
            }
            else
            {
                stateLab.text = string.Format("[FFBF80]{0}[-] [669900]{1}{2}[-]", localHelper.GetWord(1), intervalTime.Minutes, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.MIN));
            }
        }
    }

    //! 하트 보내기
    public void SendButton()
    {
        // When GuildData.IsExitGuild() is true the method returns without sending and without an
        // error popup.
        if (GuildData.Instance.IsExitGuild())
        {
            return;
        }

        SFSObject sendObj = SFSObject.NewInstance();
        // Key "1" holds the target member id and key "2" the byte 0; AllSendButton sends id 0 with
        // byte 1 instead.
        sendObj.PutInt("1", memberInfo.id);
        sendObj.PutByte("2", 0);
        Protocol.SendHeartToGuildMember.Send(sendObj, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
        {
            if ( isSuccess )
            {
                int uid = sfsObject.GetInt("1");
                int totalHonorPoint = sfsObject.GetInt("2");
                // The server returns the player's new total, which replaces the current amount.
                GameKeyManager.Instance.SetHonorPoint(totalHonorPoint);
                // Runs only after the server accepts, so the cooldown starts from CurTime at the
                // moment the reply arrives.
                SendComplete();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString( code, result);
            }
        });
    }

    void SendComplete()
    {
        // The cooldown length in seconds is GUILD_MEMBER_HONOR_TRADE_COOLTIME read with argument
        // -1. Writing into memberInfo changes the shared list entry, so the overlay stays on after
        // the list view redraws this row.
        memberInfo.honorTime = GameKeyManager.Instance.CurTime.AddSeconds( BasisType.GUILD_MEMBER_HONOR_TRADE_COOLTIME.GetInt(-1) );
        // The overlay is set directly here because RenewSlot is not run again after the reply.
        sendoffObj.SetActive(true);
    }

    //! 하트 받기
    public void ReceiveButton()
    {
        SFSObject sendObj = SFSObject.NewInstance();
        sendObj.PutInt("1", memberInfo.id);
        sendObj.PutByte("2", 0);
        Protocol.ReceiveHeartFromGuildMember.Send(sendObj, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
        {
            if ( isSuccess )
            {
                int uid = sfsObject.GetInt("1");
                int totalHonorPoint = sfsObject.GetInt("2");
                GameKeyManager.Instance.SetHonorPoint(totalHonorPoint);
                ReceiveComplete();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString( code, result);
            }
        });
    }

    void ReceiveComplete()
    {
        // Marks the heart as taken in the shared data, so a redraw keeps receiveoffObj on.
        memberInfo.honorState = 1;
        receiveoffObj.SetActive(true);
    }

    //! 가입 신청
    public void EnrollButtonClick()
    {
        // Handled by the guild window; the row keeps no enroll state of its own.
        BaseUIManager<GuildUIManager>.Instance.guildWindow.JoinManagerButton();
    }

    //! 멤버 방출
    public void OutButton()
    {
        string name = memberInfo.name;
        // Popup text 83091 is a format string, and its {0} receives the member name.
        PopupData data = LocalizationData.Instance.GetPopupWord(83091);
        string msg = string.Format(data.info, name);

        // Nothing is sent until the player confirms; a no answer sends nothing.
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(data.title, msg, data.pivot, (isYes) =>
        {
            if (isYes)
            {
                SFSObject sendObj = SFSObject.NewInstance();
                sendObj.PutInt("1", memberInfo.id);
                // Same ManageGuildMember call as PromoteButton, told apart only by this byte: 1
                // here, 2 there.
                sendObj.PutByte("2", 1);

                Protocol.ManageGuildMember.Send(sendObj, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
                {
                    if ( isSuccess )
                    {
                        // Updates the cached member count, then removes the row by id from the
                        // member tab, which redraws its list view.
                        GuildData.Instance.guildInfoData.memberNum--;
                        BaseUIManager<GuildUIManager>.Instance.guildWindow.memberTab.RemoveMember(memberInfo.id);
                    }
                    else
                    {
                        LocalizationData.Instance.GetSeverErrorToString( code, result);
                    }
                });
            }
        });
    }

    //! 임명
    public void PromoteButton()
    {
        PopupData data = LocalizationData.Instance.GetPopupWord(83090);
        string msg = string.Format(data.info, memberInfo.name);
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(data.title, msg, data.pivot, (isYes) =>
        {
            if (isYes)
            {
                SFSObject sendObj = SFSObject.NewInstance();
                sendObj.PutInt("1", memberInfo.id);
                sendObj.PutByte("2", 2);

                Protocol.ManageGuildMember.Send(sendObj, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
                {
                    if ( isSuccess )
                    {
                        // On success no local data is edited; the guild window is reopened on the
                        // member tab.
                        BaseUIManager<GuildUIManager>.Instance.guildWindow.ShowWindow(GuildTab.Member);
                    }
                    else
                    {
                        LocalizationData.Instance.GetSeverErrorToString( code, result);
                    }
                });
            }
        });
    }

    //! 방문
    public void VisitButton()
    {
        SFSObject sendObj = SFSObject.NewInstance();
        sendObj.PutInt("1", memberInfo.id);
        // GetPlayInfo uses the same id and byte layout, with byte 1.
        sendObj.PutByte("2", 1);
        Protocol.GetPlayInfo.Send(sendObj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                VisitUserData visitUserData = new VisitUserData();
                ISFSArray heroArr = sfsObject.GetSFSArray("1");

                // Three hero slots, and slots the reply does not fill stay null; a reply with two
                // heroes leaves index 2 null.
                Hero[] visitEntryUserHero = new Hero[3];
                visitEntryUserHero[0] = null;
                visitEntryUserHero[1] = null;
                visitEntryUserHero[2] = null;
                for (int i = 0; i < heroArr.Count; i++)
                {
                    ISFSObject obj = heroArr.GetSFSObject(i);
                    visitEntryUserHero[i] = new Hero();
                    visitEntryUserHero[i].ID = obj.GetInt("1");
                    visitEntryUserHero[i].curGrade = obj.GetByte("2");
                    visitEntryUserHero[i].curLevel = obj.GetByte("3");
                    visitEntryUserHero[i].curStrength = obj.GetByte("4");
                    visitEntryUserHero[i].curTranscend = obj.GetByte("5");
                    visitEntryUserHero[i].NetID = obj.GetInt("6");

                    // These two calls come after the reply's grade, level, strength, transcend and
                    // NetID values are stored on the hero.
                    visitEntryUserHero[i].SetHeroData((int)visitEntryUserHero[i].ID);
                    visitEntryUserHero[i].RenewBasicStat();
                }

                visitUserData.hero = visitEntryUserHero;
                visitUserData.level = sfsObject.GetInt("2");
                visitUserData.vipLevel = sfsObject.GetByte("3");
                visitUserData.guildName = sfsObject.GetUtfString("4");
                visitUserData.fightPoint = sfsObject.GetInt("5");
                visitUserData.iconId = sfsObject.GetInt("6");

                // Name and id come from the row's own data, not from the reply.
                visitUserData.name = memberInfo.name;
                visitUserData.uid = memberInfo.id;

                // Online status also comes from the row's data; a failed reply does nothing in
                // this handler, unlike the other handlers.
                BaseUIManager<GuildUIManager>.Instance.guildWindow.memberDetailPopup.ShowWindow(visitUserData, memberInfo.online);
            }
        });
    }
}
