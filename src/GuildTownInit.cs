/*
 * Sets up the town and guild-town scenes. Awake publishes the static Instance, handles a pending
 * return to intro, resets global game state and opens whichever window Globals.OnUItype requested;
 * Start then joins the server room for the current scene. In the lobby town it either rejoins with
 * cached character data or enters fresh and spawns the leader hero through CreateMyLeaderHero,
 * which first fetches hero details if they are not loaded. CreatHero instantiates and configures
 * that hero, registers it with MultiManager, aims the camera through ApplyCamera and removes the
 * loading screen.
 */
using UnityEngine;

using Sfs2X.Entities.Data;
using Script.Data;

public class GuildTownInit : MonoBehaviour
{
    /// <summary>
    /// Set to the last instance whose Awake ran; assigned before the intro check, so it is set even
    /// when the rest of setup is skipped.
    /// </summary>
    public static GuildTownInit Instance = null;

    /// <summary>
    /// Position and rotation used for the local hero spawned in CreatHero.
    /// </summary>
    public Transform heroRespawnTran;

    /// <summary>
    /// Local player's hero, set by CreatHero; ApplyCamera reads its cached transform, so this must
    /// be assigned before the camera is applied.
    /// </summary>
    public PlayerController myHeroCont;

    /// <summary>
    /// NPC currently in conversation; null means none, and StopNPCTalk stops it and resets this to
    /// null.
    /// </summary>
    public TownNPCController curTalkNPCCont = null;

    public TownNPCController guildBattleNPC;
    public TownNPCController guildDungeonNPC;
    public TownNPCController guildDonationNPC;

