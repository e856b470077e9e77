/*
 * Drives one row of a friend list whose entries carry a picture URL and a second display name.
 * FriendInit binds a FriendData to the row's labels and on/off icons and restarts a coroutine that
 * downloads the profile picture into the row's texture. Awake caches the child objects by path,
 * and FriendInit calls it itself if Unity has not yet, so a row can be bound before it wakes. The
 * send and receive buttons call the server and, on success, update both the shared FriendData and
 * the icons. The battle and visit buttons fetch the friend's play info and pass the decoded heroes
 * to other windows.
 */
using UnityEngine;
using System.Collections;
using Script;
using Script.Data.Enum;
using CodeStage.AntiCheat.ObscuredTypes;
using Sfs2X.Entities.Data;

public class LineFriendHelper : MonoBehaviour
{
    /// <summary>
    /// Guards Awake so the child lookups and localization run once, whether Unity or FriendInit
    /// calls it first.
    /// </summary>
    private bool isAwake = false;
    FriendData friendData;
    private UITexture iconTex;
    private UILabel nameLab;
    private GameObject sendObj;
    private GameObject receiveObj;
    private GameObject onlineObj;
    private GameObject sendIcon;
    private GameObject receiveIcon;
    private GameObject onlineIcon;
    private GameObject loginIcon;
    private GameObject logoutIcon;
    private UILabel logoutTime;

    //特殊筆友
    private int[] LABEL_INDEX = new int[]
    {
        84663, 84664, 84665, 84666
    };
    /// <summary>
    /// One label and its shadow for each entry of LABEL_INDEX; slot i is shown only when the
    /// friend's type equals i + 1, so type 2 shows slot 1 and type 0 shows none.
    /// </summary>
    private UILabel[] specialLbls = new UILabel[4];
    private UILabel[] shadowLbls = new UILabel[4];

    /// <summary>
    /// Handle of the running picture download, kept so that a rebind or re-enable can stop the
    /// previous download before starting another.
    /// </summary>
    private Coroutine cProfile;
    private LocalizeHelper localHelper;

