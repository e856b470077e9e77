/*
 * Runs the client's network session. A singleton NetworkManager steps through ConnectionState
 * values that connect and log in first to an authentication connector and then to a game
 * connector. It sends requests through the chosen connector and passes each reply to the one
 * callback stored for its protocol in eventDic. Requests that need a reply are tracked in
 * SentCommendList, which arms a response timer polled once a second and raises the loading start
 * and stop events; if the timer runs out, a popup leads back to the intro scene. After connecting,
 * queued DResourceVersion entries download resource tables, up to six at a time, then the local
 * data tables are loaded and the town is entered or a nickname is requested. GameServerInfo, its
 * comparer and ServerAccountInfo hold server-list and account data, and the attribute classes
 * carry inspector display options.
 */
using Script.Data;
using Facebook.Unity;
using UnityEngine;
using Assets.common;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UniRx;
using Firebase.Messaging;
using Sfs2X.Entities.Data;

/// <summary>
/// One server-list entry. The state and confusion bytes are cast straight to their enums without
/// checking, so a byte with no matching member is kept as an unnamed enum value.
/// </summary>
public class GameServerInfo
{
    public int serverNo;                // Server Index
    public string serverName;                // 서버이름
    public ServerStateType serverState;            // 서버상태ServerState
    public ServerConfusionType serverConfusion;        //서버혼잡도
    /// <summary>
    /// The constructor does not set this, so it stays null until something assigns it.
    /// </summary>
    public ServerAccountInfo accountInfo;
    /// <summary>
    /// The only field GameServerInfoSort compares.
    /// </summary>
    public byte sortOrder;            // 정렬순서

    public GameServerInfo(int no, string name, byte state, byte confusion, byte order)
    {
        serverNo = no;
        serverName = name;
        serverState = (ServerStateType)state;
        serverConfusion = (ServerConfusionType)confusion;
        sortOrder = order;
    }
}


/// <summary>
/// Orders servers by ascending sortOrder. For example, sortOrder 2 against 5 returns -1, so the 2
/// comes first. Equal values return 0, and List.Sort does not keep their original relative order.
/// </summary>
public class GameServerInfoSort : Comparer<GameServerInfo>
{
    /// <summary>
    /// Shared comparer, so callers need not allocate a new one for each sort.
    /// </summary>
    public static Comparer<GameServerInfo> instance = new GameServerInfoSort();

    public override int Compare(GameServerInfo x, GameServerInfo y)
    {
        if (x.sortOrder < y.sortOrder)
        {
            return -1;
        }
        else if (x.sortOrder > y.sortOrder)
        {
            return 1;
        }
        return 0;
    }
}

public class ServerAccountInfo
{
    public int worldId;
    public int accountId;
    public string accountKey;
    public string name;

    /// <summary>
    /// Reads fields from keys "1" to "4" of the server object. Constructing an instance also
    /// registers the account through Globals.SetServerKey, so creating one has a global side
    /// effect.
    /// </summary>
    public ServerAccountInfo(ISFSObject obj)
    {
        worldId = obj.GetInt("1");
        accountId = obj.GetInt("2");
        accountKey = obj.GetUtfString("3");
        name = obj.GetUtfString("4");

        Globals.SetServerKey(accountId, accountKey, name, worldId);
    }
}


/// <summary>
/// Awake must run before any connection state change, Send or OnDestroy, because it creates both
/// connectors that those members dereference.
/// </summary>
public sealed class NetworkManager : NonCreateSingleton<NetworkManager>
{
    /// <summary>
    /// Signature of the per-protocol reply callbacks that eventDic holds and OnRecvProtocol
    /// invokes.
    /// </summary>
    public delegate void OnSFSEvent(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode rCode);
    public delegate void ReceiveServerMessageDelegate(Protocol code, ReturnCode result);
    public delegate void LoadingStartDelegate();
    public delegate void LodingStopDelegate();
    public delegate void eventDisconnect();

    /// <summary>
    /// The events start with empty handlers, so raising them with no subscribers does not throw.
    /// </summary>
    public event LoadingStartDelegate OnLoadingStart = () => { };
    public event LodingStopDelegate OnLoadingStop = () => { };
    public event ReceiveServerMessageDelegate OnReceiveServerMessage = (a, b) => { };
    /// <summary>
    /// Holds at most one pending callback per Protocol. OnRecvProtocol removes the entry when a
    /// reply arrives, so each stored callback runs at most once.
    /// </summary>
    public Dictionary<Protocol, NetworkManager.OnSFSEvent> eventDic = new Dictionary<Protocol, NetworkManager.OnSFSEvent>();
    public Queue<NetworkManager.OnSFSEvent> eventQueue = new Queue<NetworkManager.OnSFSEvent>();


    [SerializeField]
    public string AuthServerIP = "127.0.0.1";
    [SerializeField]
    public int AuthServerPort = 9933;

    [ReadOnly(typeof(kStoreType))]
    public kStoreType storeType;

    [SerializeField, ReadOnly]
    public int CLIENT_VERSION = 1;
    [ReadOnly]
    public string BUILD_DATE = "16/02/25";
    [SerializeField]
    public bool IsActivePing = true;
    private int pingCount = 0;
    private const int LIMIT_COUNT_OF_LOGIN = 5;
    /// <summary>
    /// Changed only through SetLoginCount in this class.
    /// </summary>
    public int loginCount = 0;

