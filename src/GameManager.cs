/*
 * Serves as the scene-wide hub that links battle timing, preview rendering, repeat-battle
 * bookkeeping, multiplayer dungeon state, timed shop and boss windows, and server result handling.
 * A battle usually runs SendEnterDungeon first, which stores randomIndex and friend data. Timing
 * then runs through SetGameStartTime, the pause pair and SetGameEndTime, and ProcessInGameEnd
 * stops the field. One of the SendEnd methods then stores gameResultData and hands off to
 * ProcessDungeonResult, which updates stage progress and opens the result window. Preview methods
 * spawn bundle prefabs on dedicated layers and share renderObj and seatRender, so each new render
 * replaces the last. The secret shop and world boss states are driven by coroutines that wait and
 * then re-run their Invaildate method, which schedules the next wait.
 */
using Script.Data;
using System;
using Prime31;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Com.LantaRa;
using UnityEngine.AI;
using UnityEngine.UI;
using System.Collections;
using Sfs2X.Entities.Data;
using Script.Data.Enum;
using System.Collections.Generic;
using SealServerCommon.DataWraper.SystemData;
using CodeStage.AntiCheat.ObscuredTypes;
using UniRx;

public class GameManager : NonCreateSingleton<GameManager>
{
    /// <summary>
    /// Reason a repeat battle was stopped; StopStageRepeat stores it in repeatStopType for the
    /// result popup, and None is used when no reason is given.
    /// </summary>
    public enum AutoRepeatStopType
    {
        None,
        NotHaveKey,         // 키 개수 모자람
        NotHaveCount,       // 횟수 모자람
        NotHaveTicket,
        NotHaveEquipInven,  // 장비 인벤 부족
        NotHaveHeroInven,   // 영웅 인벤 부족
    }

    /// <summary>
    /// Server-supplied content flags; SetUpdateContents converts the raw ints into these values and
    /// IsOpenContent tests membership.
    /// </summary>
    public enum ContentsType
    {
        UpgradeSkill    = 1,    //스킬강화
        UpgradeClass    = 2,    //직업강화
        UpgradeElement  = 3,    //원소강화
        GuildBattle     = 4,    //길드전
        Siege           = 5,    //공성전
    }

    #region PRIVATE_VARIABLES
    /// <summary>
    /// Time.time when the stage began; ReleaseTimePause pushes it forward by the paused span so
    /// elapsed time excludes pauses.
    /// </summary>
    private float StageStartTime;
    private float StageEndTime;

    private Camera renderCamera;
    private Camera seatRenderCamera;
    private Camera _mainCamera;
    private UIFont _uiFont;

    /// <summary>
    /// While true, GetGameCurTime freezes at pauseStartTime instead of following Time.time.
    /// </summary>
    private bool timePause = false; // 일시정지
    private float pauseStartTime = 0f;

    /// <summary>
    /// Motion controller of the hero last shown by RenderHero; the skill and win motion methods
    /// call into it.
    /// </summary>
    private MotionController motionCont;

    private bool isback = false;
    /// <summary>
    /// Back-button actions in last-in, first-out order; created lazily by AddUI, so it stays null
    /// until the first registration.
    /// </summary>
    private Stack<Action> UIStack;

    // secretshop
    private DateTime[] secretOpenTime = new DateTime[2];
    /// <summary>
    /// Two daily secret shop windows, slot 0 and slot 1, each closing a configured number of
    /// minutes after its opening hour; SetSecretData fills the open and close arrays together.
    /// </summary>
    private DateTime[] secretCloseTime = new DateTime[2];

    // worldboss
    private DateTime[] worldBossOpenTime = new DateTime[2];
    private DateTime[] worldBossCloseTime = new DateTime[2];

    // contents update
    private List<ContentsType> UpdateContents;

    // packages
    private List<int> completeSpoonReward;

    /// <summary>
    /// One entry per guild dungeon wave holding that wave's own damage, appended by
    /// SendGuildDungeonDamage; it is stored as ObscuredLong so the value is masked in memory.
    /// </summary>
    private List<ObscuredLong> guildDungeonScore = new List<ObscuredLong>();
    #endregion

    #region PUBLIC_VARIABLES
    /// <summary>
    /// Read by RenewHeroEquipEffect, which acts only while this equals Lobby_Town_RE.
    /// </summary>
    public SceneType CurrentScene;                                              // 현재 씬 상태

	public string GameVersion = "1.0.0";		// 게임버전
    public E_GameType GameType = E_GameType.Stage;                              // 스테이지or던전
    public Stage stage;                                                         // 스테이지 진입시 스테이지 정보
    public DungeonInfo dungeonInfo;                                             // 던전 진입시 던전 정보
    public SealServerCommon.DataWraper.SystemData.ClearStageRewardDataObject clearStageReward;
	public GameDataManager gamedata;
    public bool goIntro = false;

    public GameObject renderObj;

    public Camera seatCamera;                                                   // 좌석 씬 클라이언트용 자리 카메라
    public GameObject[] seatRender;                                             // 좌석 씬 영웅 출력 오브젝트
    public GameObject seatPetrenderObj;                                         // 좌석 씬 펫 출력 오브젝트

    public Monster raidBoss;
    public float raidBossFirstHp;
    public DamageController raidDamageCont;

    // 저장된 스테이지 정보
    public bool isSaveStage = false;
    public int chapterNum;
    public int stageNum;
    public int balance;

    // 저장된 퀘스트 정보
    public bool resetDaily = false;
    public bool resetWeek = false;

    // 비밀상점
    public bool isOpenSecretShop = false;
    public DateTime endTime;
    public int buyCount;
    
    // 월드보스
    public bool isSkillCamera {
        // True for stages and whenever no dungeon info is set; only a dungeon with info defers to
        // that dungeon's own isSkillCamera flag.
        get {
            if (GameType == E_GameType.Stage) {
                return true;
            } else if (GameType == E_GameType.Dungeon && dungeonInfo != null) {
                return dungeonInfo.isSkillCamera;
            } else {
                return true;
            }
        }
    }
    /// <summary>
    /// Time left until endTime, recomputed every frame by C_UpdateSecretShop while the shop is
    /// open.
    /// </summary>
    public TimeSpan remainTime;
    public bool OnWorldBoss = false;
    /// <summary>
    /// Accumulated world boss damage, truncated to int when SendEndWorldBoss reports it.
    /// </summary>
    public ObscuredFloat totalWorldbossDamage;
    /// <summary>
    /// Index into RandomTableDataHelper.randomArr, set from key "c" of the enter-dungeon reply;
    /// each end request sends the table value at this index as "r".
    /// </summary>
    public ObscuredInt randomIndex = 0;

    public ChallengeModeInfo challengeModeInfo;
    /// <summary>
    /// Keyed by daily dungeon flag (1, 2 and 4), filled by LoadDailyDungeonData.
    /// </summary>
    public Dictionary<byte, DailyDungeonData> dailyDungeonData;
    
    // 컨텐츠 오픈
    public bool UseBattleZone {
        // True only when the global in-game type is OpenWorld.
        get { return Extensions.InGameType == E_InGameType.OpenWorld; }
    }
    /// <summary>
    /// Reward and update payload from the last end request; set to null when the reply carries
    /// none, and ProcessDungeonResult calls Renew on it when present.
    /// </summary>
    public GameUpdateData gameResultData { get; private set; }
    public HeroSimpleData friendData { get; set; }
    /// <summary>
    /// Equipment of the friend hero from key "3" of the enter-dungeon reply; null when the reply
    /// has no such key.
    /// </summary>
    public EquipSimpleData[] friendEquipData { get; private set; }
    /// <summary>
    /// Event URL from key "2" of the exit-dungeon reply, or empty; CheckNextRepeat ends stage
    /// repeats while it is non-empty.
    /// </summary>
    public string crossEventUrl { get; private set; }

    /// <summary>
    /// Set from key "2" of the payload reply in GetPayload, only when that key is present.
    /// </summary>
    public bool bIsRubyEvent = false;

    public RewardSimpleData[] rewards = new RewardSimpleData[4];

    /// <summary>
    /// Three-seat layout: slots 0 to 2 form a shallow arc, and slots 3 and 4 sit at the origin so
    /// the array has the same length as the other layouts.
    /// </summary>
    private Vector3[] renderSpon = new Vector3[5]{
        new Vector3(-2.9f, 0, -0.75f),
        new Vector3(0f, 0, -1.4f),
        new Vector3(2.9f, 0, -0.75f),
        Vector3.zero, Vector3.zero };

    /// <summary>
    /// Five-seat arc used by RenderHeroSeat5, symmetric around x = 0 with the middle seat furthest
    /// back at z = -3.7.
    /// </summary>
    private Vector3[] renderSpon5 = new Vector3[5] {
        new Vector3(-3.6f, 0f, -1f),
        new Vector3(-1.8f, 0f, -2.6f),
        new Vector3(0f, 0f, -3.7f),
        new Vector3(1.8f, 0f, -2.6f),
        new Vector3(3.6f, 0f ,-1f) };

    /// <summary>
    /// Four-slot straight line used by RenderHeroParty, lowered to y = -0.48; slot 4 is the origin.
    /// </summary>
    private Vector3[] renderSponParty = new Vector3[5]{
        new Vector3(-3.4f, -0.48f, 0f),
        new Vector3(-1.14f, -0.48f, 0f),
        new Vector3(1.14f, -0.48f, 0f),
        new Vector3(3.4f, -0.48f, 0f),
        Vector3.zero};
    #endregion

    #region PUBLIC_PROPERTIES
    /// <summary>
    /// Needs stage to be set for stages and dungeonInfo for any other game type, otherwise the read
    /// throws a null reference.
    /// </summary>
    public int DungeonIndex
	{
		get{
			if(GameType == E_GameType.Stage){
				return stage.ID;
			}else{
				return dungeonInfo.ID;
			}
		}
	}
	/// <summary>
	/// Stage games always report Stage; every other type reads the dungeon's own in-game type, so
	/// dungeonInfo must be set.
	/// </summary>
	public E_InGameType IngameType
	{
		get
		{
			if (GameType == E_GameType.Stage) {
				return E_InGameType.Stage;
			}
			else {
				return dungeonInfo.IngameType;
			}
		}
	}
	
	#endregion

	#region MONO_BEHAVIOUR_METHODS
	/// <summary>
	/// Finds the preview cameras among this object's children by name; Find returns null when a
	/// child is missing, so the GetComponent call would then throw.
	/// </summary>
	void Awake()
	{
		if (renderCamera == null) {
			renderCamera = transform.Find("Camera").GetComponent<Camera>();
		}

		if (seatRenderCamera == null) {
			seatRenderCamera = transform.Find("SeatCamera").GetComponent<Camera>();
		}

		gamedata = GameDataManager.Instance;
	}

	#endregion

	#region PUBLIC_METHODS

	/// <summary>
	/// Caches Camera.main; a destroyed camera compares equal to null in Unity, so the lookup runs
	/// again after a scene change.
	/// </summary>
	public Camera mainCamera {
		get {
			if (_mainCamera == null) {
				_mainCamera = Camera.main;
			}
			return _mainCamera;
		}
	}

	/// <summary>
	/// Loads the font from Resources only on the first call and returns the cached instance
	/// afterwards.
	/// </summary>
	public UIFont GetUIFont() {
		if (_uiFont == null) {
			_uiFont = Resources.Load("Font/Font NanumGothic", typeof(UIFont)) as UIFont;
		}
		return _uiFont;
	}

    /// <summary>
    /// Also clears isTimerCompleted so the next SetGameEndTime records a fresh end time.
    /// </summary>
    public void SetGameStartTime() {
        isTimerCompleted = false;
        StageStartTime = Time.time;
    }

    /// <summary>
    /// Latch set by SetGameEndTime so only the first end call of a battle records StageEndTime.
    /// </summary>
    public bool isTimerCompleted = false;

    /// <summary>
    /// Calls after the first are ignored until SetGameStartTime clears the latch, which keeps the
    /// recorded play time stable when several end paths fire.
    /// </summary>
    public void SetGameEndTime()
    {
        if (isTimerCompleted) {
            return;
        }
        isTimerCompleted = true;
        StageEndTime = Time.time;
    }

    /// <summary>
    /// Tears down the multiplayer and hero state, then reloads the intro scene.
    /// </summary>
    public void GoIntro() {
        NonCreateSingleton<MultiManager>.Instance.ClearMultiChar();
        NonCreateSingleton<MultiManager>.Instance.GuildTownExit();
        NonCreateSingleton<LoginManager>.Instance.LoginState = LoginManager.E_LoginState.None;

        // Restores normal speed in case a pause or speed change left the time scale at another
        // value before the scene switch.
        Time.timeScale = 1.0f;
        NonCreateSingleton<HeroManager>.Instance.AllPlayerAI(false);
        NonCreateSingleton<HeroManager>.Instance.HeroMoveStop();

        // Destroys the shared UI root so the intro scene builds its UI from scratch.
        Destroy(UIBase.UIROOT);

        LoadingManager.Load("Intro");
    }

    /// <summary>
    /// Must be paired with ReleaseTimePause; the pair shifts the start time so pauses don't count
    /// as play time.
    /// </summary>
    public void ApplyTimePause()
    {
        pauseStartTime = Time.time;
        timePause = true;
    }

    public void ReleaseTimePause()
    {
        // Shifts the start by the paused span. Example: start 10 s, pause at 40 s, release at 55 s
        // gives start 25 s, so at 60 s the elapsed time reads 35 s. Calling this without a prior
        // ApplyTimePause reuses a stale pauseStartTime.
        StageStartTime += Time.time - pauseStartTime;
        timePause = false;
    }

