/*
 * Owns the battle scene's UI root. On first access it builds itself from the "Battle UI" prefab,
 * wires up the result, pause and popup windows under it, and survives scene loads. The rest of the
 * class decides where the player goes after a battle. GoTown, GoWorldmap, GoNextStage and GoRedo
 * read the current mode from Extensions.InGameType and from GameManager's stage or dungeonInfo,
 * and check keys, tickets and inventory space. They then either hand off to goTown or goGuildTown,
 * which reset hero state and load a lobby scene, or send a dungeon-enter request with GameStart
 * assigned as the server callback so the next battle map loads.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data;
using Script.Data.Enum;
using SealServerCommon.DataWraper.BattleInfo;
using Sfs2X.Entities.Data;

/// <summary>
/// Singleton MonoBehaviour: the static _instance is set either by Awake or by the Instance getter,
/// and is cleared only by DestroyUI.
/// </summary>
public class BattleUIManager : MonoBehaviour
{
    private static BattleUIManager _instance;

    /// <summary>
    /// Filled by Init from the child named BattleWindow; unlike every other window it is not given
    /// an Init call there.
    /// </summary>
    [HideInInspector]
    public BattleWindow battleWindow;

    [HideInInspector]
    public StageClearWindow stageClearWindow;

    [HideInInspector]
    public StageFailWindow stageFailWindow;

    [HideInInspector]
    public PauseWindow pauseWindow;

    [HideInInspector]
    public FocusWindow focusWindow;

    [HideInInspector]
    public EliteBossTitleWindow eliteBossTitleWindow;

    public UI.InGame.RepeatResultPopup repeatResultPopup { get; set; }

    public DungeonQuestWindow dungeonQuestWindow { get; private set; }

    public OpenworldResultWindow openworldResultWindow { get; private set; }

    public BattleCameraEffect cameraEffectWindow { get; private set; }

    public UI.InGame.BattleRepeatResultPopup battleRepeatResultPopup { get; private set; }

    public DailyRepeatResultPopup dailyRepeatResultPopup { get; private set; }

    private static NetworkManager.OnSFSEvent serverEventHandler;

    public bool isAdventure = true;

    /// <summary>
    /// Reports whether the singleton exists without creating it, so callers can avoid the prefab
    /// instantiation that Instance performs.
    /// </summary>
    public static bool IsInatance
    {
        get
        {
            return _instance != null;
        }
    }

    public static BattleUIManager Instance
    {
        get
        {
            // Builds the UI lazily: the "Battle UI" prefab is added under the NGUI root, the
            // resulting manager is looked up in the scene, its child windows are wired by Init,
            // and its GameObject is kept across scene loads. Later calls return the cached
            // instance until DestroyUI clears it.
            if (_instance == null)
            {
                NGUITools.AddChild(UIBase.UIROOT, UIBase.GetUIPrefab("Battle UI", true));
                _instance = UnityEngine.Object.FindObjectOfType<BattleUIManager>();
                _instance.Init();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    /// <summary>
    /// The first manager to wake becomes the singleton and persists across scenes; any later copy
    /// destroys its own GameObject, so a second Battle UI loaded with a scene does not replace the
    /// live one.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
            return;
        }
        if (this != _instance)
        {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
    }

    /// <summary>
    /// Resolves each window by its exact child name under this transform, so the names must match
    /// the prefab hierarchy. All lookups finish before any Init call, so every field is assigned
    /// before any window initialises.
    /// </summary>
    public void Init()
    {
        this.battleWindow = base.transform.Find("BattleWindow").GetComponent<BattleWindow>();
        this.stageClearWindow = base.transform.Find("StageClearWindow").GetComponent<StageClearWindow>();
        this.stageFailWindow = base.transform.Find("StageFailWindow").GetComponent<StageFailWindow>();
        this.pauseWindow = base.transform.Find("PauseWindow").GetComponent<PauseWindow>();
        this.focusWindow = base.transform.Find("FocusWindow").GetComponent<FocusWindow>();
        this.eliteBossTitleWindow = base.transform.Find("EliteBossTitleWindow").GetComponent<EliteBossTitleWindow>();
        this.repeatResultPopup = base.transform.Find("RepeatResultPopup").GetComponent<UI.InGame.RepeatResultPopup>();
        this.dungeonQuestWindow = base.transform.Find("DungeonQuestWindow").GetComponent<DungeonQuestWindow>();
        this.openworldResultWindow = base.transform.Find("OpenworldResultWindow").GetComponent<OpenworldResultWindow>();
        this.cameraEffectWindow = base.transform.Find("CameraEffect").GetComponent<BattleCameraEffect>();
        this.battleRepeatResultPopup = base.transform.Find("BattleRepeatResultPopup").GetComponent<UI.InGame.BattleRepeatResultPopup>();
        this.dailyRepeatResultPopup = base.transform.Find("DailyRepeatResultPopup").GetComponent<DailyRepeatResultPopup>();
        this.stageClearWindow.Init();
        this.stageFailWindow.Init();
        this.pauseWindow.Init();
        this.focusWindow.Init();
        this.eliteBossTitleWindow.Init();
        this.repeatResultPopup.Init();
        this.dungeonQuestWindow.Init();
        this.openworldResultWindow.Init();
        this.cameraEffectWindow.Init();
        this.battleRepeatResultPopup.Init();
        this.dailyRepeatResultPopup.Init();
    }

    /// <summary>
    /// Leaves battle for the town lobby. Hero stats are reset, pause is cleared and time scale
    /// restored to 1, player AI and movement are stopped, and uiType is stored in Globals.OnUItype
    /// so it is in place when the lobby scene loads.
    /// </summary>
    public void goTown(OnUIType uiType = OnUIType.None)
    {
        NonCreateSingleton<HeroManager>.Instance.ResetStat();
        Globals.isPause = false;
        Extensions.ChangeTimeScale(1f, false);
        NonCreateSingleton<HeroManager>.Instance.AllPlayerAI(false);
        NonCreateSingleton<HeroManager>.Instance.HeroMoveStop();
        Globals.OnUItype = uiType;
        LoadingManager.Load("Lobby_Town_RE", LoaingType.Basic, null);
        // The town flag is set only after the load has been requested; goGuildTown never sets it.
        Globals.isTown = true;
    }

    /// <summary>
    /// This does the same cleanup as goTown, but it leaves Globals.isTown untouched.
    /// </summary>
    public void goGuildTown(OnUIType uiType)
    {
        NonCreateSingleton<HeroManager>.Instance.ResetStat();
        Globals.isPause = false;
        Extensions.ChangeTimeScale(1f, false);
        NonCreateSingleton<HeroManager>.Instance.AllPlayerAI(false);
        NonCreateSingleton<HeroManager>.Instance.HeroMoveStop();
        Globals.OnUItype = uiType;
        LoadingManager.Load("guildtown_RE", LoaingType.Basic, null);
    }

    /// <summary>
    /// Clearing the static reference first means the next Instance access builds a fresh UI instead
    /// of returning the destroyed one.
    /// </summary>
    public void DestroyUI()
    {
        _instance = null;
        UnityEngine.Object.Destroy(base.gameObject);
    }

    /// <summary>
    /// Returns the go-to-town button on the stage clear window, with its world position and local
    /// scale in the out parameters; Stage mode uses Button4 and every other mode uses Button3.
    /// </summary>
    public GameObject GetSelectIcon(SelectIconType sit, out Vector3 pos, out Vector3 localScale)
    {
        GameObject gameObject = null;
        if (sit == SelectIconType.UI_Town)
        {
            if (Extensions.InGameType == E_InGameType.Stage)
            {
                gameObject = base.transform.Find("StageClearWindow/Back_Window/Back_Button/Button4/0").gameObject;
            }
            else
            {
                gameObject = base.transform.Find("StageClearWindow/Back_Window/Back_Button/Button3/0").gameObject;
            }
        }
        pos = gameObject.transform.position;
        localScale = gameObject.transform.localScale;
        return gameObject;
    }

    /// <summary>
    /// Parameterless wrappers: GoTown opens the lobby with no UI preset, and GoQuest opens it with
    /// OnUIType.Quest.
    /// </summary>
    public void GoTown()
    {
        this.GoTown(OnUIType.None);
    }

    public void GoQuest()
    {
        this.GoTown(OnUIType.Quest);
    }

    /// <summary>
    /// Chooses between the main town and the guild town after a battle. In a multiplayer dungeon
    /// the player must first leave the room on the server, so the choice is made in the reply
    /// callback; a failed reply leaves the player where they are.
    /// </summary>
    public void GoTown(OnUIType type)
    {
        if (Globals.IsMultiDungeon)
        {
            // Cleared before the leave request is sent, whether or not that request succeeds.
            NonCreateSingleton<MultiManager>.Instance.isInOpenWorld = false;
            Protocol.OutDungeonRoomUser.Send(null, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
            {
                if (!isSuccess)
                {
                    return;
                }
                if (NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType == E_InGameType.PVPFriendly)
                {
                    if (Globals.friendBattleInGuildTown)
                    {
                        goTown(type);
                        return;
                    }
                    goGuildTown(type);
                    return;
                }
                // In this multiplayer path guild battles and guild dungeons always go to the guild
                // town; the single-player path below also checks friendBattleInGuildTown and
                // GuildData.isExit.
                if (NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType == E_InGameType.GuildBattle || NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType == E_InGameType.GuildDungeon)
                {
                    goGuildTown(type);
                    return;
                }
                goTown(type);
            });
            return;
        }
        // Single-player path: any automatic stage repeat is stopped before leaving.
        NonCreateSingleton<GameManager>.Instance.StopStageRepeat(false, GameManager.AutoRepeatStopType.None);
        if (NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType == E_InGameType.PVPFriendly)
        {
            if (Globals.friendBattleInGuildTown)
            {
                goTown(type);
                return;
            }
            goGuildTown(type);
            return;
        }
        else if (NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType == E_InGameType.GuildBattle || NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType == E_InGameType.GuildDungeon)
        {
            // Either flag sends the player to the main town; for example, a set isExit routes a
            // guild dungeon exit to goTown rather than goGuildTown.
            if (Globals.friendBattleInGuildTown || GuildData.Instance.isExit.Value)
            {
                goTown(type);
                return;
            }
            goGuildTown(type);
            return;
        }
        goTown(type);
    }

    /// <summary>
    /// Returns to the mode's own lobby screen. Stage battles open the lobby at the next stage when
    /// StageDataHelper reports a first clear, and at the world map otherwise. Other modes go
    /// through the per-mode helpers below; a type with no case here, such as PVPFriendly, stops the
    /// repeat but loads nothing.
    /// </summary>
    public void GoWorldmap()
    {
        NonCreateSingleton<GameManager>.Instance.StopStageRepeat(false, GameManager.AutoRepeatStopType.None);
        if (Extensions.InGameType == E_InGameType.Stage)
        {
            if (StageDataHelper.Instance.isFirstClear)
            {
                this.goTown(OnUIType.NextStage);
                return;
            }
            this.goTown(OnUIType.WorldMap);
            return;
        }
        else
        {
            switch (NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType)
            {
                case E_InGameType.InfiniteTower:
                    this.GoInfinity();
                    break;
                case E_InGameType.Weekly:
                    this.GoWeek();
                    break;
                case E_InGameType.PVP_3v3:
                    this.GoCombat3();
                    break;
                case E_InGameType.PVP_5v5:
                    this.GoCombat6();
                    break;
                case E_InGameType.Siege:
                    this.GoSiege();
                    break;
                case E_InGameType.Daily:
                    this.GoInstant();
                    break;
                case E_InGameType.WorldBoss:
                    this.GoWorldBoss();
                    break;
                case E_InGameType.GuildBattle:
                    this.GoGuildBattle();
                    break;
                case E_InGameType.GuildDungeon:
                    this.GoGuildDungeon();
                    break;
            }
            return;
        }
    }

    /// <summary>
    /// Starts the following content without returning to town. For a stage, the next stage's
    /// chapter list is loaded first and every check runs in its completion callback. Any failed
    /// check falls back to GoWorldmap.
    /// </summary>
    public void GoNextStage()
    {
        if (Extensions.InGameType == E_InGameType.Stage)
        {
            NonCreateSingleton<GameManager>.Instance.StopStageRepeat(false, GameManager.AutoRepeatStopType.None);
            Stage nextStage = StageDataHelper.Instance.GetStageByID(NonCreateSingleton<GameManager>.Instance.stage.NextStage);
            StageDataHelper.Instance.SetChapterStageList(nextStage.balance, nextStage.chapterNum, 1, () =>
            {
                // Hell stages are gated only by team fight point: for example, 9000 against a
                // recommended 10000 shows a message and returns. Other stages are gated by a clear
                // cap, where a maxClearCount of 0 means no cap.
                if (nextStage.balance == BalanceType.Hell)
                {
                    if (GameDataManager.Instance.userInfo.TeamFightPoint < nextStage.recommendFightPoint)
                    {
                        BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85417);
                        this.GoWorldmap();
                        return;
                    }
                }
                else if (nextStage.maxClearCount > 0 && nextStage.ClearNum >= nextStage.maxClearCount)
                {
                    this.GoWorldmap();
                    return;
                }
                if (NonCreateSingleton<GameKeyManager>.Instance.GetKeyPoint() < NonCreateSingleton<GameManager>.Instance.stage.Ticket)
                {
                    Globals.isNotEnoughKey = true;
                    this.GoWorldmap();
                    return;
                }
                // Entry needs free inventory room for at least one hero and one piece of
                // equipment.
                if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Hero, 1, false) || !GameDataManager.Instance.CheckInvenSpace(RewardDataType.Equipment, 1, false))
                {
                    this.GoWorldmap();
                    return;
                }
                // The next stage is stored and saved only after all checks pass, so a rejected
                // attempt leaves GameManager on the stage just played.
                int nextStageId = NonCreateSingleton<GameManager>.Instance.stage.NextStage;
                NonCreateSingleton<GameManager>.Instance.stage = StageDataHelper.Instance.GetStageByID(nextStageId);
                NonCreateSingleton<GameManager>.Instance.SaveStage();
                // GameStart is assigned before the enter request is sent, so it is already in
                // place when the server's reply is handled.
                Protocol.ServerCallbackEvent = GameStart;
                NonCreateSingleton<GameManager>.Instance.SendEnterDungeon(E_InGameType.Stage, NonCreateSingleton<GameManager>.Instance.stage.ID, -1);
            });
            return;
        }
        // Any non-stage mode is handled here as the infinite tower. dungeonInfo advances to the
        // floor keyed Level + 1, for example from the entry for 7 to the entry for 8, and this
        // happens before the checks below.
        NonCreateSingleton<GameManager>.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInfiniteDic[NonCreateSingleton<GameManager>.Instance.dungeonInfo.Level + 1];
        if (NonCreateSingleton<GameKeyManager>.Instance.GetHonorPoint() < NonCreateSingleton<GameManager>.Instance.dungeonInfo.Ticket)
        {
            Globals.isNotEnoughKey = true;
            this.GoInfinity();
            return;
        }
        Reward reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.InfinityTower, NonCreateSingleton<GameManager>.Instance.dungeonInfo.ID, 0);
        // If the floor's reward would not fit, the method just returns and the current screen
        // stays.
        if (!reward.CheckInvenSpace())
        {
            return;
        }
        Protocol.ServerCallbackEvent = GameStart;
        // The monster group index is Group minus one, for example Group 3 sets index 2, and it is
        // set before the enter request goes out.
        MonsterGroupType.index = NonCreateSingleton<GameManager>.Instance.dungeonInfo.Group - 1;
        NonCreateSingleton<GameManager>.Instance.SendEnterDungeon(E_InGameType.InfiniteTower, NonCreateSingleton<GameManager>.Instance.dungeonInfo.ID, -1);
    }

    /// <summary>
    /// Replays the same content. The PVP check reads the mode from dungeonInfo, while the Stage and
    /// Daily branches use Extensions.InGameType. Each failed check falls back to GoWorldmap, and
    /// the key and ticket cases also set Globals.isNotEnoughKey.
    /// </summary>
    public void GoRedo()
    {
        E_InGameType inGameType = NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType;
        if (Extensions.InGameType == E_InGameType.Stage)
        {
            // Any nonzero code from IsEnterDungeon(1) aborts the replay; only 0 lets it continue.
            if (NonCreateSingleton<GameManager>.Instance.stage.IsEnterDungeon(1) != 0)
            {
                this.GoWorldmap();
                return;
            }
            if (NonCreateSingleton<GameKeyManager>.Instance.GetKeyPoint() < NonCreateSingleton<GameManager>.Instance.stage.Ticket)
            {
                Globals.isNotEnoughKey = true;
                this.GoWorldmap();
                return;
            }
            if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Hero, 1, false) || !GameDataManager.Instance.CheckInvenSpace(RewardDataType.Equipment, 1, false))
            {
                this.GoWorldmap();
                return;
            }
            // Unlike GoNextStage, the current stage is kept and saved again before the same enter
            // request.
            NonCreateSingleton<GameManager>.Instance.SaveStage();
            Protocol.ServerCallbackEvent = GameStart;
            NonCreateSingleton<GameManager>.Instance.SendEnterDungeon(E_InGameType.Stage, NonCreateSingleton<GameManager>.Instance.stage.ID, -1);
            return;
        }
        else
        {
            // 3v3 PVP replays by asking the server for a new opponent instead of entering a
            // dungeon. It needs at least one battle ticket, and the reply opens the battle start
            // popup rather than loading a map.
            if (inGameType == E_InGameType.PVP_3v3)
            {
                if (NonCreateSingleton<GameKeyManager>.Instance.battleTicket < 1)
                {
                    Globals.isNotEnoughKey = true;
                    this.GoWorldmap();
                    return;
                }
                SFSObject sfsobject = SFSObject.NewInstance();
                sfsobject.PutByte("1", 6);
                Protocol.StartPVPBattle.Send(sfsobject, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
                {
                    if (!isSuccess)
                    {
                        return;
                    }
                    // The reply is read by fixed keys: optional "c" holds a random index, "1" the
                    // enemy point, "2" the enemy's user data, optional "4" the team buffs, and "3"
                    // an update to apply.
                    if (sfsObject.ContainsKey("c"))
                    {
                        NonCreateSingleton<GameManager>.Instance.randomIndex = sfsObject.GetInt("c");
                    }
                    ISFSObject enemyPointObject = sfsObject.GetSFSObject("1");
                    int enemyPoint = enemyPointObject.GetInt("1");
                    PVPUserDataObject pvpuserDataObject = new PVPUserDataObject();
                    ((SealServerCommon.util.DataObjectBase)pvpuserDataObject).Parse(sfsObject.GetSFSObject("2"));
                    // Both buff slots are reset to buff 0 at level 1 first, so a reply without
                    // "4", or with fewer entries, does not keep the previous opponent's buffs.
                    for (int i = 0; i < 2; i++)
                    {
                        GameDataManager.Instance.enemyUser.teamBuff[i] = 0;
                        GameDataManager.Instance.enemyUser.teamBuffLevel[i] = 1;
                    }
                    if (sfsObject.ContainsKey("4"))
                    {
                        ISFSArray sfsarray = sfsObject.GetSFSArray("4");
                        for (int j = 0; j < sfsarray.Count; j++)
                        {
                            ISFSObject teamBuffObject = sfsarray.GetSFSObject(j);
                            GameDataManager.Instance.enemyUser.teamBuff[j] = teamBuffObject.GetInt("1");
                            int[] teamBuffLevel = GameDataManager.Instance.enemyUser.teamBuffLevel;
                            int num = j;
                            int num2;
                            // A buff entry without a level byte counts as level 1.
                            if (teamBuffObject.ContainsKey("2"))
                            {
                                num2 = (int)teamBuffObject.GetByte("2");
                            }
                            else
                            {
                                num2 = 1;
                            }
                            teamBuffLevel[num] = num2;
                        }
                    }
                    GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("3"), false);
                    gameUpdateData.Renew(false);
                    GameDataManager.Instance.enemyUser.SetPvPUser(pvpuserDataObject);
                    GameDataManager.Instance.SetEnemyPoint(enemyPoint);
                    BaseUIManager<PopupUIManager>.Instance.battleStartPopup.ShowWindow(GameDataManager.Instance.myBattlePoint, enemyPoint);
                });
                return;
            }
            // Other non-Daily modes are paid for with honor points. A set resetDaily flag also
            // aborts the replay, and it is cleared here so it aborts only once.
            if (Extensions.InGameType != E_InGameType.Daily)
            {
                DungeonInfo dungeonInfo = NonCreateSingleton<GameManager>.Instance.dungeonInfo;
                if (NonCreateSingleton<GameKeyManager>.Instance.GetHonorPoint() < dungeonInfo.Ticket || NonCreateSingleton<GameManager>.Instance.resetDaily)
                {
                    NonCreateSingleton<GameManager>.Instance.resetDaily = false;
                    Globals.isNotEnoughKey = true;
                    this.GoWorldmap();
                    return;
                }
                Protocol.ServerCallbackEvent = GameStart;
                NonCreateSingleton<GameManager>.Instance.SendEnterDungeon(Extensions.InGameType, dungeonInfo.ID, -1);
                return;
            }
            else
            {
                // Daily mode is paid for with an item: the player must hold Ticket units of the
                // item at ticketIndex.
                DungeonInfo dungeonInfo2 = NonCreateSingleton<GameManager>.Instance.dungeonInfo;
                if (!GameDataManager.Instance.HaveItemCount(dungeonInfo2.ticketIndex, dungeonInfo2.Ticket))
                {
                    Globals.isNotEnoughKey = true;
                    this.GoWorldmap();
                    return;
                }
                Protocol.ServerCallbackEvent = GameStart;
                NonCreateSingleton<GameManager>.Instance.SendEnterDungeon(Extensions.InGameType, dungeonInfo2.ID, -1);
            }
        }
    }

    /// <summary>
    /// Loads the battle scene for the entered content. Stages map to a scene named by chapter, for
    /// example chapterNum 4 gives "Chapter4"; every other mode uses the map named in dungeonInfo.
    /// </summary>
    private void GameStart()
    {
        if (Extensions.InGameType == E_InGameType.Stage)
        {
            string levelName = string.Format("Chapter{0}", NonCreateSingleton<GameManager>.Instance.stage.chapterNum);
            LoadingManager.Load(levelName, LoaingType.Basic, null);
            return;
        }
        LoadingManager.Load(NonCreateSingleton<GameManager>.Instance.dungeonInfo.Map, LoaingType.Basic, null);
    }

    /// <summary>
    /// Each helper reopens the lobby on its mode's UI; only the guild helpers may go to the guild
    /// town instead.
    /// </summary>
    private void GoInfinity()
    {
        this.goTown(OnUIType.Infinity);
    }

    private void GoWeek()
    {
        this.goTown(OnUIType.Week);
    }

    private void GoCombat3()
    {
        this.goTown(OnUIType.Combat3);
    }

    private void GoCombat6()
    {
        this.goTown(OnUIType.Combat6);
    }

    private void GoSiege()
    {
        this.goTown(OnUIType.Siege);
    }

    private void GoInstant()
    {
        this.goTown(OnUIType.Daily);
    }

    private void GoWorldBoss()
    {
        this.goTown(OnUIType.WorldBoss);
    }

    private void GoGuildBattle()
    {
        this.goGuildTown(OnUIType.GuildBattle);
    }

    /// <summary>
    /// Goes to the main town when Globals.friendBattleInGuildTown is set and to the guild town
    /// otherwise, the same rule GoTown applies to friendly PVP.
    /// </summary>
    private void GoGuildDungeon()
    {
        if (Globals.friendBattleInGuildTown)
        {
            this.goTown(OnUIType.GuildDungeon);
            return;
        }
        this.goGuildTown(OnUIType.GuildDungeon);
    }
}