    public bool IsUDPReady = false;
    private ConnectionState connectionState = ConnectionState.None;
    /// <summary>
    /// Both timeouts are 20 seconds, so StartServerCheck arms the same deadline whichever one
    /// isWaitResponse selects.
    /// </summary>
    private readonly float connectingTime = 20f;
    private readonly float reConnectingTime = 20f;
    /// <summary>
    /// Deadline in Time.time seconds. It is only acted on while isServerResponse is true.
    /// </summary>
    private float limitTime;
    private bool isWaitResponse = false;
    /// <summary>
    /// True while the response timer is armed. checkResponseTime clears it once the deadline
    /// passes, so OnServerAway fires once per arming.
    /// </summary>
    private bool isServerResponse = false;

    /// <summary>
    /// Cleared when the download screen or the nickname screen is shown.
    /// </summary>
    public bool isStay;
    private float pingTimer = 0.0f;

    /// <summary>
    /// Set when a reply carries DUPLICATION_LOGIN and the error branch of OnRecvProtocol did not
    /// take it.
    /// </summary>
    public bool isDuplication = false;
    /// <summary>
    /// Count of finished downloads. DResourceVersion.AsyncDownloadRes raises it on success, and
    /// downloadResource compares it with the number started.
    /// </summary>
    public int resDownCount = 0;
    /// <summary>
    /// Decides whether downloadResource downloads and loads data, and which path
    /// GameServerConnectionAction takes.
    /// </summary>
    public ReConnectionState CurrentReConnectionState;

    public event eventDisconnect EventDisConnect;

    public void SetLoginCount(int num)
    {
        loginCount = num;
    }

    /// <summary>
    /// Setting ConnectionState.Re re-runs the action for the current state without changing it. Any
    /// other value acts only when it differs: assigning AuthLogin twice in a row connects and logs
    /// in once.
    /// </summary>
    public ConnectionState CurrentConnectionState
    {
        get { return connectionState; }
        set
        {
            if (value == ConnectionState.Re)
            {
                InvokeServerAction();
                return;
            }

            if (connectionState != value)
            {
                connectionState = value;
                InvokeServerAction();
            }
        }
    }

    /// <summary>
    /// SetGameServerInfo fills this. InGameConnect reads its ip, port and zoneIndex, and
    /// getDownLoadURL reads its status.
    /// </summary>
    public ServerLoginInfo mServerInfo = new ServerLoginInfo();

    public Dictionary<int, GameServerInfo> gameServerList = new Dictionary<int, GameServerInfo>();
    public List<GameServerInfo> gameServerSortList = new List<GameServerInfo>();

    /// <summary>
    /// Chooses the authentication host by server type, falling back to the Dev host for any other
    /// type. It then creates the connectors, starts the timeout poll and prepares the hash
    /// generator.
    /// </summary>
    private void Awake()
    {
        if (Globals.curServerType == Globals.ServerType.Test)
        {
            AuthServerIP = "203.0.113.14";
        }
        else if (Globals.curServerType == Globals.ServerType.Dev)
        {
            AuthServerIP = "203.0.113.40";
        }
        else if (Globals.curServerType == Globals.ServerType.Real)
        {
            AuthServerIP = "login.game-auth.example";
        }
        else
        {
            AuthServerIP = "203.0.113.40";
        }

        Constant.persistentDataPath = Application.persistentDataPath;

        // Both connectors get a back-reference to this manager.
        LoginServerConnector = new AuthConnector(this);
        GameServerConnector = new GameConnector(this);

        // Started by name, so it runs for the life of this component.
        StartCoroutine("checkResponseTime");
        LoginServerConnector.GenerateHashKeyGenerator();
    }

    /// <summary>
    /// Arms the response deadline. For example, at Time.time 100 it sets limitTime to 120, and the
    /// one-second poll fires at its first check after 120, up to about a second late.
    /// </summary>
    public void StartServerCheck()
    {
        limitTime = Time.time + (isWaitResponse ? reConnectingTime : connectingTime);
        isServerResponse = true;
    }

    /// <summary>
    /// Disarms the deadline. OnServerAway's confirm action calls this before returning to the
    /// intro.
    /// </summary>
    public void EndServerCheck()
    {
        isWaitResponse = false;
        isServerResponse = false;
    }

    /// <summary>
    /// Sends through the chosen connector. When IsResponseRequired is set, the protocol is recorded
    /// in SentCommendList, which arms the timeout and raises OnLoadingStart until CompleteLoaing
    /// removes it again.
    /// </summary>
    public void Send(ConnectorType type, int cmd, ISFSObject data, bool isLastJoinedRoom, bool IsResponseRequired, bool isResponse = true, bool isUDP = false)
    {
        if (type == ConnectorType.Game)
        {
            // The loading indicator is stopped first, including when the connection check below
            // fails and the request is dropped.
            NonCreateSingleton<NetworkManager>.Instance.LoadingStop();

            // When the game connector is down, nothing is sent and nothing is recorded. Confirming
            // the popup returns to the intro.
            if (!GameServerConnector.isConnceted())
            {
                BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(LocalizationData.Instance.GetInWord(1),
                   LocalizationData.Instance.GetInWord(4),
                   UIWidget.Pivot.Center,
                   () =>
                   {
                       NonCreateSingleton<GameManager>.Instance.GoIntro();
                   });
                return;
            }
        }

        // The protocol looked up from cmd is the key that OnRecvProtocol later removes through
        // CompleteLoaing.
        Protocol tempCode = Protocol.GetProtocol(cmd);
        switch (type)
        {
            case ConnectorType.Game:
                GameServerConnector.Send(cmd, data, isLastJoinedRoom, isResponse, isUDP);
                break;

            case ConnectorType.Login:
                LoginServerConnector.Send(cmd, data, isLastJoinedRoom, isResponse, isUDP);
                break;
        }

        // A protocol already waiting is not added twice, so sending it again before its reply does
        // not restart the deadline or raise OnLoadingStart again.
        if ((false == SentCommendList.Contains(tempCode)) && IsResponseRequired)
        {
            SentCommendList.Add(tempCode);
            if (SentCommendList.Count > 0)
            {
                StartServerCheck();
                OnLoadingStart();
            }
        }
    }