    void Awake()
    {
        if (isAwake)
            return;
        isAwake = true;

        // Paths are relative to this row; if a child is missing, Find returns null and the
        // following GetComponent or gameObject access throws here.
        iconTex = transform.Find("Icon/Texture").GetComponent<UITexture>();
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


        // Both the label and its shadow get the same localized word wrapped in angle brackets.
        for (int i = 0; i < specialLbls.Length; ++i)
        {
            specialLbls[i] = transform.Find(string.Format("Special/{0}", i)).GetComponent<UILabel>();
            shadowLbls[i] = specialLbls[i].transform.Find("Shadow").GetComponent<UILabel>();
            specialLbls[i].text = string.Format("< {0} >", LocalizationData.Instance.GetWord(LABEL_INDEX[i]));
            shadowLbls[i].text = string.Format("< {0} >", LocalizationData.Instance.GetWord(LABEL_INDEX[i]));
        }


        // Requires a LocalizeHelper on the same object.
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void FriendInit(FriendData data)
    {
        if (!isAwake)
            Awake();

        friendData = data;

        // Stops a download still running for the previously bound friend so that its picture
        // cannot land on this row after rebinding.
        if (cProfile != null)
            StopCoroutine(cProfile);
        cProfile = StartCoroutine(setImage());

        // For level 12 this gives "Lv.12 <title> <name>(<lineName>)", where the title is resolved
        // from titleId.
        nameLab.text = string.Format("Lv.{0} {1} {2}({3})", friendData.level, ReputationDataHelper.Instance.GetName(friendData.titleId), friendData.name, friendData.lineName);
        // Each button pairs an Off object with an Icon object, and the two are always set to
        // opposite states from the same flag: isSendHonor for send, honorState.ToBool(0) for
        // receive and isOnline for battle.
        sendObj.SetActive(!friendData.isSendHonor);
        receiveObj.SetActive(!(friendData.honorState).ToBool(0));
        onlineObj.SetActive(!friendData.isOnline);
        sendIcon.SetActive(friendData.isSendHonor);
        receiveIcon.SetActive((friendData.honorState).ToBool(0));
        onlineIcon.SetActive(friendData.isOnline);
        loginIcon.SetActive(friendData.isOnline);
        logoutIcon.SetActive(!friendData.isOnline);
        if (friendData.isOnline)      
            logoutTime.text = string.Empty;       
        else
        {
            string lastOnline = LocalizationData.Instance.GetWord(113020);
            // Elapsed time since logout; the largest non-zero unit picks the format. For 1 day 5
            // hours only the day form is used, with 1. For 3 hours 20 minutes the hour form gets 3
            // and 20. For 45 seconds the last form is used, with no number.
            System.TimeSpan t = GameKeyManager.Instance.CurTime - friendData.logOutTime;
            if(t.Days > 0)      
                logoutTime.text = string.Format(LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.FRIEND_TIME_3), t.Days);   
            else if(t.Hours > 0)      
             logoutTime.text = string.Format(LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.FRIEND_TIME_2), t.Hours, t.Minutes);
            else if (t.Minutes > 0)      
             logoutTime.text = string.Format(LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.FRIEND_TIME_0), t.Minutes);
            else      
             logoutTime.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.FRIEND_TIME_1);
        }
        
        for (int i = 0; i < specialLbls.Length; ++i)
        {
            specialLbls[i].gameObject.SetActive(friendData.type == (i + 1));
        }
    }

    void OnEnable()
    {
        // Restarts the download only once a friend has been bound, since before FriendInit there
        // is no URL to fetch.
        if (friendData != null)
        {
            if (cProfile != null)
                StopCoroutine(cProfile);
            cProfile = StartCoroutine(setImage());
        }
    }

    void OnDisable()
    {
        // Destroys the downloaded texture while the row is hidden; OnEnable downloads it again.
        DestroyImmediate(iconTex.mainTexture);
    }

    IEnumerator setImage()
    {
        // The icon stays hidden until a download succeeds, so a skipped or failed load shows no
        // picture.
        iconTex.gameObject.SetActive(false);
        // A null URL, or one of seven characters or fewer, is not fetched.
        if (friendData.pictureUrl != null && friendData.pictureUrl.Length > 7)
        {
            // Frees the previous texture, then creates a small placeholder that
            // LoadImageIntoTexture resizes and fills with the downloaded image.
            DestroyImmediate(iconTex.mainTexture);
            iconTex.mainTexture = new Texture2D(4, 4, TextureFormat.DXT1, false);
            using (WWW www = new WWW(friendData.pictureUrl))
            {
                // Suspends until the request finishes; the using block disposes of the request
                // after either outcome.
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    www.LoadImageIntoTexture(iconTex.mainTexture as Texture2D);
                    iconTex.gameObject.SetActive(true);
                }
            }
        }
    }

    public void FriendBattleButtonClick()
    {
        // When CheckNobody is true for a friendly PvP match, a yes/no popup that leads to the hero
        // screen is offered instead, and no request is sent.
        if (Extensions.CheckNobody(E_InGameType.PVPFriendly))
        {
            BasisPopupUIManager.Instance.selectWindow.ShowPopup(84929, (isYes) =>
            {
                if (isYes)
                {
                    Extensions.DestroyUIForGoShortcut();
                    BaseUIManager<HeroUIManager>.Instance.window.ShowUI(2);
                }
            });
            return;
        }

		// Key "1" is the friend's user id and key "2" is 1, the same request that VisitButtonClick
		// sends.
		SFSObject reqH = SFSObject.NewInstance();
		reqH.PutInt("1", friendData.userId);
		reqH.PutByte("2", (byte)1);
		
		Protocol.GetPlayInfo.Send(reqH, (isSuccess, sfsObject, code, result) =>
		                          {
			if (isSuccess)
			{
				int sPower = 0;
				// Three hero slots: entry i of the returned array fills slot i, and slots without
				// an entry stay null.
				Hero[] heros = new Hero[3];
				
				ISFSArray heroArray = sfsObject.GetSFSArray("1");
				// An empty array leaves every slot null and the power at 0; otherwise the power is
				// read from key "5".
				if (heroArray.Count == 0)
				{						
					for (int i = 0; i < 3; i++)
					{
						heros[i] = null;
					}
				}
				else
				{
					sPower = 0;

					for (int i = 0; i < heroArray.Count; i++)
					{
						ISFSObject hObject = heroArray.GetSFSObject(i);
						int hID = hObject.GetInt("1");
						byte hGrade = hObject.GetByte("2");
						byte hLevel = hObject.GetByte("3");
						byte hStrength = hObject.GetByte("4");
						byte hTranscend = hObject.GetByte("5");
						int hNetID = hObject.GetInt("6");

						heros[i] = new Hero();
						// Static hero data is looked up in heroDic by id; the remaining fields are
						// the friend's own values for that hero.
						heros[i].Data = HeroDataHelper.Instance.heroDic[hID];
						heros[i].ID = (ObscuredInt)hID;
						heros[i].curGrade = (ObscuredInt)hGrade;
						heros[i].curLevel = (ObscuredInt)hLevel;
						heros[i].curStrength = (ObscuredInt)hStrength;
						heros[i].curTranscend = (ObscuredInt)hTranscend;
                        heros[i].NetID = (ObscuredInt)hNetID;
					}

					sPower = sfsObject.GetInt("5");
				}

				// The window is titled with the row's name label text; its callback continues only
				// on yes.
				BaseUIManager<BattleVisitUIManager>.Instance.battleVisitWindow.ShowWindow(nameLab.text, sPower, heros, friendData.userId, isYes =>
				                                                                          {
					if (!isYes)
						return;
					// The player's team at index 2 must have an equipped hero before a friendly
					// battle can be requested.
					if (!GameDataManager.Instance.userInfo.teamInfo[2].IsEquipHero())
					{
						BasisPopupUIManager.Instance.ShowMessagePopup(83119);
						return;
					}
					
					// 至少要有一棒的Hero
					bool has = false;
					// The friend needs at least one non-null slot, which happens only when the
					// play info listed a hero.
					for (int i = 0; i < 3; i++)
					{
						if (heros[i] != null)
						{
							has = true;
							break;
						}
					}
					
					if (!has)
					{
						BasisPopupUIManager.Instance.ShowMessagePopup(83118);
						return;
					}
					
					// Only the friend's user id is sent; on success a popup is filled in with the
					// friend's name.
					SFSObject pvpFriendly = SFSObject.NewInstance();
					pvpFriendly.PutInt("1", friendData.userId);
					Protocol.PVPFriendly.Send(pvpFriendly, (isSuccess1, sfsObject1, code1, result1) =>
					                          {
						if (isSuccess1)
						{
							PopupData instructionP = LocalizationData.Instance.GetPopupWord(83112);
							string sContent = string.Format(instructionP.info, friendData.name);
							BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(instructionP.title, sContent, instructionP.pivot);
						}
						else
							LocalizationData.Instance.GetSeverErrorToString(code1, result1);
					});
				});
			}
			else
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			});		
    }

    /// <summary>
    /// Sends to this friend with key "2" set to false. On success the stored honorTime becomes now
    /// plus the FRIEND_HONOR_TRADE_COOLTIME seconds, and the send pair switches to Off.
    /// </summary>
    public void SendButton()
    {
        SFSObject reqSF = SFSObject.NewInstance();
        reqSF.PutInt("1", friendData.userId);
        reqSF.PutBool("2", false);

        Protocol.SendHeartToFriend.Send(reqSF, (isSuccess, sfsObject, code, result) =>
            {
            if (isSuccess)
            {
                friendData.honorTime = GameKeyManager.Instance.CurTime.AddSeconds(BasisType.FRIEND_HONOR_TRADE_COOLTIME.GetInt());
                sendObj.SetActive(true);
                sendIcon.SetActive(false);
            }
            else
                LocalizationData.Instance.GetSeverErrorToString(code, result);
        });
    }

    /// <summary>
    /// Keys "2" and "3" carry 0 and 1. On success the value in key "1" is passed to SetGoodsPoint
    /// as social points, the friendship window refreshes its count, honorState is reset to 0 and
    /// the receive pair switches to Off.
    /// </summary>
    public void ReceiveButton()
    {
        SFSObject reqSF = SFSObject.NewInstance();
        reqSF.PutInt("1", friendData.userId);
        reqSF.PutByte("2", (byte)0);
        reqSF.PutByte("3", (byte)1);
        Protocol.ReceiveHeartFromFriend.Send(reqSF, (isSuccess, sfsObject, code, result) =>
            {
            if (isSuccess)
            {
                int socialP = sfsObject.GetInt("1");
                GameDataManager.Instance.SetGoodsPoint(GoodsPointType.SocialPoint, socialP);
                BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.UpdateSocialPoint();
                friendData.honorState = 0;
                receiveObj.SetActive(true);
                receiveIcon.SetActive(false);
            }
            else
                LocalizationData.Instance.GetSeverErrorToString(code, result);
        });
    }

    public void AddSpecialFriend()
    {
    }

    /// <summary>
    /// Unlike the battle path, each hero gets its static data through SetHeroData and recomputes
    /// its stats with RenewBasicStat, and a failed request shows nothing. Level, VIP level, guild
    /// name and fight point come from keys "2" to "5"; icon, name and id come from the bound
    /// FriendData.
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
                for (int i = 0; i < heroArray.Count; i++)
                {
                    ISFSObject hObject = heroArray.GetSFSObject(i);
                    heros[i] = new Hero();
                    heros[i].ID = (ObscuredInt)hObject.GetInt("1");
                    heros[i].curGrade = (ObscuredInt)hObject.GetByte("2");
                    heros[i].curLevel = (ObscuredInt)hObject.GetByte("3");
                    heros[i].curStrength = (ObscuredInt)hObject.GetByte("4");
                    heros[i].curTranscend = (ObscuredInt)hObject.GetByte("5");
                    heros[i].NetID = (ObscuredInt)hObject.GetInt("6");
                    heros[i].SetHeroData((int)heros[i].ID);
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
                userData.isFriend = true;

                BaseUIManager<VisitUIManager>.Instance.visitWindow.ShowWindow(userData, true);
            }
        });
    }
}