    public TownNPCController guildRankNPC;
    public TownNPCController guildBuffNPC;
    public TownNPCController guildShopNPC;
    public TownNPCController guildBoardNPC;
    void Awake()
    {
        Instance = this;

        // When a return to the intro is pending, only a confirmation popup is shown; its callback
        // clears the flag before calling GoIntro so the request is not repeated. The rest of Awake
        // is skipped, and Start checks the same flag and also does nothing.
        if (NonCreateSingleton<GameManager>.Instance.goIntro)
        {
            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(string.Empty, "Resource Change", UIWidget.Pivot.Center, delegate
            {
                NonCreateSingleton<GameManager>.Instance.goIntro = false;
                NonCreateSingleton<GameManager>.Instance.GoIntro();
            });
            return;
        }

        NonCreateSingleton<IAPManager>.Instance.SetPriece();

        // Marks the game as in town, sets time scale back to 1, forces the story game type and
        // cancels any open-world auto movement.
        Globals.isTown = true;
        Globals.isInGame = false;
        Extensions.ChangeTimeScale(1.0f);
        NonCreateSingleton<GameManager>.Instance.GameType = Script.Data.Enum.E_GameType.Story;
        NonCreateSingleton<MultiManager>.Instance.openworldAutoMove = OpenWorldAutoMovePoint.None;

        // Globals.OnUItype carries a request from the previous scene to open a specific window on
        // arrival; each value is matched by one branch, and None opens nothing.
        if (Globals.OnUItype == OnUIType.Hero)
        {
            TownUIManager.Instance.townWindow.HeroButtonClick();
        }
        else if (Globals.OnUItype == OnUIType.WorldBoss)
        {
            TownUIManager.Instance.townWindow.InstanceDungeonButtonClick(true);
        }
        else if (Globals.OnUItype == OnUIType.WorldMap)
        {
            // Sound changes on level load are blocked before the world map opens.
            NonCreateSingleton<SoundManager>.Instance.soundChangeBlockWhenLevelLoaded = true;
            BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.goWorldMap(false);
        }
        else if (Globals.OnUItype == OnUIType.NextStage)
        {
            NonCreateSingleton<SoundManager>.Instance.soundChangeBlockWhenLevelLoaded = true;
            // Same world map window as the WorldMap case, with the extra true argument for the
            // next-stage request.
            BaseUIManager<WorldMapUIManager>.Instance.worldMapWindow.goWorldMap(false, true);
        }
        else if (Globals.OnUItype == OnUIType.Infinity)
        {
            BaseUIManager<InfinityUIManager>.Instance.infinityWindow.InfinityTowerInit();
        }
        else if (Globals.OnUItype == OnUIType.Siege)
        {
            BaseUIManager<SiegeUIManager>.Instance.siegeWindow.ShowWindow();
        }
        else if (Globals.OnUItype == OnUIType.Week)
        {
            BaseUIManager<WeekDungeonUIManager>.Instance.weekDungeonWindow.ShowUI();
        }
        else if (Globals.OnUItype == OnUIType.Challenge)
        {
            TownUIManager.Instance.challengeModeWindow.ShowWindow();
        }
        else if (Globals.OnUItype == OnUIType.Combat3)
        {
            BaseUIManager<Battle3UIManager>.Instance.battl3Window.ShowUI();
        }
        else if (Globals.OnUItype == OnUIType.Combat6)
        {
            BaseUIManager<Battle6UIManager>.Instance.battl6Window.ShowUI();
        }
        else if (Globals.OnUItype == OnUIType.Daily)
        {
            BaseUIManager<DailyDungeonUIManager>.Instance.dailyDungeonWindow.ShowUI();
        }
        else if (Globals.OnUItype == OnUIType.Diary)
        {
            TownUIManager.Instance.townWindow.DiaryButtonClick();
        }
        else if (Globals.OnUItype == OnUIType.GuildBattle)
        {
            BaseUIManager<GuildUIManager>.Instance.guildWindow.ShowWindow(GuildTab.Battle);
        }
        else if (Globals.OnUItype == OnUIType.GuildDungeon)
        {
            BaseUIManager<GuildDungeonUIManager>.Instance.guildDungeonWindow.ShowUI();
        }
        else if (Globals.OnUItype == OnUIType.Shop_Equip)
        {
            TownUIManager.Instance.townWindow.PointShopButtonClick(true);
        }
        else if (Globals.OnUItype == OnUIType.Quest)
        {
            TownUIManager.Instance.townWindow.QuestButtonClick();
        }
        else if (Globals.OnUItype == OnUIType.Summon)
        {
            TownUIManager.Instance.townWindow.SummonButtonClick();
        }
        else if (Globals.OnUItype == OnUIType.Equipment)
        {
            // Equipment and Pet both open the hero window first and then the inventory window.
            TownUIManager.Instance.townWindow.HeroButtonClick();
            BaseUIManager<InventoryUIManager>.Instance.inventoryWindow.ShowWindow();
        }
        else if (Globals.OnUItype == OnUIType.Pet)
        {
            TownUIManager.Instance.townWindow.HeroButtonClick();
            BaseUIManager<InventoryUIManager>.Instance.inventoryWindow.ShowWindow();
        }

        // Any value other than None hides the chat window, including values with no branch above.
        if (Globals.OnUItype != OnUIType.None)
        {
            BaseUIManager<ChatUIManager>.Instance.chatWindow.HideWindow();
        }

        // Cleared so a later load of the town does not reopen the same window.
        Globals.OnUItype = OnUIType.None;
    }