    /// <summary>
    /// Runs the step for the current state. The connect and login steps arm the response deadline
    /// before calling the connector, so a step that never answers leads to OnServerAway.
    /// </summary>
    private void InvokeServerAction()
    {
        switch (connectionState)
        {
            case ConnectionState.None:
                break;
            case ConnectionState.AuthConnect:
                NonCreateSingleton<NetworkManager>.Instance.LoadingStart();
                StartServerCheck();
                LoginServerConnector.Connect();
                break;
            case ConnectionState.AuthLogin:
                StartServerCheck();
                LoginServerConnector.AuthLogin();
                break;
            // The auth connector is disconnected before the game connector is pointed at the
            // address from mServerInfo and connected.
            case ConnectionState.InGameConnect:
                StartServerCheck();
                LoginServerConnector.Disconnect();
                GameServerConnector.ConnectIP = mServerInfo.ip;
                GameServerConnector.ConnectPort = mServerInfo.port;
                GameServerConnector.ZoneIndex = mServerInfo.zoneIndex;
                GameServerConnector.Connect();
                break;
            case ConnectionState.InGameLogin:
                StartServerCheck();
                GameServerConnector.GameLogin();
                break;
            case ConnectionState.AssetBundleDownloadStart:
                // No deadline is armed for this step.
                NonCreateSingleton<AssetBundleManager>.Instance.DownAssetBundle();
                break;

            // 게임 중 데이터 가져오는 단계
            case ConnectionState.InGameInfoDataStep1:
                // These two states repeat the auth connect and login steps during play.
                NonCreateSingleton<NetworkManager>.Instance.LoadingStart();
                StartServerCheck();
                LoginServerConnector.Connect();
                break;
            case ConnectionState.InGameInfoDataStep2:
                StartServerCheck();
                LoginServerConnector.AuthLogin();
                break;
        }
    }

    /// <summary>
    /// Restarting the timer pushes the next ping a full 120 seconds away.
    /// </summary>
    public void SetPingTime()
    {
        pingTimer = 0.0f;
    }