    /// <summary>
    /// Whole seconds since start, truncated; while paused it stays frozen at the value from the
    /// moment the pause began.
    /// </summary>
    public int GetGameCurTime()
    {
        if (timePause) {
            return (int)(pauseStartTime - StageStartTime);
        } else {
            return (int)(Time.time - StageStartTime);
        }
    }

    /// <summary>
    /// Uses the start time after any pause shifts, so paused spans are excluded; it is only
    /// meaningful after SetGameEndTime.
    /// </summary>
    public int GetGamePlayTime()
    {
        return (int)(StageEndTime - StageStartTime);
    }

    /// <summary>
    /// Star rank from 1 to 3: the base is 1, plus 1 if no non-friend hero died, plus 1 if play time
    /// is under stage.StageTime. Example: StageTime 120, play time 95, one own hero dead gives 1 +
    /// 0 + 1 = 2.
    /// </summary>
    public int GetStageResult()
    {
        int result = 1;
        float time = stage.StageTime;

        int heroDieNum = 0;
        for (int i = 0; i < NonCreateSingleton<HeroManager>.Instance.playerList.Count; i++) {
            // Friend heroes are excluded, so a dead borrowed hero never costs a star.
            if (NonCreateSingleton<HeroManager>.Instance.playerList[i].IsDie && !NonCreateSingleton<HeroManager>.Instance.playerList[i].IsFriend) {
                heroDieNum++;
            }
        }

        if (heroDieNum == 0) {
            result++;
        }
        // The comparison is strict, so finishing exactly at StageTime earns no time star.
        result += (time > GetGamePlayTime()) ? 1 : 0;

        return result;
    }

    /// <summary>
    /// Plays the opening camera event for the current stage or dungeon, or restores the saved
    /// open-world camera after a scene change.
    /// </summary>
    public void CameraInit() {
        if (GameType == E_GameType.Stage) {
            if(stage != null){
                // 스테이지 시작 카메라 연출
                if (Globals.isUITutorial && Globals.curTutorialPart == UITutorialPart.Adventure_Mode_2) {
                    // During this tutorial part a fixed camera event id replaces the stage's own
                    // opening event.
                    NonCreateSingleton<CameraEventManager>.Instance.GameEvent(new List<int>() { 94719 });
                } else {
                    NonCreateSingleton<CameraEventManager>.Instance.GameEvent(new List<int>() { stage.CameraInit });
                }
            }

            // Runs for stage games even when stage is null, so the camera is reset either way.
            CameraManager.Instance.ResetCamera(false,true);
        } else if (GameType == E_GameType.Dungeon && dungeonInfo != null) {
            // Set by SaveOpenWorldCameraWhenSceneChange, so the player keeps the same view across
            // open-world scene loads instead of seeing the opening event.
            if (sceneChangeInOpenWorld) {
                LoadOpenWorldCameraWhenSceneChange();
            } else {
                NonCreateSingleton<CameraEventManager>.Instance.GameEvent(new List<int>() { dungeonInfo.CameraInit });
            }
        }
    }

    /// <summary>
    /// Plays the ending camera event from whichever of stage or dungeonInfo matches the game type;
    /// other types play nothing.
    /// </summary>
    public void CameraEnding() {
        if (GameType == E_GameType.Stage) {
            NonCreateSingleton<CameraEventManager>.Instance.GameEvent(new List<int>() { stage.CameraEnding});
        } else if (GameType == E_GameType.Dungeon) {
            NonCreateSingleton<CameraEventManager>.Instance.GameEvent(new List<int>() { dungeonInfo.CameraEnding });
        }
    }

    /// <summary>
    /// Empty seat slots are skipped, and so are objects without a PlayerController.
    /// </summary>
    public void RenewSeatEquipEffect() {
        for (int i = 0; i < seatRender.Length; i++) {
            if (seatRender[i] != null) {
                PlayerController pc = seatRender[i].GetComponent<PlayerController>();
                if (pc != null) { pc.RenewEquipEffect(); }
            }
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, and the slot keeps its reference until a later
    /// render overwrites it.
    /// </summary>
    public void RemoveRenderHeroSeat(int index) {
        if (seatRender[index] != null) {
            Destroy(seatRender[index]);
        }
    }

    /// <summary>
    /// Clears every seat slot and the pet seat.
    /// </summary>
    public void RemoveAllRenderSeat() {
        for (int i = 0; i < seatRender.Length; i++) {
            RemoveRenderHeroSeat(i);
        }

        RemoveRenderPetSeat();
    }

    /// <summary>
    /// Spawns a hero into a seat for the three-seat layout. The previous object in that slot is
    /// destroyed first, and nothing is spawned if the bundle asset fails to load.
    /// </summary>
    public void RenderHeroSeat(Hero hero, int index) {
        RemoveRenderHeroSeat(index);

        // The bundle name is built from the hero's bundle id, for example bundle id 3 gives
        // "player3.unity3d".
        GameObject go = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>((string.Format("player{0}.unity3d", hero.Data.bundleID)), hero.GetPrefab(true));

        if (go == null) {
            return;
        }

        seatRender[index] = UnityEngine.Object.Instantiate(go, Vector3.zero, Quaternion.Euler(0, 180f, 0)) as GameObject;
        // Navigation is disabled so the preview model stays where it is placed instead of being
        // driven by the agent.
        seatRender[index].GetComponent<NavMeshAgent>().enabled = false;
        // Uses the three-seat layout; an index of 3 or 4 places the hero at the origin.
        seatRender[index].transform.position = renderSpon[index];

        Renderer[] rends = seatRender[index].GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < rends.Length; i++) {
            // The include-inactive flag also moves hidden child renderers onto the SeatRender
            // layer, so they stay on the seat layer if shown later.
            rends[i].gameObject.layer = LayerMask.NameToLayer("SeatRender");
        }

        // The collider is disabled so the preview takes no clicks or hits.
        seatRender[index].GetComponent<BoxCollider>().enabled = false;

        var pc = seatRender[index].GetComponent<PlayerController>();

        pc.InitHeroForLobby(hero);
        pc.ChangeOutlineWidth(0.008f);
        pc.SetActiveGreenRing(false);
        pc.RenewEquipEffect();
    }

    /// <summary>
    /// Same spawn steps as RenderHeroSeat, but uses the four-slot party line and passes the hero's
    /// own equip effect value.
    /// </summary>
    public void RenderHeroParty(Hero hero, int index) {
        RemoveRenderHeroSeat(index);

        GameObject go = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>((string.Format("player{0}.unity3d", hero.Data.bundleID)), hero.GetPrefab(true));

        if (go == null) {
            return;
        }

        seatRender[index] = UnityEngine.Object.Instantiate(go, Vector3.zero, Quaternion.Euler(0, 180f, 0)) as GameObject;
        seatRender[index].GetComponent<NavMeshAgent>().enabled = false;
        // Index 4 of the party layout is the origin.
        seatRender[index].transform.position = renderSponParty[index];

        Renderer[] rends = seatRender[index].GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < rends.Length; i++) {
            rends[i].gameObject.layer = LayerMask.NameToLayer("SeatRender");
        }

        seatRender[index].GetComponent<BoxCollider>().enabled = false;

        var pc = seatRender[index].GetComponent<PlayerController>();

        pc.InitHeroForLobby(hero);
        pc.ChangeOutlineWidth(0.008f);
        pc.SetActiveGreenRing(false);
        // Passes the stored equip effect explicitly; the seat variants call RenewEquipEffect
        // without arguments.
        pc.RenewEquipEffect((int)hero.equipEffect);
    }

    /// <summary>
    /// Same spawn steps using the five-seat arc; every index from 0 to 4 has its own position.
    /// </summary>
    public void RenderHeroSeat5(Hero hero, int index) {
        RemoveRenderHeroSeat(index);

        GameObject go = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>((string.Format("player{0}.unity3d", hero.Data.bundleID)), hero.GetPrefab(true));

        if (go == null) {
            return;
        }

        seatRender[index] = UnityEngine.Object.Instantiate(go, Vector3.zero, Quaternion.Euler(0, 180f, 0)) as GameObject;
        seatRender[index].GetComponent<NavMeshAgent>().enabled = false;
        seatRender[index].transform.position = renderSpon5[index];

        Renderer[] rends = seatRender[index].GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < rends.Length; i++) {
            rends[i].gameObject.layer = LayerMask.NameToLayer("SeatRender");
        }

        seatRender[index].GetComponent<BoxCollider>().enabled = false;

        var pc = seatRender[index].GetComponent<PlayerController>();

