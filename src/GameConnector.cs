/*
 * Manages the game-server side of one SmartFox connection. The constructor fills a table that maps
 * each Protocol to a handler. SetEventListner sends connection and login events to onLoginEvent
 * and extension responses to OnEventReceive. OnEventReceive gives a response to its table handler,
 * or hands it to NetworkManager.OnRecvProtocol when no handler takes it. After a successful LOGIN,
 * DataDownLoad checks the cached data files and sends the stored resource version. The response
 * supplies the AES key and iv and fills the resource download queue. Until that response arrives,
 * key and iv are unset and both GetEncrypterWithKeyIv helpers return null.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using SealServerCommon.util;
using System;
using System.Collections.Generic;
using ServerContents;
using System.IO;
using System.Security.Cryptography;
using AesEncrypterWindow;

/// <summary>
/// Adds protocol dispatch, the login flow and resource version checks to ConnectorBase, using the
/// sfs2x client and NetworkManagerRef from the base class.
/// </summary>
public class GameConnector : ConnectorBase {

    /// <summary>
    /// Resource version taken from key "3" of the resource version response, and only when key "4"
    /// is also present.
    /// </summary>
    public int resVer;
    /// <summary>
    /// AES key decrypted from key "1" of a successful resource version response; it is null before
    /// then.
    /// </summary>
    private string key;
    /// <summary>
    /// AES iv decrypted from key "2" of the same response, paired with key.
    /// </summary>
    private string iv;
    /// <summary>
    /// Set to true when login fails with NOT_FOUND_USER, just before GameLogin is sent again.
    /// </summary>
    private bool isJoin;

    public string AES_IV
    {
        get { return iv; }
    }

    public string AES_KEY
    {
        get { return key; }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException on a repeated key, so each Protocol can be
    /// registered only once or the constructor throws.
    /// </summary>
    Dictionary<Protocol, EventHandlerBase> EventHandlerTable = new Dictionary<Protocol, EventHandlerBase>();
    public GameConnector(NetworkManager manager)
            : base(manager) {
        EventHandlerTable.Add(Protocol.ResourceChange, new ResourceChangeHandler());
        EventHandlerTable.Add(Protocol.UpdateKey, new UpdateKeyRequestHandler());    
        EventHandlerTable.Add(Protocol.UserNameChange, new UserNameChangeHandler());
        EventHandlerTable.Add(Protocol.UserLevelUp, new UserLevelUpHandler());
        EventHandlerTable.Add(Protocol.UserReceivedNewMail, new UserReceivedNewMailHandler());
        EventHandlerTable.Add(Protocol.CancelDungeon, new CancelDungeonHandler());
        EventHandlerTable.Add(Protocol.PickItem, new PickItemHandler());
        EventHandlerTable.Add(Protocol.ResetDaily, new ResetDailyHandler());

        // lobby (start)
        EventHandlerTable.Add(Protocol.SetLeaderHero, new SetLeaderHeroHandler());
        EventHandlerTable.Add(Protocol.StartRandomPVPBattle, new StartRandomPVPBattleHandler());
        EventHandlerTable.Add(Protocol.SendChattingMessage, new SendChattingMessageHandler());
        EventHandlerTable.Add(Protocol.SendGuildChat, new SendGuildChatHandler());
        EventHandlerTable.Add(Protocol.ReceiveWisperChat, new ReceiveWisperChatHandler());
        EventHandlerTable.Add(Protocol.MissionComplete, new MissionCompleteHandler());
        EventHandlerTable.Add(Protocol.JoinTownRoomUser, new JoinTownRoomUserHandler());
        EventHandlerTable.Add(Protocol.ExitTownRoomUser, new ExitTownRoomUserHandler());
        EventHandlerTable.Add(Protocol.MoveTownRoomUser, new MoveTownRoomUserHandler());
        EventHandlerTable.Add(Protocol.JoinGuildRoomUser, new JoinGuildRoomUserHandler());
        EventHandlerTable.Add(Protocol.ExitGuildRoomUser, new ExitGuildRoomUserHandler());
        EventHandlerTable.Add(Protocol.MoveGuildRoomUser, new MoveGuildRoomUserHandler());
        EventHandlerTable.Add(Protocol.AttackTrainingRabbit, new HitTrainingRabbitHandler());
        EventHandlerTable.Add(Protocol.ChangeGuildInfo, new ChangeGuildInfoHandler());
        EventHandlerTable.Add(Protocol.UpdateNoticeMessage, new UpdateNoticeMessageHandler());
        EventHandlerTable.Add(Protocol.ReceiveNoticeMessage, new ReceiveNoticeMessageHandler());
        EventHandlerTable.Add(Protocol.ReceiveAlaramaMessage, new ReceiveAlaramaMessageHandler());
        // lobby (end)

        //던전 (start)
        EventHandlerTable.Add(Protocol.DungeonRoomOutResult, new ResultOutDungeonRoomUserHandler());
        EventHandlerTable.Add(Protocol.DungeonRoomMove, new DungeonRoomMoveHandler());
        EventHandlerTable.Add(Protocol.DungeonRoomAttack, new DungeonRoomAttackHandler());
        EventHandlerTable.Add(Protocol.DungeonRoomDotProc, new DungeonRoomDotProcHandler());
        EventHandlerTable.Add(Protocol.DungeonRoomAIBroadcast, new DungeonRoomAIBroadcastHandler());
        EventHandlerTable.Add(Protocol.DungeonRoomAIChange, new DungeonRoomAIChangeHandler());
        EventHandlerTable.Add(Protocol.DungeonRoomMonsterAIData, new DungeonRoomMonsterAIHandler());
        EventHandlerTable.Add(Protocol.DungeonRoomResurrection, new DungeonRoomResurrectionHandler());
        EventHandlerTable.Add(Protocol.DungeonRoomMonsterSchedule, new DungeonRoomMonsterScheduleHandler());
        //던전 (end)

        // PVPPVB start
        EventHandlerTable.Add(Protocol.PVPFriendlyReceive, new PVPFriendlyReceiveHandler());
        EventHandlerTable.Add(Protocol.PVPFriendlyReject, new PVPFriendlyRejectHandler());
        EventHandlerTable.Add(Protocol.PVPFriendlyMatch, new PVPFriendlyMatchHandler());
        EventHandlerTable.Add(Protocol.PVPFriendlyAccept, new PVPFriendlyAcceptHandler());
        EventHandlerTable.Add(Protocol.PVPFriendlyEnd, new PVPFriendlyEndHandler());
        // PVPPVB end

        //전쟁
        EventHandlerTable.Add(Protocol.SiegeMatchResult, new SiegeMatchResultHandler());
        EventHandlerTable.Add(Protocol.SiegeNext, new SiegeNextZoneHandler());
        EventHandlerTable.Add(Protocol.SiegeEnd, new SiegeEndHandler());

        // 길드방 (Start)
        EventHandlerTable.Add(Protocol.BroadCastChangeRoomHero, new ChangeGuildRoomHeroHandler());
        EventHandlerTable.Add(Protocol.SendEmoticon, new SendEmoticonHandler());
        EventHandlerTable.Add(Protocol.StartFishing, new StartFishingHandler());
        EventHandlerTable.Add(Protocol.EndFishing, new EndFishingHandler());
        EventHandlerTable.Add(Protocol.ChangeRoomHeroStatus, new ChangeRoomHeroStatusHandler());
        // 길드방 (End)

        // 던전파티
        EventHandlerTable.Add(Protocol.DungeonRoomJoin, new DungeonRoomJoinHandler());
        EventHandlerTable.Add(Protocol.DungeonRoomChangeHero, new DungeonRoomChangeHeroHandler());
        EventHandlerTable.Add(Protocol.DungeonRoomSceneLeave, new DungeonRoomLeaveHandler());    

        EventHandlerTable.Add(Protocol.PartyRoomJoin, new PartyRoomJoinHandler());
        EventHandlerTable.Add(Protocol.PartyRoomOut, new PartyRoomOutHandler());
        EventHandlerTable.Add(Protocol.PartyRoomOpen, new PartyRoomOpenHandler());
        EventHandlerTable.Add(Protocol.PartyRoomReady, new PartyRoomReadyHandler());
        EventHandlerTable.Add(Protocol.PartyRoomChat, new PartyRoomChatHandler());
        EventHandlerTable.Add(Protocol.PartyRoomChangeHero, new PartyRoomChangeHeroHandler());
        EventHandlerTable.Add(Protocol.PartyRoomInvite, new PartyRoomInviteHandler());
        EventHandlerTable.Add(Protocol.PartyRoomInviteReject, new PartyRoomInviteRejectHandler());
        
        // 공지사항
        EventHandlerTable.Add(Protocol.NOTICE_MESSAGE, new PublicMessageHandler());

        EventHandlerTable.Add(Protocol.AlarmChaperOccupation, new AlarmChaperOccupationHandler());

        //서버이전
        EventHandlerTable.Add(Protocol.ChangeServerResult, new ServerChangeHandler());
        EventHandlerTable.Add(Protocol.ReConnectServerInfo, new ReConnectServerInfoHandler());

        // 길드, 일반 방에서 채팅보내기
        EventHandlerTable.Add(Protocol.SendRoomChatting , new SendRoomChattingHandler());

        // 마을방에서 친구에게 초대
        EventHandlerTable.Add(Protocol.EnterTownRoomWithFriend, new EnterTownRoomWithFriendHandler());
        
        // 길드방에 친구 초대 보낸다
        EventHandlerTable.Add(Protocol.EnterGuildRoom, new EnterGuildRoomHandler());

        // 던전 몬스터 관련 리워드 받는 프로토콜
        EventHandlerTable.Add(Protocol.DungeonRoomQuestProgress, new DungeonRoomQuestProgressHandler());
        EventHandlerTable.Add(Protocol.DungeonRoomBossClearReward, new DungeonRoomBossClearRewardHandler());
        EventHandlerTable.Add(Protocol.DungeonRoomMonsterDropItem, new DungeonRoomMonsterDropItemHandler());

        // 던전 이동
        EventHandlerTable.Add(Protocol.DungeonRoomSceneMove, new DungeonRoomSceneMoveHandler());

        // 블루투스 친구 초대
        EventHandlerTable.Add(Protocol.AddBlueToothFriend
                , new AddBlueToothFriendHandler());
    }


    public void OnRecvResult(Protocol code, ReturnCode result)
    {
        if (result != ReturnCode.SUCCESS)
        {
            string severErrorCode = result.ToString();
        }
    }

    /// <summary>
    /// All four session events go to onLoginEvent, which branches on evt.Type. Extension responses
    /// go to OnEventReceive.
    /// </summary>
    protected override void SetEventListner() {
        sfs2x.AddEventListener(SFSEvent.CONNECTION, onLoginEvent);

        sfs2x.AddEventListener(SFSEvent.LOGIN, onLoginEvent);
        sfs2x.AddEventListener(SFSEvent.LOGIN_ERROR, onLoginEvent);
        sfs2x.AddEventListener(SFSEvent.CONNECTION_LOST, onLoginEvent);

        sfs2x.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnEventReceive);
    }

    /// <summary>
    /// The "cmd" string is parsed as an int and mapped to a Protocol, so "42" becomes
    /// Protocol.GetProtocol(42). Convert.ToInt32 throws before the try block if cmd is not numeric.
    /// </summary>
    private void OnEventReceive(BaseEvent evt) {
        // The server check ends on every response, before the response is dispatched.
        NetworkManagerRef.EndServerCheck();
        string cmd = evt.Params["cmd"] as string;
        SFSObject obj = (SFSObject)evt.Params["params"];
        Protocol protocol = Protocol.GetProtocol(Convert.ToInt32(cmd));
        try {
            if (EventHandlerTable.ContainsKey(protocol)) {
                // A handler returns true to claim the event. Only then is the protocol's loading
                // marked complete and the method returns early.
                if (EventHandlerTable[protocol].HandleEvent(evt)) {
                    NonCreateSingleton<NetworkManager>.Instance.CompleteLoaing(protocol);
                    // Key "0" carries the return code as a byte. Its absence means the response
                    // has no result code.
                    if (obj.ContainsKey("0")) {
                        ReturnCode returnCode = ReturnCode.getCode(obj.GetByte("0"));
                        bool successComplete = returnCode == ReturnCode.SUCCESS;
                        if (!successComplete) {
                            if (protocol.IsErrorReturn) {
                                LocalizationData.Instance.GetSeverErrorToString(protocol, returnCode);
                            }
                        }
                    }
                    return;
                }
            }
        } catch (Exception) {
        }
        // The fallback runs only when key "0" is present. An unclaimed response without it gets no
        // further processing.
        if (obj.ContainsKey("0")) {
            ReturnCode returnCode = ReturnCode.getCode(obj.GetByte("0"));
            bool successComplete = returnCode == ReturnCode.SUCCESS;
            NonCreateSingleton<NetworkManager>.Instance.OnRecvProtocol(successComplete, obj, protocol, returnCode);            
        }     
    }

    private void onLoginEvent(BaseEvent evt) {
        NetworkManagerRef.EndServerCheck();
        string type = evt.Type;

        if (type == SFSEvent.CONNECTION) {
            bool success = true;
            string error = string.Empty;

            // success defaults to true when the event carries no "success" parameter.
            if (evt.Params.Contains("success")) {
                success = (bool)evt.Params["success"];
            }
            if (evt.Params.Contains("errorMessage")) {
                error = (string)evt.Params["errorMessage"];
            }

            if (success) {
                NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("GameServerConnectSuccess");
                NonCreateSingleton<NetworkManager>.Instance.CurrentConnectionState = ConnectionState.InGameLogin;
            } else {
                // A failed connection clears isStay, stops the loading display and shows the
                // server's error text.
                NonCreateSingleton<NetworkManager>.Instance.isStay = false;
                NonCreateSingleton<NetworkManager>.Instance.LoadingStop();
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(error);
            }
        }

        if (type == SFSEvent.LOGIN) {
            // A guest login that is not the first guest login shows the guest popup instead of
            // starting DataDownLoad.
            if (NonCreateSingleton<LoginManager>.Instance.LoginType == LoginManager.LOGIN_TYPE.LOGIN_GUEST && !Globals.isFirstGuestLogin) {
                IntroUIManager.Instance.introWindow.ShowGuestLoginPopop();
            } else {
                DataDownLoad();
            }
        } else if (type == SFSEvent.LOGIN_ERROR) {
            string error = (string)evt.Params["errorMessage"];
            // The error message must be a decimal string in byte range: "300" throws
            // OverflowException and non-digits throw FormatException.
            byte b = byte.Parse(error);
            ReturnCode returnCode = ReturnCode.getCode(b);
            // For an unknown user the stored server key is deleted and the login is sent again
            // through GameLogin.
            if (returnCode == ReturnCode.NOT_FOUND_USER) {
                isJoin = true;
                Globals.DeleteServerKey();
                GameLogin();
            } else if (returnCode == ReturnCode.FAILED) {
                NonCreateSingleton<NetworkManager>.Instance.isStay = false;
                NonCreateSingleton<NetworkManager>.Instance.LoadingStop();
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85087);
            } else if (returnCode == ReturnCode.DUPLICATION_LOGIN) {
                // A duplicate login only changes the connection state. The loading display is left
                // as it is.
                NonCreateSingleton<NetworkManager>.Instance.CurrentConnectionState = ConnectionState.Re;
            } else {
                NonCreateSingleton<NetworkManager>.Instance.isStay = false;
                NonCreateSingleton<NetworkManager>.Instance.LoadingStop();
                // The message id is the return code value plus 1000, so a code with value 5 shows
                // word 1005.
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(LocalizationData.Instance.GetInWord(returnCode.getValue() + 1000));
            }
        }

        if (type == SFSEvent.CONNECTION_LOST) {
            NonCreateSingleton<NetworkManager>.Instance.LoadingStop();
            // The game is paused here. The duplicate-login popup sets timeScale back to 1 before
            // logging out.
            Time.timeScale = 0f;
            if (NonCreateSingleton<NetworkManager>.Instance.isDuplication) {
                BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(LocalizationData.Instance.GetInWord(1), LocalizationData.Instance.GetInWord(51), UIWidget.Pivot.Center, delegate() {
                    NonCreateSingleton<NetworkManager>.Instance.isDuplication = false;
                    Time.timeScale = 1;
                    NonCreateSingleton<LoginManager>.Instance.Logout();
                });
            } else {
                BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(LocalizationData.Instance.GetInWord(1), LocalizationData.Instance.GetInWord(4), UIWidget.Pivot.Center, delegate() {
                    // GoIntro runs only when the current scene is not Intro.
                    if (!Extensions.IsCurrentScene("Intro")) {
                        NonCreateSingleton<GameManager>.Instance.GoIntro();
                    }
                });
            }
        }
    }

    /// <summary>
    /// Sends the client's resource version after a successful login, and the response continues in
    /// onResponseResourceVersion.
    /// </summary>
    public void DataDownLoad() {

        NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("CreateAccount");
        NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("GameServerLoginSuccess");
        // fileCheck must run before res_ver is read, because it may delete res_ver.
        fileCheck();
        Globals.ServerType svType = Constant.ToEnum<Globals.ServerType>(PlayerPrefs.GetInt("server_type"));
        // A different stored server type wipes every cached resource key, so data from one server
        // type is not reused on another.
        if (svType != Globals.curServerType) {
            ResetResVer();
        }
        SFSObject sfsObject = SFSObject.NewInstance();
        // PlayerPrefs.GetInt returns 0 for a missing key, so after a reset or a failed file check
        // the version sent is 0.
        short res_ver = (short)PlayerPrefs.GetInt("res_ver");
        sfsObject.PutShort("1", res_ver);
        Protocol.ResourceVersion.Send(sfsObject, onResponseResourceVersion);
    }
    private void OnUnHandledEventReceive(BaseEvent evt) {
        EventHandlerBase.HandleEventDefault(evt);
    }

    /// <summary>
    /// Sends the SmartFox LoginRequest. Encrypted fields use an AesEncrypter keyed from the current
    /// session token. The user email is both username and password, and the zone name is GAME_ZONE
    /// followed by zoneIndex: with zoneIndex 3 it is GAME_ZONE + "3".
    /// </summary>
    public void GameLogin() {
        SFSObject userInfoObject = SFSObject.NewInstance();
        GameLoginRequestWrapper gm = new GameLoginRequestWrapper();
        AesEncrypter encrypt = new AesEncrypter(sfs2x.SessionToken);
        int serverAccountId = 0;
        if (Globals.HasAccountId)
            serverAccountId = Globals.ServerAccountId;
        gm.AppVersion = NetworkManagerRef.CLIENT_VERSION;
        gm.IsGuestMode = 0;
        gm.OSType = 0;                      //Device type : (0:Android, 1:iOS)
        // Substring(0, 20) throws ArgumentOutOfRangeException if the device identifier is shorter
        // than 20 characters.
        gm.UniqueIdEncrypted = encrypt.encrypt(System.Text.Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier.Substring(0, 20)));
        gm.AuthKey = NonCreateSingleton<NetworkManager>.Instance.mServerInfo.AuthKey;
        gm.UpdateKey = NonCreateSingleton<NetworkManager>.Instance.mServerInfo.UpdateKey;
        gm.ContryCode = Globals.GetLanguageCode();		     // 언어
        gm.imgBytes = encrypt.encrypt(System.Text.Encoding.UTF8.GetBytes("1"));
        gm.passwd = encrypt.encrypt(System.Text.Encoding.UTF8.GetBytes(NonCreateSingleton<NetworkManager>.Instance.mServerInfo.UserEmail));
        // IsCreate is 1 when no account id is stored (serverAccountId stays 0), otherwise 0.
        gm.IsCreate = serverAccountId == 0 ? (byte)1 : (byte)0;
        gm.LoginType = (byte)NonCreateSingleton<LoginManager>.Instance.LoginType;//0:GuestID, 1:FaceBook, 2:Google
        if (Globals.HasAccountKey) {
            gm.serverAcountKey = encrypt.encrypt(System.Text.Encoding.UTF8.GetBytes(Globals.ServerAccountKey));
        } else {
            gm.serverAcountKey = encrypt.encrypt(System.Text.Encoding.UTF8.GetBytes(string.Empty));
        }

        // The login wrapper goes under key "6" and the account id under key "100" of the request's
        // parameters.
        userInfoObject.PutSFSObject("6", gm.ToSFSObject());
        userInfoObject.PutInt("100", serverAccountId);
        sfs2x.Send(new LoginRequest(NonCreateSingleton<NetworkManager>.Instance.mServerInfo.UserEmail, NonCreateSingleton<NetworkManager>.Instance.mServerInfo.UserEmail, string.Format("{0}{1}", NetworkConfig.GAME_ZONE, NonCreateSingleton<NetworkManager>.Instance.mServerInfo.zoneIndex), userInfoObject));
    }

    /// <summary>
    /// Encrypts str as UTF-8 with the key and iv from the resource version response. Returns null
    /// until both are set.
    /// </summary>
    public ByteArray GetEncrypterWithKeyIv(string str) {
        if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(iv))
            return null;
        AesEncrypter AESUtill = new AesEncrypter(key, iv);
        return new ByteArray(AESUtill.encrypt(System.Text.Encoding.UTF8.GetBytes(str)));
    }
    
    /// <summary>
    /// Same encryption as GetEncrypterWithKeyIv, returned as a Base64 string instead of a
    /// ByteArray.
    /// </summary>
    public string GetEncrypterWithKeyIvToBase64(string str)
    {
        if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(iv))
            return null;
        AesEncrypter AESUtill = new AesEncrypter(key, iv);
        return System.Convert.ToBase64String(AESUtill.encrypt(System.Text.Encoding.UTF8.GetBytes(str)));
    }

    /// <summary>
    /// On failure nothing changes. On success, key and iv are always replaced. The download queue
    /// is rebuilt only when keys "3" and "4" are both present; otherwise the old queue is kept.
    /// DownLoadResource is called in either case.
    /// </summary>
    private void onResponseResourceVersion(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) {
        if (isSuccess) {
            ByteArray keyBstr = sfsObject.GetByteArray("1");
            key = getLoginDecrypt(keyBstr);

            ByteArray ivBstr = sfsObject.GetByteArray("2");
            iv = getLoginDecrypt(ivBstr);

            if (sfsObject.ContainsKey("3") && sfsObject.ContainsKey("4")) {
                resVer = sfsObject.GetShort("3");
                ISFSArray list = sfsObject.GetSFSArray("4");
                NonCreateSingleton<NetworkManager>.Instance.resDownloadQueue.Clear();

                for (int i = 0; i < list.Count; i++) {
                    DResourceVersion obj = new DResourceVersion(list.GetSFSObject(i));
                    // An entry is queued only if it is not server-only, passes Init, and reports a
                    // changed resource.
                    if (obj.server_only == 1)
                        continue;
                    if (!obj.Init())
                        continue;
                    if (obj.isChangeResource()) {
                        NonCreateSingleton<NetworkManager>.Instance.resDownloadQueue.Enqueue(obj);
                    }
                }
            }
            NonCreateSingleton<NetworkManager>.Instance.DownLoadResource();
        }
    }

    /// <summary>
    /// Checks each cached data file against its stored MD5 hash. A missing file or a hash mismatch
    /// deletes that type's version key. Any change, including creating the Data folder, deletes
    /// res_ver, so DataDownLoad then sends version 0.
    /// </summary>
    private void fileCheck() {
        bool isChanged = false;
        if (!Directory.Exists(Constant.persistentDataPath + "/Data/")) {
            Directory.CreateDirectory(Constant.persistentDataPath + "/Data/");
            isChanged = true;
        }
        foreach (Constant.Resource.E_DataType type in System.Enum.GetValues(typeof(Constant.Resource.E_DataType))) {
            string resKey = Constant.Resource.GetEnumResKey(type);
            string resPath = Constant.Resource.GetEnumResPath(type);
            if (!File.Exists(resPath)) {
                PlayerPrefs.DeleteKey(resKey);
                isChanged = true;
                continue;
            }
            string resHashKey = Constant.Resource.GetEnumResHashKey(type);
            // Reads the whole file into memory before hashing. FileMode.Open throws if the file is
            // gone after the Exists check.
            using (FileStream fs = new FileStream(resPath, FileMode.Open)) {
                byte[] buffer = new byte[fs.Length];
                using (MemoryStream ms = new MemoryStream()) {
                    int readBytes;
                    while ((readBytes = fs.Read(buffer, 0, buffer.Length)) > 0) {
                        ms.Write(buffer, 0, readBytes);
                    }
                    if (!MD5HAshCompare.EqulHash(ms.ToArray(), PlayerPrefs.GetString(resHashKey))) {
                        PlayerPrefs.DeleteKey(resKey);
                        isChanged = true;
                    }
                }
            }
        }

        if (isChanged) {
            PlayerPrefs.DeleteKey("res_ver");
        }
    }
    /// <summary>
    /// Deletes the stored server type, resource version, last server and every per-type version and
    /// hash key, so all cached data counts as absent.
    /// </summary>
    private void ResetResVer() {
        PlayerPrefs.DeleteKey("server_type");
        PlayerPrefs.DeleteKey("res_ver");
        PlayerPrefs.DeleteKey("Last_Connection_Server");

        foreach (Constant.Resource.E_DataType type in System.Enum.GetValues(typeof(Constant.Resource.E_DataType))) {
            PlayerPrefs.DeleteKey(Constant.Resource.GetEnumResKey(type));
            PlayerPrefs.DeleteKey(Constant.Resource.GetEnumResHashKey(type));
        }
        PlayerPrefs.DeleteKey("ONE_HERO_SET");
    }
}