    void Start()
    {



        // Awake already showed the intro popup, so no room is joined.
        if (NonCreateSingleton<GameManager>.Instance.goIntro)
        {
            return;
        }

        // The lobby town and the guild town join different server rooms; any scene other than
        // Lobby_Town_RE takes the guild path.
        if (Extensions.IsCurrentScene("Lobby_Town_RE"))
        {
            // Rejoin path, taken only when the previous scene was not guildtown_RE and
            // MultiManager still holds character data for this user's ID. For example, returning
            // from another scene with cached data sends CombackTownRoom, while arriving from
            // guildtown_RE always enters fresh.
            if (!Extensions.IsBeforeScene("guildtown_RE") && NonCreateSingleton<MultiManager>.Instance.MultiCharDatas != null && NonCreateSingleton<MultiManager>.Instance.MultiCharDatas.ContainsKey(GameDataManager.Instance.userInfo.ID))
            {

                Protocol.CombackTownRoom.Send(null, (isSuccess, sfsObject, code, result) =>
                {
                    if (isSuccess)
                    {
                        // The hero is rebuilt from the cached character data instead of through
                        // CreatHero, so the camera and loading screen are handled here explicitly;
                        // on failure nothing is done.
                        NonCreateSingleton<MultiManager>.Instance.CreateHeroMine(NonCreateSingleton<MultiManager>.Instance.MultiCharDatas[GameDataManager.Instance.userInfo.ID]);

                        NonCreateSingleton<MultiManager>.Instance.GuildTownEnter(sfsObject);

                        TownUIManager.Instance.townWindow.SetActive(true);
                        TownUIManager.Instance.topMenuWindow.SetActive(true);

                        ApplyCamera();

                        TownUIManager.Instance.topMenuWindow.SetProfile();

                        LoadingUIManager.Instance.DestoryUI();
                    }
                });
                return;
            }
            // Fresh entry sends the leader hero ID as the request payload.
            var sfs = SFSObject.NewInstance();
            sfs.PutInt("1", (int)GameDataManager.Instance.userInfo.LeaderID);
            Protocol.EnterTownRoom.Send(sfs, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    // Existing multiplayer characters are cleared before the new hero is spawned;
                    // CreateMyLeaderHero may finish later, after GuildTownEnter, when hero details
                    // must be fetched first.
                    NonCreateSingleton<MultiManager>.Instance.ClearMultiChar();

                    CreateMyLeaderHero();

                    NonCreateSingleton<MultiManager>.Instance.GuildTownEnter(sfsObject);

                    Extensions.CheckTutorialHold();

                    TownUIManager.Instance.townWindow.SetActive(true);
                    TownUIManager.Instance.topMenuWindow.SetActive(true);

                }
            });

        }
        else
        {
            var sfs = SFSObject.NewInstance();
            sfs.PutInt("1", (int)GameDataManager.Instance.userInfo.LeaderID);
            // The send function and its payload are registered with ServerChangeHandler before the
            // first send; no response callback is passed here.
            ServerChangeHandler.SetServerChangeFunc(Protocol.EnterGuildRoom.Send, sfs);
            Protocol.EnterGuildRoom.Send(sfs);

        }

    }

    /// <summary>
    /// Spawns the leader hero at once when its detail data is loaded, otherwise requests the
    /// details and spawns in the callback; both paths then refresh the top-menu profile.
    /// </summary>
    public void CreateMyLeaderHero()
    {
        if (HeroDataHelper.Instance.IsDetailData((int)GameDataManager.Instance.userInfo.LeaderID))
        {
            CreatHero();
            TownUIManager.Instance.topMenuWindow.SetProfile();
        }
        else
        {
            HeroDataHelper.Instance.GetHeroDetailInfo((int)GameDataManager.Instance.userInfo.LeaderID, () =>
            {
                CreatHero();
                TownUIManager.Instance.topMenuWindow.SetProfile();
            });
        }
    }

    public void CreatHero()
    {
        // Returns without spawning if the leader hero is not found, which also leaves the loading
        // screen up and myHeroCont unset.
        Hero hero = HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID);
        if (hero == null) { return; }
        // The prefab comes from the asset bundle named after the hero's bundleID; for example,
        // bundleID 12 loads player12.unity3d.
        GameObject prefab = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(string.Format("player{0}.unity3d", hero.Data.bundleID), hero.GetPrefab());
        GameObject copyHero = Instantiate(prefab, heroRespawnTran.position, heroRespawnTran.rotation) as GameObject;
        // Town heroes are shown at three quarters of prefab scale, so a scale of (1,1,1) becomes
        // (0.75,0.75,0.75).
        copyHero.transform.localScale *= 0.75f;
        PlayerController playerCont = copyHero.GetComponent<PlayerController>();
        // Obstacle avoidance is turned off so this agent does not steer around other agents.
        playerCont.navAgent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.NoObstacleAvoidance;
        playerCont.navAgent.enabled = false;
        playerCont.SetActiveGreenRing(false);
        playerCont.ChangeOutlineWidth(0.008f);
        playerCont.SetActiveNavAgent(true);
        playerCont.SetActiveAI(true);
        playerCont.SetActiveDust(true);
        playerCont.SetActiveSelectCircle(true);

        playerCont.SetAllyType(AllyType.Ally);


        // The MultiController is marked as the local player's unit before the hero is initialised
        // and registered with MultiManager.
        MultiController multiCont = copyHero.GetComponent<MultiController>();
        multiCont.SetMultiUnitType(MultiUnitType.Mine);
        playerCont.InitHero(hero);

        // A town HUD is added at runtime and linked back through townhudCont; it shows the
        // reputation title and a name line built from guild name, nickname, current grade,
        // transcend level and VIP level.
        TownHUDController hudController = copyHero.AddComponent<TownHUDController>();
        hudController.Init(TownHUDType.Player);

        string guildName = string.Format("{0}{1}", LocalizationData.Instance.GetWord(90109), GuildData.Instance.guildInfoData.name);
        hudController.SetTitle((int)GameDataManager.Instance.userInfo.ReputationID);

        hudController.SetName(GuildData.Instance.guildInfoData.name, GameDataManager.Instance.userInfo.NicName, (int)playerCont.hero.curGrade, (int)playerCont.hero.curTranscend, VIPDataHelper.Instance.GetCurVIP().level);
        playerCont.townhudCont = hudController;

        // Assigned before ApplyCamera, which reads myHeroCont.cachedTran.
        myHeroCont = playerCont;

        NonCreateSingleton<MultiManager>.Instance.GuildTownEnterMine(multiCont);

        ApplyCamera();
        LoadingUIManager.Instance.DestoryUI();
    }

    /// <summary>
    /// Chooses camera event 96001 in the lobby town and 96002 elsewhere. Init calls Play_CameraInit
    /// with start values only, while Camera calls Play_CameraRotate from start to end values over
    /// PlayTime. Fixing the target is the inverse of canChangeHeroFocus.
    /// </summary>
    private void ApplyCamera()
    {
        CameraEventInfo dungeonLobbyCameraEvent = null;

        if (Extensions.IsCurrentScene("Lobby_Town_RE"))
        {
            dungeonLobbyCameraEvent = CameraEventData.Instance.EventDic[96001];
        }
        else
        {
            dungeonLobbyCameraEvent = CameraEventData.Instance.EventDic[96002];
        }

        Transform heroTransform = myHeroCont.cachedTran;
        switch (dungeonLobbyCameraEvent.EventType)
        {
            case Script.Data.Enum.E_EventType.Init:
                CameraManager.Instance.SetFixTarget(!dungeonLobbyCameraEvent.canChangeHeroFocus);
                CameraManager.Instance.Play_CameraInit(heroTransform,
                                                        dungeonLobbyCameraEvent.StartDistance,
                                                        dungeonLobbyCameraEvent.StartRotation,
                                                        dungeonLobbyCameraEvent.StartOffset,
                                                        dungeonLobbyCameraEvent.Delay);
                break;
            case Script.Data.Enum.E_EventType.Camera:
                CameraManager.Instance.SetFixTarget(!dungeonLobbyCameraEvent.canChangeHeroFocus);
                CameraManager.Instance.Play_CameraRotate(heroTransform,
                                                          dungeonLobbyCameraEvent.StartDistance,
                                                          dungeonLobbyCameraEvent.StartRotation,
                                                          dungeonLobbyCameraEvent.StartOffset,
                                                          dungeonLobbyCameraEvent.EndDistance,
                                                          dungeonLobbyCameraEvent.EndRotation,
                                                        dungeonLobbyCameraEvent.PlayTime,
                                                        dungeonLobbyCameraEvent.EaseType,
                                                        dungeonLobbyCameraEvent.Delay,
                                                        dungeonLobbyCameraEvent.IsChangePostion);
                break;
        }
        // Runs after either branch, and also for event types that match neither case.
        CameraManager.Instance.ResetCamera(false, true);

    }

    public void StopNPCTalk()
    {
        if (curTalkNPCCont != null)
        {
            curTalkNPCCont.StopNPC();
            curTalkNPCCont = null;
        }
    }

    void OnDestory()
    {

    }

}