        pc.InitHeroForLobby(hero);
        pc.ChangeOutlineWidth(0.008f);
        pc.SetActiveGreenRing(false);
        pc.RenewEquipEffect();
    }

    /// <summary>
    /// Destroys the single pet preview if one exists.
    /// </summary>
    public void RemoveRenderPetSeat() {
        if (seatPetrenderObj != null) {
            Destroy(seatPetrenderObj);
        }
    }

    /// <summary>
    /// Replaces the seat pet; isSeat3 picks the higher spot used with the three-seat layout and
    /// false picks the lower one.
    /// </summary>
    public void RenderPetSeat(Pet pet, bool isSeat3 = true) {
        RemoveRenderPetSeat();

        GameObject go = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(("pet.unity3d"), pet.GetPrefab());

        if (go == null) {
            return;
        }

        seatPetrenderObj = UnityEngine.Object.Instantiate(go, Vector3.zero, Quaternion.Euler(0, 180f, 0)) as GameObject;
        seatPetrenderObj.GetComponent<NavMeshAgent>().enabled = false;
        // PetAI is disabled along with navigation so the pet stays in place.
        seatPetrenderObj.GetComponent<PetAI>().enabled = false;

        seatPetrenderObj.transform.position = isSeat3 ? new Vector3(1.6f, 1.85f, 0) : new Vector3(1.7f, 1.25f, 0);

        // Without the include-inactive flag only active child renderers move to the SeatRender
        // layer, unlike the hero methods.
        Renderer[] rends = seatPetrenderObj.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rends.Length; i++) {
            rends[i].gameObject.layer = LayerMask.NameToLayer("SeatRender");
        }
    }

    /// <summary>
    /// Needs a prior RenderHero call, because motionCont is only assigned there.
    /// </summary>
    public void StartSkillMotion(int number)
    {
        motionCont.Start_Skill(number);
    }

    public void StartWinMotion()
    {
        motionCont.Start_Clear();
    }

    public void RemoveRenderObj()
    {
        if(renderObj != null){
            Destroy(renderObj);
        }
    }

    /// <summary>
    /// Shows one hero in the single preview slot. renderObj is shared with the pet, monster, NPC
    /// and bed previews, so each call replaces whatever was shown before.
    /// </summary>
    public void RenderHero(Hero hero, bool isMarble = false)
    {
        RemoveRenderObj();

        GameObject go = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>((string.Format("player{0}.unity3d", hero.Data.bundleID)), hero.GetPrefab(true));
        if (go == null) {
            return;
        }

        renderObj = UnityEngine.Object.Instantiate(go, Vector3.zero, Quaternion.Euler(0, 180f, 0)) as GameObject;
        renderObj.GetComponent<NavMeshAgent>().enabled = false;
        renderObj.transform.position = Vector3.zero;

        Renderer[] rends = renderObj.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < rends.Length; i++) {
            rends[i].gameObject.layer = LayerMask.NameToLayer("Render");
        }

        // Aims the preview camera with the hero's guide-book position and offset; isMarble
        // switches to the tilted framing.
        SetRenderCamera(hero.Data.GuideBook_Position, hero.Data.GuideBook_Offset, isMarble);

        renderObj.GetComponent<BoxCollider>().enabled = false;

        var pc = renderObj.GetComponent<PlayerController>();

        pc.InitHeroForLobby(hero);
        pc.ChangeOutlineWidth(0.008f);
        pc.SetActiveGreenRing(false);
        pc.RenewEquipEffect();

        // Keeps the motion controller so StartSkillMotion and StartWinMotion can animate this
        // preview.
        motionCont = pc.motionCont;
    }

    /// <summary>
    /// Refreshes equip effects on the single preview object if one is shown.
    /// </summary>
    public void RenewRenderHeroEquipEffect() {
        if (renderObj != null) {
            PlayerController pc = renderObj.GetComponent<PlayerController>();
            if (pc != null) { pc.RenewEquipEffect(); }
        }
    }

    /// <summary>
    /// Spawns a hero for UI display without tracking it in any field, so the caller owns the
    /// returned transform and must destroy it.
    /// </summary>
    public Transform RenderHeroInParty(Hero hero) {
        GameObject go = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>((string.Format("player{0}.unity3d", hero.Data.bundleID)), hero.GetPrefab(true));

        if (go == null) {
            return null;
        }

        GameObject retObj;
        // Keeps the prefab's own position and rotation, unlike the preview methods that face the
        // model 180 degrees.
        retObj = UnityEngine.Object.Instantiate(go) as GameObject;

        retObj.GetComponent<NavMeshAgent>().enabled = false;
        retObj.GetComponent<BoxCollider>().enabled = false;

        Renderer[] rends = retObj.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < rends.Length; i++) {
            rends[i].gameObject.layer = LayerMask.NameToLayer("UI");
            // Accessing material makes a per-renderer copy, and queue 3010 draws after Unity's
            // default transparent queue of 3000, so the model renders on top in the UI pass.
            rends[i].material.renderQueue = 3010;
        }

        var pc = retObj.GetComponent<PlayerController>();

        pc.InitHeroForLobby(hero);
        pc.ChangeOutlineWidth(0.008f);
        pc.SetActiveGreenRing(false);
        pc.RenewEquipEffect((int)hero.equipEffect);

        return pc.cachedTran;
    }

    /// <summary>
    /// Shows a pet in the shared preview slot; PetAI and navigation are disabled so it stays at the
    /// origin.
    /// </summary>
    public void RenderPet(Pet pet)
    {
        RemoveRenderObj();

        GameObject go = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(("pet.unity3d"), pet.GetPrefab());
        
        if (go == null) {
            return;
        }

        renderObj = UnityEngine.Object.Instantiate(go, Vector3.zero, Quaternion.Euler(0, 180f, 0)) as GameObject;
        renderObj.GetComponent<NavMeshAgent>().enabled = false;
        renderObj.GetComponent<PetAI>().enabled = false;

        Renderer[] rends = renderObj.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rends.Length; i++) {
            rends[i].gameObject.layer = LayerMask.NameToLayer("Render");
        }

        SetRenderCamera(pet.Data.GuideBook_Position, pet.Data.GuideBook_Offset);
    }

    /// <summary>
    /// Looks up the monster's bundle by name, then frames the camera using data found through the
    /// spawned controller's index.
    /// </summary>
    public void RenderMonster(string monsterName) {
        RemoveRenderObj();

        int bundleID = MonsterDataHelper.Instance.GetBundleID(monsterName);
        GameObject monsterGO = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>((string.Format("monster{0}.unity3d", bundleID)), monsterName);
        
        if (monsterGO == null) {
            return;
        }

        renderObj = UnityEngine.Object.Instantiate(monsterGO, Vector3.zero, Quaternion.Euler(0, 180f, 0)) as GameObject;
        renderObj.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        renderObj.GetComponent<NavMeshAgent>().enabled = false;
        renderObj.transform.position = Vector3.zero;

        Renderer[] rends = renderObj.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rends.Length; i++) {
            rends[i].gameObject.layer = LayerMask.NameToLayer("Render");
        }

        var mCont = renderObj.GetComponent<MonsterController>();
        // The monsterDic indexer throws if the prefab's controller index has no entry.
        Monster m = MonsterDataHelper.Instance.monsterDic[mCont.index];

        SetRenderCamera(m.GuideBook_Position, m.GuideBook_Offset);
    }

    /// <summary>
    /// Shows an NPC from the npc bundle; only MeshRenderers move to the Render layer, so skinned
    /// renderers keep their original layer.
    /// </summary>
    public void RenderNPC(string npcID) {
        RemoveRenderObj();

        GameObject npcGO = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>("npc.unity3d", npcID);

        if (npcGO == null) {
            return;
        }

        renderObj = UnityEngine.Object.Instantiate(npcGO, Vector3.zero, Quaternion.Euler(0, 180f, 0)) as GameObject;
        MeshRenderer[] rends = renderObj.GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < rends.Length; i++) {
            rends[i].gameObject.layer = LayerMask.NameToLayer("Render");
        }

        // npcID must be a numeric string, since it is parsed to an int for the data lookup and the
        // parse throws otherwise.
        NPCData npc = NPCDataHelper.Instance.NPCDic[int.Parse(npcID)];

        SetRenderCamera(npc.GuideBook_Position, npc.GuideBook_Offset);
    }

    /// <summary>
    /// Shows a bed prefab named from its index, for example index 2 loads "bed_2".
    /// </summary>
    public void RenderBed(int bedIndex) {
        RemoveRenderObj();

        GameObject go = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>("bed.unity3d", string.Format("bed_{0}", bedIndex));

        // Unlike the other preview methods there is no null check on the loaded asset here.
        renderObj = UnityEngine.Object.Instantiate(go, Vector3.zero, Quaternion.Euler(0, -100, 36)) as GameObject;
        Renderer[] rends = renderObj.GetComponentsInChildren<Renderer>();

        for (int i = 0; i < rends.Length; i++) {
            rends[i].gameObject.layer = LayerMask.NameToLayer("Render");
        }

        // Bed previews use the fixed 10001 camera preset instead of per-asset framing data.
        SetRenderCamera(10001);
    }

    /// <summary>
    /// offset is applied as the field of view, not as a distance.
    /// </summary>
    public void SetRenderCamera(Vector3 pos, float offset, bool isMarble = false) {
        if (isMarble) {
            // Tilted framing: the camera looks down 45 degrees and is pulled back along its
            // forward axis by pos.z, with its height then forced to 2.2. Example: pos.z = -5 gives
            // about (0, 3.54, -3.54), which becomes (0, 2.2, -3.54).
            renderCamera.transform.rotation = Quaternion.Euler(new Vector3(45f, 0, 0));
            Vector3 power = renderCamera.transform.forward * pos.z;
            power.y = 2.2f;
            renderCamera.transform.position = power;
            // Straight framing places the camera at pos with no rotation, looking along +z toward
            // the model at the origin.
            renderCamera.fieldOfView = offset;
        } else {
            renderCamera.transform.position = new Vector3(pos.x, pos.y, pos.z);
            renderCamera.transform.rotation = Quaternion.identity;
            renderCamera.fieldOfView = offset;
        }
    }

    /// <summary>
    /// Returns the target texture of the seat camera or of the single-preview camera for UI
    /// display.
    /// </summary>
    public Texture GetRenderTexture(bool isSeat = false)
    {
        if (isSeat) {
            return seatRenderCamera.targetTexture;
        } else {
            return renderCamera.targetTexture;
        }

    }

    /// <summary>
    /// Needs an existing preview object; calling it with renderObj null throws.
    /// </summary>
    public void MoveRenderObj(Vector3 pos)
    {
        renderObj.transform.localPosition = pos;
    }

    /// <summary>
    /// Fixed table of preview camera positions and field-of-view values by id. Rotation is not
    /// touched, so a rotation left by the tilted framing stays in place.
    /// </summary>
    public void SetRenderCamera(int ID)
    {
        switch (ID) {
            case 10001:
                renderCamera.transform.position = new Vector3(0f, 0.3f, -5f);
                renderCamera.fieldOfView = 38;
                break;
            case 10002:
                renderCamera.transform.position = new Vector3(0f, 0.7f, -3);
                renderCamera.fieldOfView = 38;
                break;
            case 10003:
                renderCamera.transform.position = new Vector3(0f, 0.7f, -3f);
                renderCamera.fieldOfView = 41;
                break;
            case 10004:
                renderCamera.transform.position = new Vector3(0f, 0.4f, -3f);
                renderCamera.fieldOfView = 45;
                break;
            case 10005:
                renderCamera.transform.position = new Vector3(0f, 0.5f, -3f);
                renderCamera.fieldOfView = 28;
                break;
            case 10006:
                renderCamera.transform.position = new Vector3(0f, 1.5f, -3f);
                renderCamera.fieldOfView = 78;
                break;
            case 10007:
                renderCamera.transform.position = new Vector3(0f, 0.8f, -3f);
                renderCamera.fieldOfView = 68;
                break;
            case 10008:
                renderCamera.transform.position = new Vector3(0f, 0.8f, -3f);
                renderCamera.fieldOfView = 51;
                break;
            case 10009:
                renderCamera.transform.position = new Vector3(0f, 0.9f, -3f);
                renderCamera.fieldOfView = 69;
                break;
            case 10010:
                renderCamera.transform.position = new Vector3(0f, 1f, -3f);
                renderCamera.fieldOfView = 57;
                break;
            case 10011:
                renderCamera.transform.position = new Vector3(0f, 0.9f, -3f);
                renderCamera.fieldOfView = 50;
                break;
            case 10012:
                renderCamera.transform.position = new Vector3(0f, 0.9f, -3f);
                renderCamera.fieldOfView = 50;
                break;
            case 10013:
                renderCamera.transform.position = new Vector3(0f, 0.9f, -3f);
                renderCamera.fieldOfView = 63;
                break;
            case 10014:
                renderCamera.transform.position = new Vector3(0f, 0.9f, -3f);
                renderCamera.fieldOfView = 50;
                break;
            case 10015:
                renderCamera.transform.position = new Vector3(0f, 0.9f, -3f);
                renderCamera.fieldOfView = 67;
                break;
            case 10016:
                renderCamera.transform.position = new Vector3(0f, 0.9f, -3f);
                renderCamera.fieldOfView = 55;
                break;
            case 10017:
                renderCamera.transform.position = new Vector3(0f, 0.9f, -3);
                renderCamera.fieldOfView = 75;
                break;
            case 10018:
                renderCamera.transform.position = new Vector3(0f, 0.5f, -3);
                renderCamera.fieldOfView = 43;
                break;
            case 10019:
                renderCamera.transform.position = new Vector3(-0.1f, 0.7f, -3);
                renderCamera.fieldOfView = 40;
                break;
            case 10020:
                renderCamera.transform.position = new Vector3(-0.1f, 0.7f, -3);
                renderCamera.fieldOfView = 40;
                break;
            case 10021:
                renderCamera.transform.position = new Vector3(0f, 0.7f, -3);
                renderCamera.fieldOfView = 40;
                break;
            case 10022:
                renderCamera.transform.position = new Vector3(0, 0.9f, -3);
                renderCamera.fieldOfView = 40;
                break;
            case 20001:
                renderCamera.transform.position = new Vector3(0, 1.5f, -3);
                renderCamera.fieldOfView = 78;
                break;
            // An unknown id leaves the camera unchanged.
            default:
                break;
        }
    }
    
    /// <summary>
    /// FindObjectsOfType scans every active object in the scene, so each call costs time in
    /// proportion to scene size.
    /// </summary>
    public void RenewEffectObj(bool active) {
        PlayerController[] pc = FindObjectsOfType<PlayerController>();

        for (int i = 0; i < pc.Length; i++) {
            pc[i].SetActiveEffectObj(active);
        }

        MonsterController[] mc = FindObjectsOfType<MonsterController>();
        for (int i = 0; i < mc.Length; i++) {
            mc[i].SetActiveEffectObj(active);
        }
    }

    /// <summary>
    /// Vibrates the device only when the battle alarm option is on.
    /// </summary>
    public void PlayBattleAlarm() {
        if (NonCreateSingleton<OptionManager>.Instance.BattleAlarm)
            Handheld.Vibrate();
    }

	/// <summary>
	/// Polls the world boss appearance check every frame, then handles the Escape key.
	/// </summary>
	private void Update()
    {
        // 월드 보스 Player Spawn 체크
        DungeonMonsterDataHelper.Instance.Update_CheckOpenWorldBossAppear();

        // Escape is ignored during tutorials. Otherwise it pops the UI back stack if it has
        // entries; failing that, it opens the pause window in battle when no result window is
        // showing; in any other case it opens the exit popup.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (Globals.isUITutorial || Globals.isIngameTutorial) return;           // 튜토리얼 중 X
            if (Globals.tutorialSelectDragEvent || Globals.tutorialSelectMoveAllEvent) return;
            if (UIStack != null && UIStack.Count > 0 && Globals.isUITutorial == false) {
                BackUI();
            }
                else if (BattleUIManager.IsInatance && BattleUIManager.Instance.stageClearWindow.show == false && BattleUIManager.Instance.stageFailWindow.show == false) BattleUIManager.Instance.pauseWindow.ShowWindow();
            else BasisPopupUIManager.Instance.exitWindow.ShowPopup();
        }
    }

	/// <summary>
	/// Registers the raid boss and its damage controller, taking the starting HP from
	/// dungeonInfo.curBossHP, which may be a saved partial HP.
	/// </summary>
	public void SetRaidBoss(Monster _m, DamageController _dc){
		raidBoss = _m;
		raidDamageCont = _dc;
		// Damage for this attempt is measured from this value in GetBossDamageAmount, so HP
		// carried over from earlier attempts is not counted again.
		raidBossFirstHp = dungeonInfo.curBossHP;
	}

	/// <summary>
	/// Overrides the starting HP used by GetBossDamageAmount.
	/// </summary>
	public void InitRaidBoss(float _firstHp){
		raidBossFirstHp = _firstHp;
	}

    /// <summary>
    /// Stores the current stage in PlayerPrefs and mirrors it in memory.
    /// </summary>
    public void SaveStage() {
		PlayerPrefs.SetInt("STAGE_SAVE_CHAPTER", (int)stage.chapterNum);
		PlayerPrefs.SetInt("STAGE_SAVE_STAGE", (int)stage.stageNum);
		// The saved balance is one less than the stage's balance but never below zero; for example
		// 3 is stored as 2 and 0 stays 0.
		PlayerPrefs.SetInt("STAGE_SAVE_BALANCE", Mathf.Max(0, Constant.ToInt(stage.balance) - 1));

        isSaveStage = true;

        chapterNum = stage.chapterNum;
        stageNum = stage.stageNum;
        balance = Mathf.Max(0, Constant.ToInt(stage.balance) - 1);
    }

    /// <summary>
    /// Deletes only the PlayerPrefs keys; isSaveStage and the in-memory chapter, stage and balance
    /// keep their values.
    /// </summary>
    public void RemoveStage() {
		if(PlayerPrefs.HasKey("STAGE_SAVE_CHAPTER")){
			PlayerPrefs.DeleteKey("STAGE_SAVE_CHAPTER");
		}
		if(PlayerPrefs.HasKey("STAGE_SAVE_STAGE")){
			PlayerPrefs.DeleteKey("STAGE_SAVE_STAGE");
		}
		if (PlayerPrefs.HasKey("STAGE_SAVE_BALANCE")) {
			PlayerPrefs.DeleteKey("STAGE_SAVE_BALANCE");
		}
    }

	/// <summary>
	/// Optionally clears the global pause flag, then restores a time scale of 1.
	/// </summary>
	public void RenewGameSpeed(bool releasePause = false){
        if (releasePause) Globals.isPause = false
            ;
        Extensions.ChangeTimeScale(1, false);
	}

    /// <summary> 반복 상태 </summary>
    public bool onStageRepeat { get; private set; }

    /// <summary> 반복 횟수 </summary>
    public int curRepeatCount { get; set; }

	public AutoRepeatType curRepeatType { get; set; }

    /// <summary> 반복 보상 구룹 인덱스 </summary>
    public int curRepeatRewardIndex { get; set; }

    /// <summary> 반복 보상 횟수 (copy to MovieReward.countIndex) </summary>
    public int curRepeatRewardCount { get; set; }

    /// <summary> 결과 팝업 표시 여부 </summary>
    public bool showRepeatResultPopup { get; set; }

    /// <summary> 반복 전투를 중단시킨 원인 </summary>
    public AutoRepeatStopType repeatStopType { get; set; }


    /// <summary> 반복 전투에서 획득한 포인트 </summary>
    public int repeatObtainPoint { get; set; }

    /// <summary> 반복 전투 승리 횟수 </summary>
    public int repeatBattleWin { get; set; }

    /// <summary> 반복 전투 패배 횟수 </summary>
    public int repeatBattleLose { get; set; }

    /// <summary> 다음번 스테이지 반복 시작</summary>
    public void StartStageRepeat(AutoRepeatType art) {
        // Starting while a repeat is already running is ignored, so its counters and reward list
        // are kept.
        if (onStageRepeat) return;

        curRepeatType = art;
        // Counting starts at 1 for the battle about to run, and reward totals and win/loss
        // counters are reset.
        curRepeatCount = 1;
        repeatRewardList.Clear();
        repeatObtainPoint = 0;
        repeatBattleWin = 0;
        repeatBattleLose = 0;
        onStageRepeat = true;
    }

    /// <summary> 스테이지 반복 중지</summary>
    public void StopStageRepeat(bool isShow = false, AutoRepeatStopType stopType = AutoRepeatStopType.None) {
        // Stopping when no repeat is running is a no-op, so popup and stop reason are only set
        // once per run.
        if (!onStageRepeat) return;

        onStageRepeat = false;
        showRepeatResultPopup = isShow;
        repeatStopType = stopType;
    }

    /// <summary> 스테이지 반복 체크</summary>
    public void CheckNextRepeat() {
        // Decides whether the repeat continues after a battle; within each mode the checks run in
        // order and the first failing one stops the repeat with its reason.
        if (IngameType == E_InGameType.Stage) {
			//해외이벤트 보상이 있는경우 반복 중지
			if (!string.IsNullOrEmpty(crossEventUrl)) {
				// For stages, a pending event URL, a shortage of keys, the clear cap and a full
				// hero or equipment inventory are tested in that order.
				StopStageRepeat();
			} else if (NonCreateSingleton<GameKeyManager>.Instance.GetKeyPoint() < stage.Ticket) {

				// Example: 4 key points against a stage ticket of 5 stops the repeat with
				// NotHaveKey.
				StopStageRepeat(true, AutoRepeatStopType.NotHaveKey);

			} else if (stage.maxClearCount > 0 && stage.ClearNum >= stage.maxClearCount) {
				
				// A maxClearCount of 0 means no cap, so this test applies only when a positive cap
				// is set.
				StopStageRepeat();

			} else if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Hero, 1)) {

				// Each inventory check asks for room for one more item of the given type.
				StopStageRepeat(true, AutoRepeatStopType.NotHaveHeroInven);

			} else if (!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Equipment, 1)) {

				StopStageRepeat(true, AutoRepeatStopType.NotHaveEquipInven);

			}
		} else if(IngameType == E_InGameType.PVP_3v3) {
			// A weekly reset ends a PVP repeat even when tickets remain, and the flag is consumed
			// here.
			if (NonCreateSingleton<GameKeyManager>.Instance.battleTicket < 1 || resetWeek) {
				resetWeek = false;
				StopStageRepeat(true, AutoRepeatStopType.NotHaveCount);		//임시 처리
			}
		} else if(IngameType == E_InGameType.Daily) {
			Reward reward;

			// The daily dungeon needs its ticket items; the reward table for the dungeon is then
			// checked slot by slot.
			if (!GameDataManager.Instance.HaveItemCount(dungeonInfo.ticketIndex, dungeonInfo.Ticket)) {
				StopStageRepeat(true, AutoRepeatStopType.NotHaveTicket);
				return;
			} else {
				reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.Dungeon, dungeonInfo.ID);
				
				// Checks the first four reward slots; the first slot whose type lacks room ends
				// the check, stopping the repeat only for equipment or hero slots.
				for (int i = 0; i < 4; i++) {
					if (!GameDataManager.Instance.CheckInvenSpace(reward.rewardData[i].type, 1)) {
						if (reward.rewardData[i].type == RewardDataType.Equipment) {
							StopStageRepeat(true, AutoRepeatStopType.NotHaveEquipInven);
						} else if (reward.rewardData[i].type == RewardDataType.Hero) {
							StopStageRepeat(true, AutoRepeatStopType.NotHaveHeroInven);
						}
						return;
					}
				}
			}
		} else if(IngameType == E_InGameType.Weekly) {

			// The weekly dungeon uses honor points as its ticket, and a daily reset ends the
			// repeat and clears the flag.
			if (NonCreateSingleton<GameKeyManager>.Instance.GetHonorPoint() < dungeonInfo.Ticket || resetDaily) {
				resetDaily = false;
				StopStageRepeat(true, AutoRepeatStopType.NotHaveKey);
				return;
			}

		}else{

			// Every other mode also stops when honor points are below the dungeon ticket.
			if(NonCreateSingleton<GameKeyManager>.Instance.GetHonorPoint() < dungeonInfo.Ticket){
				
				StopStageRepeat(true, AutoRepeatStopType.NotHaveKey);

			}

		}
    }

    /// <summary> 반복 보상 획득 횟수(수량) </summary>
    public bool CheckRewardCount() {
        // Finds the first entry for curRepeatRewardIndex and reports whether its total reached
        // curRepeatRewardCount; with no entry the answer is false. Example: a total of 7 against a
        // target of 5 gives true.
        for (int i = 0; i < repeatRewardList.Count; i++) {
            RepeatReward r = repeatRewardList[i];
            if (r.reward.RewardId == curRepeatRewardIndex) {
                if (r.count >= curRepeatRewardCount) return true;
                else return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Running total of one reward id during a repeat run.
    /// </summary>
    public struct RepeatReward {
        public RewardSimpleData reward { get; set; }
        public int count { get; set; }
    }

    /// <summary>
    /// Holds one entry per reward id, merged by AddRepeatReward and cleared by StartStageRepeat.
    /// </summary>
    public List<RepeatReward> repeatRewardList = new List<RepeatReward>();

    /// <summary> 반복 보상 획득 </summary>
    public void AddRepeatReward(RewardSimpleData r) {
        // Rewards are only tallied while a repeat is running.
        if (!onStageRepeat) return;

        RepeatReward rw;
        for (int i = 0; i < repeatRewardList.Count; i++) {
            rw = repeatRewardList[i];
            if (rw.reward.RewardId == r.RewardId) {
                rw.count += r.count;
                // RepeatReward is a struct, so the list indexer returns a copy; writing it back is
                // what keeps the new count, and skipping this line would lose the addition.
                repeatRewardList[i] = rw;
                return;
            }
        }

        rw = new RepeatReward();
        rw.reward = r;
        rw.count = r.count;
        repeatRewardList.Add(rw);
    }
    
	/// <summary>
	/// This player's dungeon index, matched against the order array in SetMultiOrder.
	/// </summary>
	public short myUserDungeonIndex { get; set; }								// 멀티 던전 플레이어 유저 인덱스

    public int multiUserCount { get; private set; }								// 멀티 던전 유저 수
	public int myMultiOrder { get; private set; }								// 내 센터순 보는 수
    public short multiZoneIndex { get; private set; }							// 멀티 던전 구간 현재 인덱스
    public short multiWaveIndex { get; private set; }							// 멀티 던전 웨이브 현재 인덱스
    /// <summary>
    /// Filled from the server stream by SetMonsterLink.
    /// </summary>
    public SiegeMonsterLinkData[] multiMonsterLinkArr { get; private set; }		// 멀티 던전 몬스터

    public Dictionary<int, NetworkUserInfo> multiUsersDic { get; private set; }	// 멀티 던전에 들어온 유저 정보
    public List<NetworkUserInfo> multiUserList { get; private set; }			// 멀티 던전에 들어온 유저 리스트

    /// <summary>
    /// Applies only in Siege and OpenWorld; an unknown uid is ignored.
    /// </summary>
    public void ExitUserInMultiDungeon(int exitUserUid)							// 멀티 던전에서 떠난 유저 처리
	{
		if (dungeonInfo.IngameType == E_InGameType.Siege || dungeonInfo.IngameType == E_InGameType.OpenWorld) {
			if (multiUsersDic.ContainsKey (exitUserUid)) {
				NetworkUserInfo netUser = multiUsersDic [exitUserUid];
				// Removes only the first hero of the leaving user, located by its dungeon index.
				NonCreateSingleton<HeroManager>.Instance.ExitHeroInMultiDungeon (netUser.heroList [0].userHeroDungeonIndex);
				RemoveMultiUserDic (exitUserUid);

                // Unloads assets no longer referenced and forces a collection after the user's
                // objects are removed.
                Resources.UnloadUnusedAssets();
                GC.Collect();
			}
		}
	}

	/// <summary>
	/// Replaces both collections with new empty ones, so older references held elsewhere keep the
	/// old contents.
	/// </summary>
	public void InitMultiUserDic()												// 멀티용 유저 리스트 초기화
    {
        multiUsersDic = new Dictionary<int, NetworkUserInfo>();
        multiUserList = new List<NetworkUserInfo>();
        multiUsersDic.Clear();
        multiUserList.Clear();
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate uid; the exception is swallowed, so a repeated uid is
    /// skipped and the list gets no second copy.
    /// </summary>
    public void AddMultiUserDic(int uid, NetworkUserInfo info)					// 멀티 유저 리스트 추가
    {
        try
        {
            multiUsersDic.Add(uid, info);
            multiUserList.Add(info);
        }
        catch
        {
        }
    }
    /// <summary>
    /// Updates the first hero of every user whose dungeon index matches.
    /// </summary>
    public void RenewLastSendPositionOfHero(int dungeonIndex, Vector3 pos)		// 특정 던전 인덱스 유저의 주인공의 마지막 sendPos를 업데이트함
	{
		for (int i = 0; i < this.multiUserList.Count; i++) {
			NetworkUserInfo user = this.multiUserList [i];
			if (user.userDungeonIndex == dungeonIndex) {
				user.heroList [0].lastSendPos = pos;
			}
		}
	}

	/// <summary>
	/// The dictionary indexer throws KeyNotFoundException for an unknown uid, so callers check
	/// membership first, as ExitUserInMultiDungeon does.
	/// </summary>
	public void RemoveMultiUserDic(int uid)										// 멀티 유저 리스트 정보 삭제
    {
        NetworkUserInfo temp = multiUsersDic[uid];
        multiUsersDic.Remove(uid);
        multiUserList.Remove(temp);
    }

    public void PlusMultiWaveIndex() {
        multiWaveIndex++;
    }

    /// <summary>
    /// Entering a zone resets the wave count to 1; PlusMultiWaveIndex then advances it.
    /// </summary>
    public void SetMultiZoneIndex(short index) {
        multiZoneIndex = index;
        multiWaveIndex = 1;
    }

	//dungeonIndex배열을 가지고 몇명인지, 내 순서가 몇번째인지 알아냄
	public void SetMultiOrder(short[] orderArr) {
		// The user count is the array length, and my order is the position of my dungeon index.
		// Example: {5, 2, 9} with my index 2 gives count 3 and order 1; if my index is absent the
		// previous order is kept, and with duplicates the last match wins.
		multiUserCount = orderArr.Length;
		for (int i = 0; i < orderArr.Length; i++) {
			if (orderArr [i] == this.myUserDungeonIndex) {
				myMultiOrder = i;
			}
		}
	}

    /// <summary>
    /// Reads a short count and then, for each link, a short creature index followed by an int
    /// dungeon monster index; the reads must follow the stream's layout in this order.
    /// </summary>
    public void SetMonsterLink(Sfs2X.Util.ByteArray monsterStream) {
        short monsterLinkInfoSize = monsterStream.ReadShort();
        multiMonsterLinkArr = new SiegeMonsterLinkData[monsterLinkInfoSize];
        for (int k = 0; k < monsterLinkInfoSize; k++) {
            SiegeMonsterLinkData monsterLinkInfo = new SiegeMonsterLinkData();
            monsterLinkInfo.creatureIndex = monsterStream.ReadShort();
            monsterLinkInfo.dungeonMonsterIndex = monsterStream.ReadInt();
            multiMonsterLinkArr[k] = monsterLinkInfo;
        }
    }

    /// <summary>
    /// True when every monster still alive is a Tower or a Gate; null and dead entries are skipped,
    /// and an empty list also gives true.
    /// </summary>
    public bool IsAttackPossibleToGate() {
        for (int i = 0; i < NonCreateSingleton<MonsterGenerator>.Instance.monsterList.Count; i++) {
            MonsterController monster = NonCreateSingleton<MonsterGenerator>.Instance.monsterList[i];
            if (monster == null || monster.IsDie) continue;
            if (monster.monsterType == MonsterType.Tower || monster.monsterType == MonsterType.Gate) continue;
            return false;
        }
        return true;
    }

    #region HACK
    /// <summary>
    /// Registers the anti-cheat callbacks for obscured-value tampering and speed changes.
    /// </summary>
    public void DetectingHack() {

        CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.StartDetection(OnObscuredCheatingDetected);
        CodeStage.AntiCheat.Detectors.SpeedHackDetector.StartDetection(OnSpeedHackDetected);

    }

    private void OnObscuredCheatingDetected() {
        // Both registered detections end the process immediately.
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    private void OnSpeedHackDetected() {
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    private void OnInjectionDetected() {
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    private void OnWallHackDetected() {
        BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow("WallHackDetect");
    }

    #endregion

    // 뒤로가기 액션 관리
    public bool pauseBack {
        // While true, BackUI ignores back presses.
        get { return isback; }
        set { isback = value; }
    }

    /// <summary>
    /// Pushes a back action; unless ignore is set, an action already on the stack, compared by
    /// delegate equality, is not pushed again.
    /// </summary>
    public void AddUI(Action action, bool ignore = false) {
        if(UIStack == null) { UIStack = new Stack<Action>(); }
        if (ignore || !UIStack.Contains(action)) {
            UIStack.Push(action);
        }
    }

    public bool uiMoveLock { get; set; }
    
    /// <summary>
    /// Pops and runs the newest back action. With active false the action is popped and discarded;
    /// pauseBack, a null stack or uiMoveLock block the call entirely.
    /// </summary>
    public void BackUI(bool active = true) {
        if (pauseBack || UIStack == null) return;

        // 등록된 버튼을 누르고 있는 중인지 체크
        if(uiMoveLock) { 
            return;
        }

        Action action = null;
        
        if (UIStack.Count > 0)
        {
            // Popping happens before the call, so an action that registers new back actions adds
            // them above the remaining ones.
            action = UIStack.Pop();
        }
        
        if (action != null && active) {
            action();
        }
    }

    /// <summary>
    /// Drops every pending back action without running it.
    /// </summary>
    public void ClearUI() {
        if (UIStack != null && UIStack.Count > 0) {
            UIStack.Clear();
        }
    }
    
    /// <summary>
    /// Starts the download coroutine; the texture is assigned only when the request succeeds.
    /// </summary>
    public void SetURLImage(UITexture tex, string url) {
        StartCoroutine(C_DownLoadImage(tex, url));
    }

    /// <summary>
    /// Downloads an image and swaps it into the UI texture; on error the old texture is kept.
    /// </summary>
    IEnumerator C_DownLoadImage(UITexture tex,string url) {

        using (WWW www = new WWW(url)) {
            yield return www;

            if (string.IsNullOrEmpty(www.error)) {

                 // Destroys the previous texture before replacing it so its memory is released.
                 if (tex.mainTexture) {
                     DestroyImmediate(tex.mainTexture);
                 }
                 // A small placeholder texture; LoadImageIntoTexture resizes it and replaces its
                 // contents with the downloaded image.
                 Texture2D texture = new Texture2D(4, 4, TextureFormat.DXT1, false);
                 www.LoadImageIntoTexture(texture);
                 // Uploads the pixels to the GPU and drops the CPU copy, so the texture can no
                 // longer be read from script.
                 texture.Apply(false, true);
                 tex.mainTexture = texture;
            }
        }
    }

    // Secret Shop
    public void SetSecretData() {
        // Builds today's two secret shop windows from the server clock.
        DateTime nowTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime;

        // Opening hours come from config entries 0 and 1, on the date of the current server day
        // with minutes and seconds at zero.
        secretOpenTime[0] = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day,BasisType.SECRET_SHOP_OPEN_TIME.GetInt(0),0,0);
        secretOpenTime[1] = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, BasisType.SECRET_SHOP_OPEN_TIME.GetInt(1),0,0);
        // Each window closes the configured progress time in minutes after its opening; for
        // example a 12:00 opening with 60 minutes closes at 13:00.
        secretCloseTime[0] = secretOpenTime[0].AddMinutes(BasisType.SECRET_SHOP_PROGRESS_TIME.GetInt(-1));
        secretCloseTime[1] = secretOpenTime[1].AddMinutes(BasisType.SECRET_SHOP_PROGRESS_TIME.GetInt(-1));
    }

    /// <summary>
    /// Re-evaluates the secret shop state and schedules the next step, so SetSecretData must have
    /// filled both windows first.
    /// </summary>
    public void InvaildateSecret() {
        var C = C_SecretShopOpen(64f);
        StopCoroutine(C);

        // When open, endTime becomes the close time of the window that contains now, checking
        // window 1 first; the bounds are exclusive, so an exact boundary matches neither window
        // and endTime stays as it was.
        if (isOpenSecretShop) {
            // Compares raw Ticks of the server time against the window times.
            if (NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks > secretOpenTime[1].Ticks
                && NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks < secretCloseTime[1].Ticks) {
                endTime = secretCloseTime[1];
            } else if (NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks > secretOpenTime[0].Ticks
                && NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks < secretCloseTime[0].Ticks) {
                endTime = secretCloseTime[0];
            }

            StartCoroutine(C_UpdateSecretShop());
        } else {
            // When closed, the wait runs until the next opening plus one second. Example: 11:30
            // with openings at 12:00 and 18:00 waits 1801 seconds; once both have passed nothing
            // is scheduled.
            if (NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks < secretOpenTime[0].Ticks) {
                TimeSpan timeDiff = secretOpenTime[0] - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
                // Waits in real seconds, so a changed time scale doesn't stretch the wait.
                StartCoroutine(C_SecretShopOpen((float)(timeDiff.TotalSeconds + 1)));
            } else if (NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks < secretOpenTime[1].Ticks) {
                TimeSpan timeDiff = secretOpenTime[1] - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
                StartCoroutine(C_SecretShopOpen((float)(timeDiff.TotalSeconds + 1)));
            }
        }
    }

    /// <summary>
    /// On success reads the buy count from key "2" and starts the countdown loop; with isOpen false
    /// nothing is sent.
    /// </summary>
    public void GetSecretShopInfo(bool isOpen = true)
    {
        if (isOpen) {
            Protocol.GetSecretShopInfo.Send(null, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) => {
                if (isSuccess) {
                    buyCount = sfsObject.GetInt("2");
                    StartCoroutine(C_UpdateSecretShop());
                }
            });
        }
    }


    /// <summary>
    /// Shows the opening notice for 5 seconds, then recomputes the shop schedule.
    /// </summary>
    public void SecretShopOpenNotice()
    {
        BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(90292, 5f);
        InvaildateSecret();
    }

    /// <summary>
    /// Waits in real time, sets the open flag and re-runs InvaildateSecret, which starts the
    /// countdown or schedules the next opening.
    /// </summary>
    private IEnumerator C_SecretShopOpen(float time = 64f, bool isOpen = true) {
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(time));
        isOpenSecretShop = isOpen;
        InvaildateSecret();
    }

    /// <summary>
    /// Runs once per frame while the shop is open, refreshing remainTime and the town icon; when
    /// the time runs out it clears the flag, refreshes the icon once more and ends.
    /// </summary>
    private IEnumerator C_UpdateSecretShop() {

        while (isOpenSecretShop) {
            yield return null;
            remainTime = endTime - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
            // Compared in ticks, so the shop closes on the first frame at or past endTime.
            if (remainTime.Ticks > 0) {
                if (TownUIManager.IsInatance) TownUIManager.Instance.townWindow.InvaildateBySecretShopIcon();
            } else {
                isOpenSecretShop = false;
                if (TownUIManager.IsInatance) TownUIManager.Instance.townWindow.InvaildateBySecretShopIcon();
            }
        }
    }


    // World Boss

    public void SetWorldBossData() {
        // Builds today's two world boss windows the same way as the secret shop windows, from the
        // world boss config entries.
        DateTime nowTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime;

        worldBossOpenTime[0] = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, BasisType.WORLD_BOSS_OPEN_TIME.GetInt(0), 0, 0);
        worldBossOpenTime[1] = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, BasisType.WORLD_BOSS_OPEN_TIME.GetInt(1), 0, 0);
        worldBossCloseTime[0] = worldBossOpenTime[0].AddMinutes(BasisType.WORLD_BOSS_PROGRESS_TIME.GetInt(-1));
        worldBossCloseTime[1] = worldBossOpenTime[1].AddMinutes(BasisType.WORLD_BOSS_PROGRESS_TIME.GetInt(-1));
    }

    /// <summary>
    /// Schedules the next world boss change from the server time, so SetWorldBossData must have
    /// filled both windows first.
    /// </summary>
    public void InvaildateWorldBoss() {

      var C  = C_WorldBossOpen(64f);
        StopCoroutine(C);
        // When open, waits until the close time of the window containing now plus one second and
        // then marks the boss closed.
        if (OnWorldBoss) {
            if (NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks > worldBossOpenTime[1].Ticks
                && NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks < worldBossCloseTime[1].Ticks) {
                TimeSpan timeDiff = worldBossCloseTime[1] - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
                // The extra second makes the wake-up land just past the boundary, so the next
                // evaluation falls outside the window.
                StartCoroutine(C_WorldBossOpen((float)(timeDiff.TotalSeconds + 1), false));
            } else if (NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks > worldBossOpenTime[0].Ticks
                && NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks < worldBossCloseTime[0].Ticks) {
                TimeSpan timeDiff = worldBossCloseTime[0] - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
                StartCoroutine(C_WorldBossOpen((float)(timeDiff.TotalSeconds + 1), false));
            }
        } else {
            if (NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks < worldBossOpenTime[0].Ticks) {
                TimeSpan timeDiff = worldBossOpenTime[0] - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
                // When closed, waits until the next opening plus one second and then marks the
                // boss open; once both openings have passed nothing is scheduled.
                StartCoroutine(C_WorldBossOpen((float)(timeDiff.TotalSeconds + 1), true));
            } else if (NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks < worldBossOpenTime[1].Ticks) {
                TimeSpan timeDiff = worldBossOpenTime[1] - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
                StartCoroutine(C_WorldBossOpen((float)(timeDiff.TotalSeconds + 1), true));
            }
        }
    }

    /// <summary>
    /// Shows the localized opening notice for 5 seconds, then recomputes the world boss schedule.
    /// </summary>
    public void WorldBossOpenNotice()
    {
        BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(LocalizationData.Instance.GetWord(90367), 5f);
        InvaildateWorldBoss();
    }

    /// <summary>
    /// After the wait it sets OnWorldBoss, refreshes the town icon if the town UI exists and
    /// re-evaluates, which keeps the open/close cycle going.
    /// </summary>
    private IEnumerator C_WorldBossOpen(float time = 64f, bool isOpen = false) {
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(time));
        OnWorldBoss = isOpen;
        if (TownUIManager.IsInatance) TownUIManager.Instance.townWindow.InvaildateByWorldBossIcon();
        InvaildateWorldBoss();
    }

    

    #region STAGE_REWARD

	// 해외 이벤트
	public void SetGameResultData(GameUpdateData data)
	{
		// Stores the payload as given, without calling Renew.
		gameResultData = data;
	}

	
	/// <summary>
	/// Clears the friend hero so it isn't carried into the next battle.
	/// </summary>
	public void UseFriend()
	{
		friendData = null;
	}

    /// <summary>
    /// Sends the dungeon type, stage index and, when fuid is not -1, the friend uid; the reply sets
    /// randomIndex and friend data and reports analytics events.
    /// </summary>
    public void SendEnterDungeon(E_InGameType type, int stageIndex, int fuid = -1) {
        SFSObject param = SFSObject.NewInstance();
        param.PutByte("1", (byte)type);
        param.PutInt("2", stageIndex);
        if (fuid != -1) param.PutInt("3", fuid);
        Protocol.EnterDungeon.Send(param, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode rCode) => {
            if (isSuccess) {
                // Stored as an ObscuredInt and later used as the index into the random table in
                // every end request.
                if (sfsObject.ContainsKey("c")) randomIndex = (ObscuredInt)sfsObject.GetInt("c");

                if (type == E_InGameType.PVP_5v5) {
                    GameDataManager.Instance.AddStatData(GameStatKey.PVP_5v5_COUNT);
                }

                if (sfsObject.ContainsKey("1")) {
                    GameUpdateData data = new GameUpdateData(sfsObject.GetSFSObject("1"));
                    data.Renew();
                }

                // 던전에 친구 데이터 내려옴
                if (sfsObject.ContainsKey("2")) friendData = new HeroSimpleData(sfsObject.GetSFSObject("2"));
                else friendData = null;

                // Builds one EquipSimpleData per element of the array under key "3".
                if (sfsObject.ContainsKey("3")) {
                    ISFSArray e = sfsObject.GetSFSArray("3");
                    friendEquipData = new EquipSimpleData[e.Count];
                    for (int i = 0; i < e.Count; i++) {
                        friendEquipData[i] = new EquipSimpleData(e.GetSFSObject(i));
                    }
                } else {
                    friendEquipData = null;
                }

                // Stage starts are reported as the normal-start retention event for indices up to
                // 70 and as the hard-start event above; index 1 also reports a first-time event.
                if(type == E_InGameType.Stage){
                    if(stageIndex <= 70){
						if(stageIndex == 1) NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("SilonForest1-1Start");
                        NonCreateSingleton<AdbrixManager>.Instance.Retention("NormalDungeonStartar");
                    }else{
                        NonCreateSingleton<AdbrixManager>.Instance.Retention("HardDungeonStartar");
                    }
                }else if(type == E_InGameType.Daily){
                    NonCreateSingleton<AdbrixManager>.Instance.Retention("DailyDungeonStartar");
					NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("DailyDungeonOnetimeComplete");
					NonCreateSingleton<AchievementManager>.Instance.UnlockAchievement("ACHIEVEMENT_ID_DAILY_DUNGEON");
                }else if(type == E_InGameType.InfiniteTower){
					NonCreateSingleton<AdbrixManager>.Instance.Retention("InfinityTowerStartar");
					NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("InfinityTowerOnetimeComplete");
				}else if(type == E_InGameType.Weekly) {
					NonCreateSingleton<AdbrixManager>.Instance.Retention("DayDungeonStartar");
					NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("DayDungeonOnetimeComplete");
					NonCreateSingleton<AchievementManager>.Instance.UnlockAchievement("ACHIEVEMENT_ID_WEEKLY_DUNGEON");
				}

                // Runs a pending one-shot callback and clears it, so it fires once per successful
                // entry.
                if (Protocol.ServerCallbackEvent != null) {
                    Protocol.ServerCallbackEvent();
                    Protocol.ServerCallbackEvent = null;
				}
            } else {
                // On failure only the server error lookup runs, and no entry state is changed.
                LocalizationData.Instance.GetSeverErrorToString(code, rCode);
            }
        });
    }

    /// <summary>
    /// Reports the battle result. The reply updates challenge levels or daily boss progress, stores
    /// the result payload and event URL, then hands off to ProcessDungeonResult.
    /// </summary>
    public void SendEndDungeon(bool isClear) {
        E_InGameType type = IngameType;

        SFSObject param = SFSObject.NewInstance();
        // Sends the stage or dungeon id, the type, the rank and, for daily dungeons, the boss
        // damage of this attempt.
        param.PutInt("1", GetStageId());
        param.PutByte("2", (byte)type);
        param.PutInt("3", GetRank(isClear));
        if (type == E_InGameType.Daily) param.PutInt("4", GetBossDamageAmount());
        // Sends the random table value at the index the server gave on entry.
        param.PutInt("r", RandomTableDataHelper.Instance.randomArr[randomIndex]);
        Protocol.ExitDungeon.Send(param, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode rCode) => {

            // The tower level advances only when the cleared level equals the current level.
            // Example: current 7, clearing 7 gives 8, and clearing 5 changes nothing.
            if (type == E_InGameType.InfiniteTower) {
                // Clearing level 5 or higher unlocks the tower achievement.
                if (dungeonInfo.Level == challengeModeInfo.infinityDungeonLevel && isClear) {
                    ++challengeModeInfo.infinityDungeonLevel;
                    GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_INFINITE_CURRENT_LEVEL, challengeModeInfo.infinityDungeonLevel);
                }

                if (dungeonInfo.Level >= 5 && isClear) {
                    NonCreateSingleton<AchievementManager>.Instance.UnlockAchievement("ACHIEVEMENT_ID_INFINITE_TOWER");
                }
            }
            else if (type == E_InGameType.Weekly) {
                if (dungeonInfo.Level == challengeModeInfo.weekDungeonLevel && isClear) {
                    ++challengeModeInfo.weekDungeonLevel;
                    GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_WEEKLY_CLEAR_LEVEL, challengeModeInfo.weekDungeonLevel);
                }
            }
            else if (type == E_InGameType.Daily) {
                // Daily flags 1, 2 and 4 map to stat slots 1, 2 and 3, and each slot follows the
                // same rules.
                if (isClear) {
                    int maxLevel = 0;
                    // Beating a new highest level records it and moves the current dungeon to the
                    // next level at full boss HP, or stays on this level if no next level exists.
                    if (dungeonInfo.flag == 1) {
                        maxLevel = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_MAX_LEVEL_1);
                        // Example: max level 3, clearing level 4 records 4 and points to level 5.
                        if (dungeonInfo.Level > maxLevel) {
                            GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_MAX_LEVEL_1, dungeonInfo.Level);
                            DungeonInfo nextLevelInfo = DungeonDataHelper.Instance.GetDailyDungeonInfo(dungeonInfo.flag, dungeonInfo.Level + 1);
                            if (nextLevelInfo != null) {
                                GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX1, nextLevelInfo.ID);
                                GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP1, nextLevelInfo.BossHp);

                            } else {
                                GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX1, dungeonInfo.ID);
                                GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP1, dungeonInfo.BossHp);
                            }
                        } else {
                            // Re-clearing a level at or below the max resets the current dungeon
                            // to this one at full boss HP.
                            GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX1, dungeonInfo.ID);
                            GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP1, dungeonInfo.BossHp);
                        }
                    }

                    else if (dungeonInfo.flag == 2) {
                        // Flag 2 applies the same rules to stat slot 2.
                        maxLevel = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_MAX_LEVEL_2);
                        if (dungeonInfo.Level > maxLevel) {
                            GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_MAX_LEVEL_2, dungeonInfo.Level);
                            DungeonInfo nextLevelInfo = DungeonDataHelper.Instance.GetDailyDungeonInfo(dungeonInfo.flag, dungeonInfo.Level + 1);
                            if (nextLevelInfo != null) {
                                GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX2, nextLevelInfo.ID);
                                GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP2, nextLevelInfo.BossHp);

                            } else {
                                GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX2, dungeonInfo.ID);
                                GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP2, dungeonInfo.BossHp);
                            }
                        } else {
                            GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX2, dungeonInfo.ID);
                            GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP2, dungeonInfo.BossHp);
                        }
                    }

                    else if (dungeonInfo.flag == 4) {
                        // Flag 4 applies the same rules to stat slot 3.
                        maxLevel = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_MAX_LEVEL_3);
                        if (dungeonInfo.Level > maxLevel) {
                            GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_MAX_LEVEL_3, dungeonInfo.Level);
                            DungeonInfo nextLevelInfo = DungeonDataHelper.Instance.GetDailyDungeonInfo(dungeonInfo.flag, dungeonInfo.Level + 1);
                            if (nextLevelInfo != null) {
                                GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX3, nextLevelInfo.ID);
                                GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP3, nextLevelInfo.BossHp);

                            } else {
                                GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX3, dungeonInfo.ID);
                                GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP3, dungeonInfo.BossHp);
                            }
                        } else {
                            GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX3, dungeonInfo.ID);
                            GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP3, dungeonInfo.BossHp);
                        }
                    }

                    // After a clear the in-memory boss HP goes back to full.
                    NonCreateSingleton<GameManager>.Instance.dungeonInfo.curBossHP = dungeonInfo.BossHp;
                } else {
                    // On failure the boss's remaining HP is saved so the next attempt resumes from
                    // it; raidDamageCont must be set by SetRaidBoss.
                    if (dungeonInfo.flag == 1) {
                        GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP1, (int)raidDamageCont.CurHp);
                    } else if (dungeonInfo.flag == 2) {
                        GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP2, (int)raidDamageCont.CurHp);
                    } else if (dungeonInfo.flag == 4) {
                        GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP3, (int)raidDamageCont.CurHp);
                    }

                    NonCreateSingleton<GameManager>.Instance.dungeonInfo.curBossHP = (int)raidDamageCont.CurHp;
                }
            }

            // The result payload from key "1" replaces any earlier payload, or becomes null.
            if (sfsObject.ContainsKey("1")) {
                gameResultData = new GameUpdateData(sfsObject.GetSFSObject("1"));
            } else {
                gameResultData = null;
            }

            // event rewawrd
            if (sfsObject.ContainsKey("2")) {
                // An empty string here lets repeat battles continue in CheckNextRepeat.
                crossEventUrl = sfsObject.GetUtfString("2");
            } else {
                crossEventUrl = string.Empty;
            }

            // Runs after the progress stats above are written, so the result window sees updated
            // data.
            ProcessDungeonResult(isClear);
        });
    }

    /// <summary>
    /// Reports total world boss damage; the reply's result payload sits under key "4".
    /// </summary>
    public void SendEndWorldBoss(){
		SFSObject param = SFSObject.NewInstance();
		param.PutInt("1", GetStageId());
        param.PutInt("2", (int)totalWorldbossDamage);
        param.PutInt("r", RandomTableDataHelper.Instance.randomArr[randomIndex]);
		Protocol.EndWorldBossBattle.Send(param, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode rCode) => {
			// Rank and damage values are read from the reply but not used further in this method.
			int rank = sfsObject.GetInt("1");
			int damage = sfsObject.GetInt("2");
			int totalDamage = sfsObject.GetInt("3");
            if (sfsObject.ContainsKey("4")) {
                gameResultData = new GameUpdateData(sfsObject.GetSFSObject("4"));
            } else {
                gameResultData = null;
            }
            ProcessDungeonResult();
		});
	}
    // end pvp, siege
    public void SendEndPVP(bool isWin, int enemyId) {
        // Reports the PVP or siege outcome against enemyId; the point change is stored in
        // deltaPoint.
        E_InGameType type = IngameType;

        SFSObject param = SFSObject.NewInstance();
        param.PutInt("1", enemyId);
        param.PutByte("2", (byte)type);
        param.PutByte("3", isWin ? (byte)1 : (byte)0);
        param.PutInt("r", RandomTableDataHelper.Instance.randomArr[NonCreateSingleton<GameManager>.Instance.randomIndex]);
        Protocol.FinishPVPBattle.Send(param, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode rCode) =>{
            // Read without a key check, so the reply must carry key "1".
            GameDataManager.Instance.deltaPoint = sfsObject.GetInt("1");

            if (sfsObject.ContainsKey("2")) {
                gameResultData = new GameUpdateData(sfsObject.GetSFSObject("2"));
            } else {
                gameResultData = null;
            }

            ProcessDungeonResult(isWin);
        });
    }

    /// <summary>
    /// Reports a guild battle outcome with the enemy and guild ids; the result payload is under key
    /// "1".
    /// </summary>
    public void SendEndGuildBattle(bool isWin, int enemyId, int guildId) {
        SFSObject param = SFSObject.NewInstance();

        param.PutBool("1", isWin);
        param.PutInt("2", enemyId);
        param.PutInt("3", guildId);

        Protocol.FinishGuildBattle.Send(param, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode rCode) => {
            if (sfsObject.ContainsKey("1")) {
                gameResultData = new GameUpdateData(sfsObject.GetSFSObject("1"));
            } else {
                gameResultData = null;
            }

            ProcessDungeonResult(isWin);
        });
    }

    /// <summary>
    /// Reports the final guild dungeon damage and a clear rank.
    /// </summary>
    public void SendEndGuildDungeon() {
        SFSObject param = SFSObject.NewInstance();

        param.PutInt("1", GetStageId());
        param.PutInt("2", GetBossDamageAmount());
        // The rank is taken as a clear rank and sent as a single byte.
        param.PutByte("3", (byte)GetRank(true));

        Protocol.EndGuildDungeon.Send(param, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode rCode) => {
            if (sfsObject.ContainsKey("1")) {
                gameResultData = new GameUpdateData(sfsObject.GetSFSObject("1"));
            } else {
                gameResultData = null;
            }

            // Always passes false, so for a guild dungeon the result window opens in its non-clear
            // state without the fail window.
            ProcessDungeonResult(false);
        });
    }

    /// <summary>
    /// Common result handling: renews the payload, updates stage progress on a stage clear, opens
    /// the fitting result window and shows the damage meter after a delay.
    /// </summary>
    private void ProcessDungeonResult(bool isClear = false) {
        E_InGameType type = IngameType;
        int id = GetStageId();
        int rank = GetRank(isClear);

        // Renew applies the server payload to local data before the windows read it.
        if (this.gameResultData != null) {
            this.gameResultData.Renew();
        }

        if (type == E_InGameType.Stage) {
            // Runs for every stage result, clear or not.
            StageDataHelper.Instance.SetReceiveStage(id, false);
            
            if (isClear) {
                // 스테이지 오픈
                CheckContentOpen(id, GameDataManager.Instance.userInfo.CurrentMaxStage);
                
                // CheckContentOpen just above must run before CurrentMaxStage is raised, because
                // it only acts when the id exceeds the old maximum.
                if (id > GameDataManager.Instance.userInfo.CurrentMaxStage) {
                    GameDataManager.Instance.userInfo.CurrentMaxStage = id;

                    // Every tenth stage up to 70 in adventure mode shows a notice naming the
                    // chapter. Example: id 30 uses chapter index 30 / 10 - 1 = 2.
                    if (BattleUIManager.Instance.isAdventure && id <= 70 && id % 10 == 0)
                        BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(string.Format(LocalizationData.Instance.GetWord(85392), Extensions.GetStageName(id / 10 - 1, -1)), 5f);
                }

                // Taken before the rank update below; a stored rank of 0 means the stage had never
                // been cleared.
                StageDataHelper.Instance.isFirstClear = StageDataHelper.Instance.GetStageByID(id).Rank == 0;
 
                // The stored rank only rises, so a weaker clear never lowers the stars.
                if (rank > StageDataHelper.Instance.GetStageByID(stage.ID).Rank) StageDataHelper.Instance.GetStageByID(stage.ID).Rank = rank;
                StageDataHelper.Instance.GetTotalStarByBalance();

                // Clears are only counted for stages with a positive cap, which CheckNextRepeat
                // compares against.
                if (stage.maxClearCount > 0){
                    stage.ClearNum++;
                }

                if (id >= 10) {
                    NonCreateSingleton<AchievementManager>.Instance.UnlockAchievement("ACHIEVEMENT_ID_STAGE_CLEAR");
                }
            }
        }
        // A clear, the world boss and other types show the clear window after 3 seconds of delay
        // for the meter; the fail window, shown for Stage, InfiniteTower and Weekly losses, uses
        // no delay.
        float delay = 3f;
        if (isClear) {
            BattleUIManager.Instance.stageClearWindow.ShowWindow(true);
        } else if (IsShowFailWindow(type)) {
            delay = 0;
            BattleUIManager.Instance.stageFailWindow.ShowWindow();
        }else if(IngameType == E_InGameType.WorldBoss){
            BattleUIManager.Instance.stageClearWindow.ShowWindow(true);
        }else {
            BattleUIManager.Instance.stageClearWindow.ShowWindow(false);
        }

        // AddTo ties the timer to this object, so it is cancelled if the object is destroyed
        // first.
        Observable.Timer(TimeSpan.FromSeconds(delay)).Subscribe(_ => {
            if (BattleUIManager.IsInatance) BattleUIManager.Instance.battleWindow.ShowDamegeMeter();
        }).AddTo(this);
    }

    /// <summary>
    /// Only a new highest stage can open content; config entries 3, 2, 1, 4 and 5 are compared in
    /// that order and the first match opens one window.
    /// </summary>
    void CheckContentOpen(int stageId, int maxStage){
        if (stageId > maxStage) {
            if (stageId == BasisType.CONTENTS_OPEN_LEVEL.GetInt(3)) {
                PopupUIManager.Instance.contentOpenWindow.ShowWindow(E_InGameType.InfiniteTower);
            } else if (stageId == BasisType.CONTENTS_OPEN_LEVEL.GetInt(2)) {
                PopupUIManager.Instance.contentOpenWindow.ShowWindow(E_InGameType.Weekly);
            } else if (stageId == BasisType.CONTENTS_OPEN_LEVEL.GetInt(1)) {
                PopupUIManager.Instance.contentOpenWindow.ShowWindow(E_InGameType.Daily);
            } else if (stageId == BasisType.CONTENTS_OPEN_LEVEL.GetInt(4)) {
                PopupUIManager.Instance.contentOpenWindow.ShowWindow(E_InGameType.PVP_3v3);
            } else if (stageId == BasisType.CONTENTS_OPEN_LEVEL.GetInt(5)) {
                PopupUIManager.Instance.contentOpenWindow.ShowWindow(E_InGameType.PVP_5v5);
            }
        }
    }

    #endregion

    #region INGAME_INFO
    /// <summary>
    /// Damage dealt in this attempt: starting HP minus current HP, or 0 with no damage controller.
    /// Example: 50000 at the start and 12000 left gives 38000.
    /// </summary>
    private int GetBossDamageAmount() {
        if (raidDamageCont == null) return 0;
        return (int)(raidBossFirstHp - raidDamageCont.CurHp);

    }

    /// <summary>
    /// Picks the stage id for stage play and the dungeon id otherwise.
    /// </summary>
    private int GetStageId() {
        return(IngameType == E_InGameType.Stage) ? stage.ID : dungeonInfo.ID;
    }

    /// <summary>
    /// A stage clear gives the 1 to 3 star result; a clear of any other type gives 1, and a loss
    /// gives 0.
    /// </summary>
    private int GetRank(bool isClear = true) {

        return (isClear) ? (IngameType == E_InGameType.Stage) ? GetStageResult() : 1 : 0;

    }

    /// <summary>
    /// Only these three types open the fail window on a loss.
    /// </summary>
    private bool IsShowFailWindow(E_InGameType type) {
        return (type == E_InGameType.Stage || type == E_InGameType.InfiniteTower || type == E_InGameType.Weekly);
    }

    #endregion

    /// <summary>
    /// Freezes the battle at its end: hides the battle UI, records the end time, stops AI, plays
    /// the result sound and animation, then stops the scene.
    /// </summary>
    public void ProcessInGameEnd(bool isClear) {
        // Flags the scene as ending before the later teardown steps run.
        SceneManager.Instance.processInGameEnd = true;

        BattleUIManager.Instance.battleWindow.HideWindow(); // 로비 돌아갈때까지 숨기기
        // OnHUD
        HUDManager.instance.SetActiveHUDManager(false);       

        // 인게임 타임 정지 
        SetGameEndTime();

        // Cancels pending hero actions and removes the friend hero and the global selected friend
        // before AI is turned off.
        NonCreateSingleton<HeroManager>.Instance.CancelAllReservation();
        NonCreateSingleton<HeroManager>.Instance.RemoveFriend();
        Globals.selectedFriend = null;

        NonCreateSingleton<HeroManager>.Instance.SetActiveAllPlayerAI(false);
        NonCreateSingleton<PetManager>.Instance.SetActivePetAI(false);
		NonCreateSingleton<HeroManager>.Instance.InactiveAllPlayerScreenEffect ();

		// Monsters are only killed on a clear, so the heroes' victory animation can't walk onto
		// live monsters.
		if(NonCreateSingleton<MonsterGenerator>.Instance != null && isClear){
			// 몬스터 밟기 방지
			NonCreateSingleton<MonsterGenerator>.Instance.MonsterAllDie();
		}

        if (isClear) {
            NonCreateSingleton<SoundManager>.Instance.StopBGM();
            if (Globals.IsBattle()) {
                NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Battle_Win");
            } else {
                NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_DungeonResult_Clear");
            }
			NonCreateSingleton<HeroManager>.Instance.PlayClearAnimation();
        } else {
            if (Globals.IsBattle()) {
                NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Battle_Lose");
            } else {
                NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_DungeonResult_Fail");
            }
        }
        // Marks the multiplayer session as finished for the multiplayer manager.
        NonCreateSingleton<MultiManager>.Instance.gameCompleted = true;

        // Runs last, after every state change above is in place.
        SceneManager.Instance.StopInstant();
    }
    #endregion

    #region LOAD_DUNGEON_DATA

    /// <summary>
    /// On success copies the weekly and tower levels from stats, builds the challenge info and
    /// calls back; on failure the callback never runs.
    /// </summary>
    public void LoadChallengeData(Action callback) {
        Protocol.ChallengeModeInfo.Send(null, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) => {
            if (isSuccess) {
                GameDataManager.Instance.userInfo.WeeklyDungeonLevel = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_WEEKLY_CLEAR_LEVEL);
                GameDataManager.Instance.userInfo.InfinityTowerLevel = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_INFINITE_CURRENT_LEVEL);

                challengeModeInfo = new ChallengeModeInfo(sfsObject);
                callback();
            }
        });
    }

    /// <summary>
    /// Builds the three daily dungeon entries from saved stats and calls back; it reads only local
    /// stats and sends no request.
    /// </summary>
    public void LoadDailyDungeonData(Action callback) {
        dailyDungeonData = new Dictionary<byte, DailyDungeonData>();
        DailyDungeonData dailyData;
        DungeonInfo info;
        int maxLevel, bossHp;

        int dungeonIndex = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX1);
        // A stored index of 0 means no current dungeon yet, so the entry starts at max level + 1
        // with boss HP 0. Example: max level 3 gives level 4.
        if (dungeonIndex == 0) {
            // 아직안깬상태
            maxLevel = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_MAX_LEVEL_1);
            dailyData = new DailyDungeonData(1, maxLevel + 1, 0);
            dailyDungeonData.Add(1, dailyData);
        } else {
            // The dictionary indexer throws if the stored dungeon index has no entry.
            info = DungeonDataHelper.Instance.dungeonInstantDic[dungeonIndex];
            bossHp = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP1);
            dailyData = new DailyDungeonData(1, info.Level, bossHp);
            dailyDungeonData.Add(1, dailyData);
        }

        dungeonIndex = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX2);
        if (dungeonIndex == 0) {
            // 아직안깬상태
            maxLevel = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_MAX_LEVEL_2);
            dailyData = new DailyDungeonData(2, maxLevel + 1, 0);
            dailyDungeonData.Add(2, dailyData);
        } else {
            info = DungeonDataHelper.Instance.dungeonInstantDic[dungeonIndex];
            bossHp = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP2);
            dailyData = new DailyDungeonData(2, info.Level, bossHp);
            dailyDungeonData.Add(2, dailyData);
        }

        dungeonIndex = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX3);
        if (dungeonIndex == 0) {
            // 아직안깬상태
            maxLevel = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_MAX_LEVEL_3);
            dailyData = new DailyDungeonData(4, maxLevel + 1, 0);
            dailyDungeonData.Add(4, dailyData);
        } else {
            info = DungeonDataHelper.Instance.dungeonInstantDic[dungeonIndex];
            bossHp = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_BOSS_HP3);
            dailyData = new DailyDungeonData(4, info.Level, bossHp);
            dailyDungeonData.Add(4, dailyData);
        }

        // The callback runs after all three entries are added.
        callback();
    }