    private void Update()
    {
        // Pings run only while logged in to the game server. For example, after 120 accumulated
        // seconds one REQUEST_PING is sent and the timer restarts from zero.
        if (IsActivePing && connectionState == ConnectionState.InGameLogin)
        {
            pingTimer += RealTime.deltaTime;

            if (pingTimer >= 120f)
            {
                pingTimer = 0f;
                Protocol.REQUEST_PING.Send(null, 0);
            }
        }
    }
    /// <summary>
    /// Polls once a second for the life of the component. It calls OnServerAway when an armed
    /// deadline has passed.
    /// </summary>
    IEnumerator checkResponseTime()
    {
        while (true)
        {
            if (isServerResponse && limitTime < Time.time)
            {
                isServerResponse = false;
                OnServerAway();
            }
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Disconnects both connectors when the component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        LoginServerConnector.Disconnect();
        GameServerConnector.Disconnect();
    }

    public void OnRecvProtocol(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
    {
        // tempCode starts as the received code. It is replaced by any waiting key with the same
        // command number, and when several match, the last one enumerated wins.
        Protocol tempCode = code;
        // Protocols that share a number (GetUserBookHeroInfo and GetUserBookPetInfo) answer the one waiting.
        foreach (Protocol waiting in eventDic.Keys) if (waiting.GetCommend() == code.GetCommend()) tempCode = waiting;

        // Failures are handled here unless the result is NOT_FOUND_USER or the protocol is not
        // marked IsErrorReturn. The error text goes through GetSeverErrorToString, and since
        // IsErrorReturn is true in this branch, the removed callback is not invoked.
        if (false == isSuccess && result != ReturnCode.NOT_FOUND_USER && tempCode.IsErrorReturn)
        {
            if (tempCode.IsErrorReturn)
            {
                LocalizationData.Instance.GetSeverErrorToString(tempCode, result);
            }

            if (eventDic.ContainsKey(tempCode))
            {
                NetworkManager.OnSFSEvent appropriationEvent = eventDic[tempCode];
                eventDic.Remove(tempCode);

                if (!tempCode.IsErrorReturn)
                {
                    appropriationEvent(isSuccess, sfsObject, tempCode, result);
                }
            }
            
            CompleteLoaing(tempCode);
            return;
        }
        else if (result == ReturnCode.DUPLICATION_LOGIN)
        {
            // Reached only when the branch above did not return, so a DUPLICATION_LOGIN reply sets
            // isDuplication and still reaches its callback below.
            isDuplication = true;
        }


        if (eventDic.ContainsKey(tempCode))
        {
            NetworkManager.OnSFSEvent appropriationEvent = eventDic[tempCode];
            eventDic.Remove(tempCode);
            // The entry is removed before the call, so the callback can register a new request for
            // the same protocol without that request being removed.
            appropriationEvent(isSuccess, sfsObject, tempCode, result);
        }

        // Runs even when no callback was waiting, so every reply clears its protocol from
        // SentCommendList.
        CompleteLoaing(tempCode);
    }

    /// <summary>
    /// Removing a protocol that is absent changes nothing. OnLoadingStop still fires whenever the
    /// list is empty afterwards. For example, with two protocols waiting, the first reply leaves
    /// one and the second raises the stop event.
    /// </summary>
    public void CompleteLoaing(Protocol code)
    {
        SentCommendList.Remove(code);
        if (SentCommendList.Count < 1)
        {
            OnLoadingStop();
        }
    }

    public void LoadingStart()
    {
        OnLoadingStart();
    }

    public void LoadingStop()
    {
        OnLoadingStop();
    }

    #region SERVER DATA
    // Login
    [SerializeField]
    public List<Protocol> SentCommendList = new List<Protocol>();

    public AuthConnector LoginServerConnector { get; set; }
    public GameConnector GameServerConnector { get; set; }
    #endregion

    #region 데이터 다운로드

    /// <summary>
    /// Entries are drained by downloadResource, which clears the queue when it finishes.
    /// </summary>
    public Queue<DResourceVersion> resDownloadQueue = new Queue<DResourceVersion>();

    public void DownLoadResource()
    {
        StartCoroutine(downloadResource());
    }
    public List<float> downProgress = new List<float>();

    /// <summary>
    /// Downloads the queued resources, loads every data table, resets tutorial and town flags, then
    /// hands off to GameServerConnectionAction. It runs as a coroutine so it can wait for downloads
    /// across frames.
    /// </summary>
    IEnumerator downloadResource()
    {
        // Only a fresh connection downloads and reloads data. Reconnections skip straight to the
        // shared reset below.
        if (CurrentReConnectionState == ReConnectionState.None)
        {
            // Captured before the queue is drained, so it stays the total used for the progress
            // display.
            int maxCount = resDownloadQueue.Count;
            if (maxCount > 0)
            {
                NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("DataDownloadStart");
                IntroUIManager.Instance.introWindow.ShowIntro(IntroWindow.IntroType.BundleDownload);
                isStay = false;
                BasisPopupUIManager.Instance.spinerWindow.HideSpiner();
            }

            Stopwatch WatchTime = new Stopwatch();
            WatchTime.Start();

            downProgress.Clear();
            for (int i = 0; i < maxCount; i++)
            {
                downProgress.Add(0.0f);
            }

            // Starting stops while started minus finished exceeds 5. With 5 started and none done
            // it still starts a sixth, and the seventh waits, so up to six run at once.
            int ConcurrentDownCount = 5;
            resDownCount = 0;
            int resDownMaxCount = 0;
            while (resDownloadQueue.Count > 0)
            {
                DResourceVersion mResourceVersion = resDownloadQueue.Dequeue();
                while (resDownMaxCount - resDownCount > ConcurrentDownCount)
                {
                    IntroUIManager.Instance.introWindow.DataResDownLoad(maxCount, resDownCount);
                    yield return null;
                }
                // Each download reports completion only by raising resDownCount. The third
                // argument is passed on unchanged when it retries.
                mResourceVersion.AsyncDownloadRes(GameServerConnector.ConnectIP, "8080", resDownMaxCount);

                resDownMaxCount++;
            }
            // AsyncDownloadRes retries failures indefinitely and counts only successes, so this
            // waits until every download has succeeded. When the queue was empty, it does not
            // wait.
            while (resDownMaxCount != resDownCount && maxCount > 0)
            {
                IntroUIManager.Instance.introWindow.DataResDownLoad(maxCount, resDownCount);
                yield return null;
            }

            if (maxCount > 0)
            {
                NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("DataDownloadEnd");
            }

            resDownloadQueue.Clear();

            // Records which server type and resource version the local data now matches.
            PlayerPrefs.SetInt("server_type", (int)Globals.curServerType);
            PlayerPrefs.SetInt("res_ver", GameServerConnector.resVer);

            // The database is opened before the table loaders below run.
            SQLiteManager.Instance.Open(GameServerConnector.AES_IV);

            BasisDataHelper.Instance.SetDataLoad();
            CalcParamDataHelper.Instance.SetDataLoad();
            StageDataHelper.Instance.SetDataLoad();
            HeroDataHelper.Instance.SetDataLoad();
            MonsterDataHelper.Instance.SetDataLoad();
            PetDataHelper.Instance.SetDataLoad();
            EquipmentDataHelper.Instance.SetDataLoad();
            SpecialAttackData.Instance.SetDataLoad();
            SkillDataManager.Instance.SetDataLoad();
            FriendShipDataHelper.Instance.SetDataLoad();
            ReputationDataHelper.Instance.SetDataLoad();
            DebuffDataHelper.Instance.SetDataLoad();
            DungeonDataHelper.Instance.SetDataLoad();
            LevelUpData.Instance.SetDataLoad();
            MissionDataHelper.Instance.SetDataLoad();
            MarbleDataHelper.Instance.SetDataLoad();
            RewardDataHelper.Instance.SetDataLoad();
            WorldMapDataHelper.Instance.SetDataLoad();
            VIPDataHelper.Instance.SetDataLoad();
            ItemDataHelper.Instance.SetDataLoad();
            PackageBoxDataHelper.Instance.SetDataLoad();
            ShopProductData.Instance.SetDataLoad();
            LocalizationData.Instance.SetDataLoad();
            SystemLevelUpData.Instance.SetDataLoad();
            CombinationBuffDataHelper.Instance.SetDataLoad();
            TeamBuffDataHelper.Instance.SetDataLoad();
            CashShopDataHelper.Instance.SetDataLoad();
            RubyShopDataHelper.Instance.SetDataLoad();
            DungeonMonsterDataHelper.Instance.SetDataLoad();
            SetOptionDataHelper.Instance.SetDataLoad();
            RandomTableDataHelper.Instance.SetDataLoad();
            DungeonMonsterSpawnDataHelper.Instance.SetDataLoad();
            SkillUpgradeDataHelper.Instance.SetDataLoad();
            HeroRebirthDataHelper.Instance.SetDataLoad();
            QuestDataHelper.Instance.SetDataLoad();
            DungeonQuestDataHelper.Instance.SetDataLoad();
            HeroOccupationDataHelper.Instance.SetDataLoad();
            HeroOccupationRewardDataHelper.Instance.SetDataLoad();
            GashaSummonStoneDataHelper.Instance.SetDataLoad();
            BedDataHelper.Instance.SetDataLoad();
            BuffItemDataHelper.Instance.SetDataLoad();
            GuildBuffDataHelper.Instance.SetDataLoad();
            ComboDataHelper.Instance.SetDataLoad();
            PvPTierDataHelper.Instance.SetDataLoad();

            BadwordData.Instance.Init();
            CameraEventData.Instance.Init();
        }
        // Runs for fresh connections and reconnections alike.
        NonCreateSingleton<GameKeyManager>.Instance.StartUpdate();
        Globals.isIgnoreDamage = false;
        Globals.isUITutorial = false;
        Globals.isUITutorialWaitClear = false;
        // 동네에서 멀티에 있는 캐릭터 양성화
        NonCreateSingleton<MultiManager>.Instance.isInOpenWorld = false;
        NonCreateSingleton<SoundManager>.Instance.RenewBGM();

        // Moves on to the login or town step chosen by CurrentReConnectionState.
        GameServerConnectionAction();
    }

    // Connect On 된 후에 실행됨
    void GameServerConnectionAction()
    {
        // A fresh connection requests the user info. Either reconnection re-enters the town; only
        // LobbyTown may also enter the town room.
        switch (CurrentReConnectionState)
        {
            case ReConnectionState.None:
                // Records the time of this connection for the key manager.
                NonCreateSingleton<GameKeyManager>.Instance.ConnectionInterval = Time.realtimeSinceStartup;

                Protocol.GetLoginUserInfo.Send(null, (isSuccess, sfsObject, code, result) =>
                {
                    if (isSuccess)
                    {
                        LoginUserInfoData info = new LoginUserInfoData(sfsObject);
                        info.Renew();

                        // A name of "unknown" sends the player to nickname creation instead of
                        // loading the lobby scene.
                        if (info.name.Equals("unknown"))
                        {
                            NonCreateSingleton<GameManager>.Instance.RemoveStage();
                            IntroUIManager.Instance.introWindow.ShowIntro(IntroWindow.IntroType.CreateNickname);
                            NonCreateSingleton<NetworkManager>.Instance.isStay = false;
                            BasisPopupUIManager.Instance.spinerWindow.HideSpiner();
                        }
                        else
                        {
                            IntroUIManager.Instance.introWindow.Complete_DataDowon();

                            LoadingManager.Load("Lobby_Town_RE", LoaingType.Basic);
                            Globals.isTown = true;
                        }

                        // Runs after either name branch.
                        ServerChangeHandler.PlayServerChangeFunc();
                    }
                    else
                    {
                        LocalizationData.Instance.GetSeverErrorToString(code, result);
                    }
                });
                break;
            case ReConnectionState.LobbyTown:
                SFSObject temp = SFSObject.NewInstance();
                temp.PutInt("1", (int)GameDataManager.Instance.userInfo.LeaderID);
                
                // The sendTownRoom flag is taken from ServerChangeHandler.
                EnterTown(sendTownRoom: ServerChangeHandler.sendTownRoom);
                break;
            case ReConnectionState.GuildTown:
                // The guild town re-enters without sending the town room request.
                EnterTown(false);
                break;
        }
    }

    /// <summary>
    /// Applies the EnterTown reply, read by fixed keys: "5" attendance, "2" to "4" play time,
    /// reward and missions, "6" mail, "7" world boss, events and secret shop, "8" friends. It then
    /// starts the tutorial or shows notices and finishes with the town room or the server-change
    /// step.
    /// </summary>
    void FuncEnterTown(SFSObject sfsObject, bool sendTownRoom)
    {
        // 7일 출석
        int attenceDay = sfsObject.GetInt("5");

        // With haveAttence set, the day wraps in a 28-day cycle and is shifted by one: 27 becomes
        // 28, and 28 becomes 1.
        if (RewardDataHelper.Instance.haveAttence)
        {
            RewardDataHelper.Instance.attenceDay = (attenceDay % 28) + 1;
        }
        else
        {
            RewardDataHelper.Instance.attenceDay = attenceDay;
        }

        // 보상
        if (sfsObject.ContainsKey("2"))
        {
            // 게임 플레이 시간(분단위)
            int MinuteGamePlayTime = sfsObject.GetInt("2") / 60;

            // 수령한 보상 번호
            byte MappingOrder = sfsObject.GetByte("3");

            // 수령 가능한 번호 확인
            int NextRewardOrder = 0;
            // Finds the first reward, in dictionary enumeration order, whose minute threshold is
            // above the play time. For example, 3000 seconds is 50 minutes, and with thresholds 30
            // and 60 the entry at 60 is chosen. If no threshold is above it, NextRewardOrder stays
            // 0 and no new reward is flagged.
            foreach (KeyValuePair<int, LoginReward> temp in RewardDataHelper.Instance.loginRewardDic)
            {
                if (temp.Value.minute > MinuteGamePlayTime)
                {
                    NextRewardOrder = temp.Value.order;
                    break;
                }
            }

            // 게임 플레이 시간
            RewardDataHelper.Instance.gamePlayTime = sfsObject.GetInt("2");

            // Flags a new reward when the next reachable order is past the claimed one: order 2
            // against claimed 1 sets the flag.
            if (NextRewardOrder > MappingOrder)
            {
                RewardDataHelper.Instance.isNewLoginReward = true;
            }

            // 미션
            ISFSObject missionInfo = sfsObject.GetSFSObject("4");
            // Any nonzero byte counts as true.
            MissionDataHelper.Instance.isNewDaily = missionInfo.GetByte("1") == 0 ? false : true;
            MissionDataHelper.Instance.isNewWeekly = missionInfo.GetByte("2") == 0 ? false : true;
            MissionDataHelper.Instance.isNewAchievement = missionInfo.GetByte("3") == 0 ? false : true;

            // Push settings are refreshed only when the reward block "2" is present.
            if (NonCreateSingleton<OptionManager>.Instance.PushAlarm)
                NonCreateSingleton<PushManager>.Instance.SettingUserPush(true);
        }

        // 메일
        GameDataManager.Instance.IsNewMail = sfsObject.GetByte("6") == 0 ? false : true;

        //  월드보스, 이벤트
        ISFSObject worldBossAndEvent = sfsObject.GetSFSObject("7");
        NonCreateSingleton<GameManager>.Instance.OnWorldBoss = worldBossAndEvent.GetByte("1") == 0 ? false : true;

        ISFSArray eventArray = worldBossAndEvent.GetSFSArray("2");

        // Events are cleared first, so the list holds exactly the entries in this reply.
        EventDataHelper.Instance.Clear();

        for (int i = 0; i < eventArray.Count; ++i)
        {
            ISFSObject infoObj = eventArray.GetSFSObject(i);
            EventDataHelper.Instance.SetSpecialEvent(infoObj.GetByte("1"), infoObj.GetInt("2"));
        }

        // 비밀상점
        NonCreateSingleton<GameManager>.Instance.isOpenSecretShop = false;
        // Without key "3", the secret shop stays closed.
        if (worldBossAndEvent.ContainsKey("3"))
        {
            NonCreateSingleton<GameManager>.Instance.isOpenSecretShop = worldBossAndEvent.GetByte("3").ToBool();
        }

        // 친구
        FriendShipDataHelper.Instance.isNewFriendRequest = sfsObject.GetByte("8") == 0 ? false : true;

        TownUIManager.Instance.topMenuWindow.InvalidateNotice();


        // Before the last UI tutorial part, quests up to index 75004 start the UI tutorial unless
        // it is already running. Otherwise, notices are shown unless one is already on screen.
        if (Globals.curTutorialPart < TutorialData.LastUITutorialPart)
        {
            if (QuestDataHelper.Instance.curQuest.index <= 75004)
            {
                if (!Globals.isUITutorial)
                {
                    NonCreateSingleton<GameManager>.Instance.StartUITutorial();
                }
            }
            else
            {
                if (!NoticeUIManager.isNoticeOnShow)
                {
                    GameDataManager.Instance.ShowNotice();
                }
            }
        }
        else
        {
            if (!NoticeUIManager.isNoticeOnShow)
            {
                GameDataManager.Instance.ShowNotice();
            }
        }

        TownUIManager.Instance.townWindow.Invalidate_EnterTown();

        // PlayServerChangeFunc runs either here or inside EnterTownRoom's success handler.
        if (sendTownRoom)
        {
            EnterTownRoom();
        }
        else
        {
            ServerChangeHandler.PlayServerChangeFunc();
        }
    }

    /// <summary>
    /// Requests town entry with no payload. A failure only shows the error text.
    /// </summary>
    public void EnterTown(bool sendTownRoom = false)
    {
        Protocol.EnterTown.Send(null, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                FuncEnterTown(sfsObject, sendTownRoom);
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    /// <summary>
    /// Sends the leader ID under key "1". On success, the old multiplayer characters are cleared
    /// before the room contents are applied, and then the loading UI is removed.
    /// </summary>
    public void EnterTownRoom()
    {
        SFSObject sendData = SFSObject.NewInstance();
        sendData.PutInt("1", (int)GameDataManager.Instance.userInfo.LeaderID);

        Protocol.EnterTownRoom.Send(sendData, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                NonCreateSingleton<MultiManager>.Instance.ClearMultiChar();
                NonCreateSingleton<MultiManager>.Instance.GuildTownEnter(sfsObject);
                LoadingUIManager.Instance.DestoryUI();
                Extensions.CheckTutorialHold();
                ServerChangeHandler.PlayServerChangeFunc();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    #endregion
    
    /// <summary>
    /// Setting InGameConnect disconnects the auth connector and connects to this address. If the
    /// state is already InGameConnect, the setter ignores the repeat and no new connection is made.
    /// </summary>
    public void SetGameServerInfo(string ip, int port, int updateKey, int zoneIndex)
    {
        mServerInfo.SetData(ip, port, updateKey, zoneIndex);
        CurrentConnectionState = ConnectionState.InGameConnect;
    }



    /// <summary>
    /// Shown when a response deadline passes. Confirming resets the login state, time scale and
    /// response timer, stops the heroes, destroys the UI root and reloads the Intro scene.
    /// </summary>
    private void OnServerAway()
    {
        BasisPopupUIManager.Instance.spinerWindow.HideSpiner();
        BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(LocalizationData.Instance.GetInWord(11),
           LocalizationData.Instance.GetInWord(12),
           UIWidget.Pivot.Center,
           () =>
           {
               NonCreateSingleton<LoginManager>.Instance.LoginState = LoginManager.E_LoginState.None;

               Time.timeScale = 1;
               EndServerCheck();
               NonCreateSingleton<HeroManager>.Instance.AllPlayerAI(false);
               NonCreateSingleton<HeroManager>.Instance.HeroMoveStop();
               Destroy(UIBase.UIROOT);
               LoadingManager.Load("Intro", LoaingType.Basic);
           });
    }
}

#region attributes

/// <summary>
/// Base property attribute from which all other property attributes in this package inherits from.
/// </summary>
public class TooltipAttribute : PropertyAttribute {

    /// <summary>
    /// Optional text to replace the field name with.
    /// </summary>
    public readonly string text;

    /// <summary>
    /// Tooltip text to show when hovering over the field in the Unity inspector. <see href="http://answers.unity3d.com/questions/183652/tooltip-didnt-show.html#post-180836"/>
    /// </summary>
    public readonly string tooltip;

    /// <summary>
    /// The type of <see cref="UnityEngine.Object"/> that can be dropped onto the input field
    /// </summary>
    public readonly System.Type objType;

    /// <summary>
    /// Leaves text and objType null and sets only the tooltip.
    /// </summary>
    public TooltipAttribute(string tooltip) : this(null, tooltip, null) {}

    /// <summary>
    /// Stores the display text, tooltip and accepted object type.
    /// </summary>
    public TooltipAttribute(string text, string tooltip, System.Type objType = null) {

        this.text = text;
        this.tooltip = tooltip;
        this.objType = objType;
    }

}



/// <summary>
/// Displays a <see cref="UnityEngine.Object"/> as read-only (i.e. text) in the Inspector.
/// </summary>
public class ReadOnlyAttribute : UnityEngine.PropertyAttribute {

    /// <summary>
    /// The HelpBox message for when a specific <see cref="UnityEngine.Object"/> type is selected that isn't supported.
    /// </summary>
    public string Message {
        get; protected set;
    }

    /// <summary>
    /// The custom height of the HelpBox.
    /// </summary>
    public float HelpBoxHeight {
        get; protected set;
    }

    /// <summary>
    /// Tooltip text to show when hovering over the field in the Unity inspector. <see href="http://answers.unity3d.com/questions/183652/tooltip-didnt-show.html#post-180836"/>
    /// </summary>
    public string Tooltip {
        get; protected set;
    }


    /// <summary>
    /// String to display instead of a displaying a <see cref="UnityEngine.Object.name"/>.
    /// </summary>
    public string Text {
        get; protected set;
    }


    /// <summary>
    /// The specific <see cref="UnityEngine.Object"/> type to display.
    /// </summary>
    public System.Type ObjType {
        get; protected set;
    }


    /// <summary>
    /// Every other overload ends here, passing null and 0 for the values it omits.
    /// </summary>
    public ReadOnlyAttribute(string message, float height, string text, string toolTip, System.Type objType = null) {
        this.Message = message;
        this.HelpBoxHeight = height;
        this.Tooltip = toolTip;
        this.Text = text;
        this.ObjType = objType;
    }


    /// <summary>
    /// Message and height default to null and 0, so no help box size is given.
    /// </summary>
    public ReadOnlyAttribute(string toolTip, System.Type objType = null) : this(null, 0f, null, toolTip, objType) {}
    public ReadOnlyAttribute(string text, string toolTip, System.Type objType = null) : this(null, 0f, text, toolTip, objType) {}
    public ReadOnlyAttribute(string message, float height, System.Type objType = null) : this(message, height, null, null, objType) {}
    public ReadOnlyAttribute(string message, float height, string toolTip, System.Type objType = null) : this(message, height, null, toolTip, objType) {}

    /// <summary>
    /// Matches both the bare [ReadOnly] form and the single-type form used on storeType.
    /// </summary>
    public ReadOnlyAttribute(System.Type objType = null) : this(null, 0f, null, null, objType) {}

}

#endregion


#region NetworkDefine

/// <summary>
/// Response keys and zone names shared by the connectors.
/// </summary>
public class NetworkConfig
{
    // response key
    public const string KEY_SUCCESS = "success";
    public const string KEY_ERROR = "errorMessage";

    /// <summary>
    /// These are mutable statics, not constants, so code can change the zone at runtime.
    /// </summary>
    public static string AUTH_ZONE = "seal_auth";
    public static string GAME_ZONE = "seal";
}

#endregion


#region AssetBundler class

/// <summary>
/// One downloadable resource table. Init must run before the other members, because it sets the
/// type, keys and file path they use.
/// </summary>
public class DResourceVersion
{
    public byte m_data_type;
    public short data_version;
    public byte server_only;

    private Constant.Resource.E_DataType e_type;
    private string resKey;
    private string resHashKey;
    /// <summary>
    /// Recomputed from e_type on each read.
    /// </summary>
    private string resPath { get { return Constant.Resource.GetEnumResPath(e_type); } }

    /// <summary>
    /// Reads the type, version and server-only byte from keys "1" to "3".
    /// </summary>
    public DResourceVersion(ISFSObject obj)
    {
        m_data_type = SFSObjectUtil.GetByte(obj, "1");
        data_version = SFSObjectUtil.GetShort(obj, "2");
        server_only = SFSObjectUtil.GetByte(obj, "3");
    }

    /// <summary>
    /// Resolves the type byte and its stored keys. It returns false when the byte maps to no
    /// defined E_DataType member, although the keys have already been looked up.
    /// </summary>
    public bool Init()
    {
        e_type = Constant.ToEnum<Constant.Resource.E_DataType>(m_data_type);
        resKey = Constant.Resource.GetEnumResKey(e_type);
        resHashKey = Constant.Resource.GetEnumResHashKey(e_type);

        if (Enum.IsDefined(typeof(Constant.Resource.E_DataType), e_type))
            return true;

        return false;
    }

    /// <summary>
    /// A missing stored version reads as -1, so a table never downloaded reports a change unless
    /// its version is also -1.
    /// </summary>
    public bool isChangeResource()
    {
        int res_ver = PlayerPrefs.GetInt(resKey, -1);

        if (res_ver == data_version)
            return false;

        return true;
    }


    /// <summary>
    /// Builds a URL ending in the type name, "DB_" and the version, for example
    /// "resources/&lt;type&gt;DB_3". TOSS_RECEIVE uses the given host and port. Test and Real use
    /// fixed CDN paths, Dev uses a fixed host with the given port, and other types use the given
    /// host.
    /// </summary>
    string getDownLoadURL(string ip, string downloadPort)
    {
        if (NonCreateSingleton<NetworkManager>.Instance.mServerInfo.status == AppVersionStatus.TOSS_RECEIVE)
            return String.Format("http://{0}:{1}/resources/{2}DB_{3}", ip, downloadPort, e_type, data_version);

        if (Globals.curServerType == Globals.ServerType.Test)
            return String.Format("http://cdn.example/global/test/resources/{0}DB_{1}", e_type, data_version);
        else if (Globals.curServerType == Globals.ServerType.Real)
            return String.Format("http://cdn.example/global/real/resources/{0}DB_{1}", e_type, data_version);
        else if (Globals.curServerType == Globals.ServerType.Dev)
            ip = "203.0.113.40";

        return String.Format("http://{0}:{1}/resources/{2}DB_{3}", ip, downloadPort, e_type, data_version);
    }


    /// <summary>
    /// Downloads one table over WWW, yielding each frame until done. It then writes the file,
    /// imports it and stores the version and hash.
    /// </summary>
    public IEnumerator DownloadRes(string ip, string downloadPort)
    {
        bool loop = true;
        bool isRetry = false;
        string tempUrl;

        while (loop)
        {
            tempUrl = getDownLoadURL(ip, downloadPort);

            using (WWW www = new WWW(tempUrl))
            {
                while (!www.isDone)
                {
                    yield return null;
                }

                // An error ends the outer loop, so nothing is written and the stored version stays
                // unchanged.
                if (!string.IsNullOrEmpty(www.error))
                {
                    isRetry = true;
                    break;
                }

                loop = false;

                // The file must be fully written before ResourceToDB imports it from resPath.
                using (FileStream fs = new FileStream(resPath, FileMode.Create))
                {
                    using (BinaryWriter writer = new BinaryWriter(fs))
                    {
                        writer.Write(www.bytes);
                    }
                }

                DSDatabase.ResourceToDB(e_type.ToString(), resPath, Constant.Resource.GetDBPath());
                PlayerPrefs.SetInt(resKey, (int)data_version);
                PlayerPrefs.SetString(resHashKey, MD5HAshCompare.GetHash(www.bytes));
            }

            yield return null;
        }
    }

    void work()
    {
        for (int i = 0; i < 50; i++)
        {

        }
    }

    /// <summary>
    /// Downloads one table through UniRx. On success it writes the file, imports it, records the
    /// version and hash, and raises the manager's resDownCount.
    /// </summary>
    public void AsyncDownloadRes(string ip, string downloadPort, int i)
    {
        IObservable<byte[]> stream = ObservableWWW.GetAndGetBytes(getDownLoadURL(ip, downloadPort));

        stream.Subscribe(bytes =>
        {
            using (FileStream fs = new FileStream(resPath, FileMode.Create))
            {
                using (BinaryWriter writer = new BinaryWriter(fs))
                {
                    writer.Write(bytes);
                }
            }

            DSDatabase.ResourceToDB(e_type.ToString(), resPath, Constant.Resource.GetDBPath());
            PlayerPrefs.SetInt(resKey, (int)data_version);
            PlayerPrefs.SetString(resHashKey, MD5HAshCompare.GetHash(bytes));
            // The counter that downloadResource waits on. It is incremented only after the file,
            // import and PlayerPrefs are updated.
            NonCreateSingleton<NetworkManager>.Instance.resDownCount++;
        }, error =>
        {
            // Any error retries with the same arguments after one second, with no limit on
            // attempts.
            var e = error as WWWErrorException;
            var message = e == null ? error.Message : e.WWW.error;
            Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => AsyncDownloadRes(ip, downloadPort, i));    // 에러나면 1초 뒤 다시 다운로드, 문제점은 다운로드양이 일정치 못함
        });
    }
}
#endregion