#endregion

    /// <summary>
    /// Continues the UI tutorial while parts remain; past the last part it clears the tutorial
    /// flags and destroys the tutorial UI if one exists.
    /// </summary>
    public void StartUITutorial(bool restart = false) {
        if (Globals.curTutorialPart <= TutorialData.LastUITutorialPart) {
            // While waiting for a clear signal, the tutorial isn't restarted.
            if (Globals.isUITutorialWaitClear) return;            // 광고 로딩시 등 필요시
            BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(restart);
        } else if (BaseUIManager<TutorialUIManager>.IsInstance) {
            Globals.isUITutorial = false;
            Globals.curTutorialPart = UITutorialPart.None;
            BaseUIManager<TutorialUIManager>.Instance.DestroyUI();
        }
    }

    // Load OpneWorld
    private bool sceneChangeInOpenWorld { get; set; }

    /// <summary>
    /// Camera state saved before an open-world scene change and restored by
    /// LoadOpenWorldCameraWhenSceneChange.
    /// </summary>
    private Vector3 curCameraRot { get; set; }
    private Vector3 curCameraOff { get; set; }
    private float curCameraDist { get; set; }

    /// <summary>
    /// Sets the flag that makes CameraInit restore this view instead of playing the dungeon's
    /// opening event.
    /// </summary>
    public void SaveOpenWorldCameraWhenSceneChange() {
        sceneChangeInOpenWorld = true;
        curCameraRot = CameraManager.Instance.rotation;
        curCameraOff = CameraManager.Instance.offset;
        curCameraDist = CameraManager.Instance.distance;
    }

    /// <summary>
    /// Writes back the saved rotation, offset and distance, then applies them.
    /// </summary>
    public void LoadOpenWorldCameraWhenSceneChange() {
        CameraManager.Instance.rotation = curCameraRot;
        CameraManager.Instance.offset = curCameraOff;
        CameraManager.Instance.distance = curCameraDist;
        CameraManager.Instance.RenewCamera();
    }

    /// <summary>
    /// Maps the saved respawn zone to a scene number through the spawn data.
    /// </summary>
    public int GetRespawnSceneNo() {
        int zoneIndex = GetRespawnZoneIndex();
        return DungeonMonsterSpawnDataHelper.Instance.GetSceneNoFromZoneIndexOfHeroSpawn(zoneIndex);
    }

    /// <summary>
    /// Reads the saved spawn zone for the current open-world dungeon, defaulting to zone 1 when
    /// none is stored.
    /// </summary>
    public int GetRespawnZoneIndex() {
        int zoneIndex = 1;
        if (PlayerPrefs.HasKey(string.Format("OPENWORLD_START_SPAWN_{0}", Globals.openWorldDungeonIndex))) {
            zoneIndex = PlayerPrefs.GetInt(string.Format("OPENWORLD_START_SPAWN_{0}", Globals.openWorldDungeonIndex));
        } 
        return zoneIndex;
    }

    /// <summary>
    /// Loads the scene for the saved respawn zone; only the two listed dungeon indexes have a name
    /// pattern, and any other index loads nothing.
    /// </summary>
    public void LoadOpenWorldScene() {
        int sceneNo = GetRespawnSceneNo();
        // Example: scene number 3 gives "openworld_Lv3" for the first index and "openworld00_3"
        // for the second.
        if (Globals.openWorldDungeonIndex == 58001) {
            LoadingManager.Load(string.Format("openworld_Lv{0}", sceneNo));
        } else if (Globals.openWorldDungeonIndex == 58003) {
            LoadingManager.Load(string.Format("openworld00_{0}", sceneNo));
        }
    }

    /// <summary>
    /// Same naming as the overload above, with an explicit scene number.
    /// </summary>
    public void LoadOpenWorldScene(int sceneNo) {
        if (Globals.openWorldDungeonIndex == 58001) {
            LoadingManager.Load(string.Format("openworld_Lv{0}", sceneNo));
        } else if (Globals.openWorldDungeonIndex == 58003) {
            LoadingManager.Load(string.Format("openworld00_{0}", sceneNo));
        }
    }

    /// <summary>
    /// Replaces the open-content list with the converted server values.
    /// </summary>
    public void SetUpdateContents(int[] contents) {
        if (UpdateContents == null) {
            UpdateContents = new List<ContentsType>();
        }

        // Clearing first means content missing from the new array becomes closed.
        UpdateContents.Clear();
        for (int i=0; i<contents.Length; i++) {
            UpdateContents.Add(contents[i].ToEnum<ContentsType>());
        }
    }
    
    /// <summary>
    /// SetUpdateContents must have run first, since the list is created there; a closed content
    /// shows a message unless ShowMsg is false.
    /// </summary>
    public bool IsOpenContent(ContentsType type, bool ShowMsg = true) {
		bool isOpen = UpdateContents.Contains(type);
		if (!isOpen && ShowMsg) {
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(90530);
		}
        return isOpen;
    }

    /// <summary>
    /// Requests a purchase payload for the shop item and passes the string from key "1" to the
    /// callback; on failure the callback never runs.
    /// </summary>
    public void GetPayload(int cashShopId, Action<string> callback) {
        // request genarate developer payload
        SFSObject param = SFSObject.NewInstance();
        param.PutInt("1", cashShopId);

        Protocol.GenerateDeveloperPayload.Send(param, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) => {
            if (isSuccess) {

                if (sfsObject.ContainsKey("2")) {
                    // Updated only when the reply includes key "2".
                    bIsRubyEvent = Extensions.ToBool(sfsObject.GetByte("2"), 0);
                }

                callback(sfsObject.GetUtfString("1"));
            }
        });
    }

    /// <summary>
    /// Purchase chain: server payload, then the store purchase, then server verification of the
    /// receipt, then the caller's callback.
    /// </summary>
    public void Purchase(CashShop data, Action<SFSObject> callback) {
        // Shows the spinner and sets isStay; both are cleared only when the final purchase request
        // succeeds.
        NonCreateSingleton<NetworkManager>.Instance.isStay = true;
        BasisPopupUIManager.Instance.spinerWindow.ShowSpiner();

        // The payload from the server is passed into the store purchase.
        GetPayload(data.id, (string payload) => {
            NonCreateSingleton<IAPManager>.Instance.purchaseConsumableProduct(data.google_product_id, payload, (IAPProductInfo product) => {
                // request send cash shop product purchase
                SFSObject param = SFSObject.NewInstance();
                param.PutInt("1", data.id);
                param.PutByte("2", (byte)0);
                param.PutUtfString("3", data.google_product_id);
                // The receipt JSON is encrypted with the connection's key and IV before sending,
                // and the signature goes alongside as plain text.
                param.PutByteArray("4", NonCreateSingleton<NetworkManager>.Instance.GameServerConnector.GetEncrypterWithKeyIv(product.GoogleProduct.originalJson));
                param.PutUtfString("5", product.GoogleProduct.signature);

                Protocol.BuyCashShopProduct.Send(param, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) => {
                    if (isSuccess) {
                        NonCreateSingleton<NetworkManager>.Instance.isStay = false;
                        BasisPopupUIManager.Instance.spinerWindow.HideSpiner();

                        // The caller's callback runs before the payment report below.
                        callback(sfsObject);

                        var price = NonCreateSingleton<IAPManager>.Instance.GetPriece(data.google_product_id);

                        if (price != null) {
                            // Parses the price after removing the currency symbol for its code.
                            // Example: "$4.99" with "$" as the symbol parses to 4.99.
                            double value = double.Parse(price.price.Replace(CurrencyHelper.GetCurrencySymbol(price.currencyCode), string.Empty));
                            
                            Partytrack.sendPayment(data.name_id.ToString(), 1, price.currencyCode, value);
                        }
                    }
                });
            });
        });
    }

    /// <summary>
    /// Returns false for every input; ShowMsg is not read.
    /// </summary>
    public bool IsCBT(bool ShowMsg = true) {
        return false;
    }
    
    /// <summary>
    /// Replaces the completed levels with the given bytes; null leaves the list as it was, but
    /// still creates it if missing.
    /// </summary>
    public void SetCompleteSpoonReward(byte[] level) {
        if (completeSpoonReward == null) {
            completeSpoonReward = new List<int>();
        }
        
        if (level == null) {
            return;
        }
        
        completeSpoonReward.Clear();
        for(int i=0; i<level.Length; i++) {
            completeSpoonReward.Add(level[i]);
        }
    }
    
    /// <summary>
    /// Adds a single level once; a level already present isn't added again.
    /// </summary>
    public void SetCompleteSpoonReward(int level) {
        if (completeSpoonReward == null) {
            completeSpoonReward = new List<int>();
        }

        if (!IsCompleteSpoonReward(level)) {
            completeSpoonReward.Add(level);
        }
    }
    
    /// <summary>
    /// The list must exist, so one of the setters must have run first.
    /// </summary>
    public bool IsCompleteSpoonReward(int level) {
        return completeSpoonReward.Contains(level);
    }
    
    /// <summary>
    /// Any nonzero stored value counts as complete.
    /// </summary>
    public bool IsCompleteDailySpoonReward() {
        return (GameDataManager.Instance.GetStatData(GameStatKey.VIP_DAILY_REWARD) == 0) ? false : true;
    }
    
    /// <summary>
    /// Writes 1 or 0 straight into the stat list by the stat's code.
    /// </summary>
    public void SetCompleteDailySpoonReward(bool isComplete) {
        GameDataManager.Instance.StatDataList[GameStatKey.VIP_DAILY_REWARD.getCode()] = isComplete ? 1 : 0;
    }

    /// <summary>
    /// Works only in Lobby_Town_RE: refreshes the preview and seat effects, and refreshes the
    /// guild-town hero when no hero is given or the given hero is the leader.
    /// </summary>
    public void RenewHeroEquipEffect(Hero h = null) {
        if (CurrentScene != SceneType.Lobby_Town_RE) { return; }

        RenewRenderHeroEquipEffect(); // 도감, 실제 플레이어
        RenewSeatEquipEffect(); // 대기실

        if (h == null) {
            GuildTownInit.Instance.myHeroCont.RenewEquipEffect(); // 길드타운
        } else if (h.NetID == GameDataManager.Instance.userInfo.LeaderID) {
            GuildTownInit.Instance.myHeroCont.RenewEquipEffect(); // 길드타운
        }
    }

    /// <summary>
    /// Returns -1 when locked, 1 when already claimed and 0 when claimable; too low a VIP level
    /// locks all, and index 0 always counts as claimed.
    /// </summary>
    public int IsGetNormalReward(int idx) {
        if(VIPDataHelper.Instance.GetCurVIP().level < BasisType.MAP_CLEAR_SPOON_LIMIT.GetInt(-1)) return -1;
        if (idx == 0) { return 1; }
        // Claimed flags are bits of one stat, with index idx at bit idx - 1. Example: idx 3 reads
        // bit 2, so a stat of 4 returns 1.
        if ((GameDataManager.Instance.GetStatData(GameStatKey.IS_GET_NORMAL_CLEAR_REWARD) >> (idx - 1) & 1) == 1) { return 1; }
        // Reward idx unlocks at max stage idx * 10. Example: idx 2 needs stage 20.
        if (idx*10 > GameDataManager.Instance.userInfo.CurrentMaxStage) { return -1; }
        return 0;
    }

    /// <summary>
    /// Same scheme with the hard stat; reward idx unlocks at max stage (idx + 7) * 10, so idx 2
    /// needs stage 90.
    /// </summary>
    public int IsGetHardReward(int idx) {
        if (VIPDataHelper.Instance.GetCurVIP().level < BasisType.MAP_CLEAR_SPOON_LIMIT.GetInt(-1)) return -1;
        if (idx == 0) { return 1; }
        if ((GameDataManager.Instance.GetStatData(GameStatKey.IS_GET_HARD_CLEAR_REWARD) >> (idx - 1) & 1) == 1) { return 1; }
        if ((idx + 7) * 10 > GameDataManager.Instance.userInfo.CurrentMaxStage) { return -1; }
        return 0;
    }

    /// <summary>
    /// Same scheme with the hell stat; reward idx unlocks at max stage (idx + 14) * 10, so idx 1
    /// needs stage 150.
    /// </summary>
    public int IsGetHellReward(int idx) {
        if (VIPDataHelper.Instance.GetCurVIP().level < BasisType.MAP_CLEAR_SPOON_LIMIT.GetInt(-1)) return -1;
        if (idx == 0) { return 1; }
        if ((GameDataManager.Instance.GetStatData(GameStatKey.IS_GET_HELL_CLEAR_REWARD) >> (idx - 1) & 1) == 1) { return 1; }
        if ((idx + 14) * 10 > GameDataManager.Instance.userInfo.CurrentMaxStage) { return -1; }
        return 0; 
    }

    /// <summary>
    /// True if any map clear reward is claimable; condition1 picks normal, hard or hell and
    /// condition2 is the reward index.
    /// </summary>
    public bool IsNewMapClearReward()
    {
        List<Reward> mapRewardList = RewardDataHelper.Instance.GetRewardList(RewardCategoryType.MapClear);
        for (int i = 0; i < mapRewardList.Count; i++)
        {
            if (mapRewardList[i].condition1 == 1)
            {
                if (IsGetNormalReward(mapRewardList[i].condition2) == 0) return true;
            }
            else if (mapRewardList[i].condition1 == 2)
            {
                if (IsGetHardReward(mapRewardList[i].condition2) == 0) return true;
            }
            else if (mapRewardList[i].condition1 == 3)
            {
                if (IsGetHellReward(mapRewardList[i].condition2) == 0) return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Level rewards: 1 when claimed or index 0, -1 above the user's level, 0 when claimable.
    /// Levels 1 to 30 use bits of the first stat and higher levels the second stat, shifted down by
    /// 30; for example level 33 reads bit 2 of the second.
    /// </summary>
    public int IsGetLevelUpReward(int idx) {
		if (idx == 0) { return 1; }
		if(idx > GameDataManager.Instance.userInfo.Level) { return -1; }
		if (idx <= 30) { if ((GameDataManager.Instance.GetStatData(GameStatKey.IS_GET_LEVEL_UP_REWARD1) >> (idx - 1) & 1) == 1) { return 1; } }
		else { idx -= 30; if ((GameDataManager.Instance.GetStatData(GameStatKey.IS_GET_LEVEL_UP_REWARD31) >> (idx - 1) & 1) == 1) { return 1;} }
        return 0;
    }

    /// <summary>
    /// True if any level-up reward, by its condition1 level, is claimable.
    /// </summary>
    public bool isNewLevelUpReward()
    {
        List<Reward> mapRewardList = RewardDataHelper.Instance.GetRewardList(RewardCategoryType.LevelUp);
        for (int i = 0; i < mapRewardList.Count; i++)
        {
            if (IsGetLevelUpReward(mapRewardList[i].condition1) == 0) return true;
        }

        return false;
    }

    // GuildDungeon
    public int GetGuildDungeonScore()
    {
        // Sums each wave's damage divided by 1000, truncating per wave. Example: waves 12345 and
        // 6789 give 12 + 6 = 18.
        int score = 0;
        for (int i=0; i<guildDungeonScore.Count; ++i)
        {
            score += (int)(guildDungeonScore[i] * 0.001f);
        }

        return score;
    }

    /// <summary>
    /// Raw total of the recorded wave damage; with the example above, 19134.
    /// </summary>
    public int GetGuildDungeonDamage()
    {
        int damage = 0;
        for (int i = 0; i < guildDungeonScore.Count; ++i)
        {
            damage += (int)guildDungeonScore[i];
        }

        return damage;
    }

    /// <summary>
    /// Recorded score plus the damage not yet recorded, divided by 1000.
    /// </summary>
    public int GetCurGuildDungeonScore()
    {
        // Example: a running total of 25000 with 19134 recorded gives (25000 - 19134) / 1000 = 5,
        // so the score is 18 + 5 = 23.
        int damage = (int)(((long)SceneManager.Instance.damageRecord.totalDamage.Value - GetGuildDungeonDamage()) * 0.001f);
        return damage + GetGuildDungeonScore();
    }

    /// <summary>
    /// Clears wave records before a new guild dungeon run.
    /// </summary>
    public void GuildDuneonInit()
    {
        guildDungeonScore.Clear();
    }

    /// <summary>
    /// Records the damage of the current wave and reports its score; only acts in GuildDungeon, and
    /// runs the result flow when isResult is set.
    /// </summary>
    public void SendGuildDungeonDamage(bool isResult, bool isClear = true, Action callback = null)
    {
        if (Extensions.InGameType != E_InGameType.GuildDungeon)
        {
            return;
        } else
        {
            // Wave 0 records the running total; later waves record the total minus all earlier
            // records, so each entry holds only that wave's damage.
            if (SceneManager.Instance.curMonsterWaveIndex == 0)
            {
                guildDungeonScore.Add(SceneManager.Instance.damageRecord.totalDamage.Value);
            } else
            {
                guildDungeonScore.Add(SceneManager.Instance.damageRecord.totalDamage.Value - GetGuildDungeonDamage());
            }

            if (isResult)
            {
                SceneManager.Instance.isShowClear = true;
            }

            // The entry is read back by wave index, so this must run exactly once per wave, in
            // order, starting from wave 0.
            int wave = SceneManager.Instance.curMonsterWaveIndex;

            SFSObject param = SFSObject.NewInstance();
            param.PutInt("1", dungeonInfo.ID);
            // Sends the wave score as damage divided by 1000. Example: 6789 damage sends 6.
            param.PutInt("2", (int)(guildDungeonScore[wave] * 0.001f));
            Protocol.EndGuildDungeon.Send(param, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) => {
                if (isSuccess)
                {
                    gameResultData = null;
                    // On success the result payload is cleared and the same wave score is added to
                    // the guild total.
                    GuildData.Instance.AddGuildDungeonScore((int)(guildDungeonScore[wave] * 0.001f));
                    if (isResult)
                    {
                        ProcessDungeonResult(isClear);
                    }

                    if (callback != null) { callback(); }
                }
            });
        }
    }
}
