/*
 * Runs one battle or dungeon scene from load to clear, and exposes itself through the static
 * Instance that other managers use. Awake registers the instance and, outside town, rebuilds
 * shared effect pools, siege points and the minimap reference. Start then launches a load
 * coroutine that creates heroes, enemies, camera and UI one frame apart, and sets isPlaying at the
 * end. During play, NextWave, NextGroup, StartBattle, StopBattle and StageClear switch the shared
 * stageState between Move and Battle, drive HeroManager and MonsterGenerator, and change the
 * global time scale. Other parts cache pooled skill prefabs by name, batch ally damage samples to
 * the server, step instant-dungeon anger, map positions onto the minimap and send the main hero to
 * open-world NPCs or the boss.
 */
using Script.Data.Enum;
using UniRx;
using UnityEngine;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Sfs2X.Entities;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour
{
    /// <summary>
    /// Set false by StartStage, set true only at the end of the WaitStage load, and set false again
    /// when SendDamageCheck runs with isClear; Update_DamageCheck sends samples only while it is
    /// true.
    /// </summary>
    public bool isPlaying;
    public bool IsSingle;
    /// <summary>
    /// Passed to HeroManager.CreateEnemy by Init_Enemy, and used only in battle modes.
    /// </summary>
    public int[] enemyArr;
    /// <summary>
    /// StopTrainningAttack indexes slots 0 to 5, so this array needs at least six entries when that
    /// method is called.
    /// </summary>
    public TrainningContoroller[] trainningCont;
    /// <summary>
    /// ReleaseTarget calls StopTarget on this controller when it is set; nothing in this class
    /// assigns it.
    /// </summary>
    public BaseController curTargetCont;

    /// <summary>
    /// Both are chosen by Init_StartPoint. enemyStartTran is assigned only in battle modes, so it
    /// stays null in wave, daily, siege and open-world stages.
    /// </summary>
    Transform allyStartTran, enemyStartTran;

    StageState _stageState;
    /// <summary>
    /// StartBattleCoroutine resets this to false in siege mode and then waits each frame until the
    /// server reply sets it back to true. Both success and failure release the wait.
    /// </summary>
    public bool onSiegeBattleStart;         // 시즈 모덴의 시작신호
    public Transform GrardNPC; // 수호 몬스터 던전에 있는  NPC

    /// <summary>
    /// Assigned in every Awake, including town scenes, and cleared in OnDestroy, so the most
    /// recently awakened scene manager is the one other code reaches.
    /// </summary>
    public static SceneManager Instance = null;

    public static bool IsInstance
    {
        get { return Instance != null; }
    }

    /// <summary>
    /// A one-way latch for the current scene: once StageClear sets it, later NextWave, NextGroup
    /// and StageClear calls return at once. Only Awake resets it.
    /// </summary>
    public bool isShowClear;

    /// <summary>
    /// Optional parent object. HideAllGate deactivates every direct child of it at the start of
    /// each NextWave.
    /// </summary>
    public Transform Gates;

    public int allyStandCallCount = 0;  // 11층 이상이면 계속 증가   다른장소에서
    public int enemyStandCallCount = 0;

    public int allyPlayHeroCount = 0;
    public int enemyPlayHeroCount = 0;

    private int lastAllyIndex = 2;
    private int lastEnemyIndex = 2;

    /// <summary>
    /// Instance is assigned before the town check so town scenes can still reach this object. The
    /// rest of the setup runs only for in-game scenes.
    /// </summary>
    void Awake()
    {


        Instance = this;

        if (Globals.isTown)
            return;

        Globals.isInGame = true;

        isShowClear = false;

        // Pools left over from the previous scene are destroyed before AwakePublicPrefab creates
        // fresh pools for the buff, debuff and warning prefabs.
        ObjectPool.DestroyAll();

        AwakePublicPrefab();

        // Reset to None here. The GuardNPC and EndureWave checks in C_NextWave see another value
        // only if other code sets it after Awake.
        Globals.DungeonType = E_DungeonType.None;

        curStageEventIndex = 0;

        // Does nothing unless the in-game type is Siege.
        AwakeSiege();

        Awake_Minimap();
    }

    /// <summary>
    /// Clearing the static reference makes IsInstance false after the scene unloads, so callers do
    /// not reach a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
    }

    // Use this for initialization
    void Start()
    {
        // Town scenes never start the stage flow, and isPlaying keeps its serialized value.
        if (Globals.isTown)
            return;

        StartStage();
    }

    /// <summary>
    /// Clears the guild-town hero's AI target and then stops the attacks of the first six training
    /// controllers. It depends on GuildTownInit.Instance existing.
    /// </summary>
    public void StopTrainningAttack()
    {
        GuildTownInit.Instance.myHeroCont.playerAi.target = null;

        for (int i = 0; i < 6; i++)
        {
            trainningCont[i].StopAttack();
        }
    }

    /// <summary>
    /// Move while heroes travel between waves and Battle while fighting. NextWave,
    /// MoveNextZoneInMultiDungeon, StopBattle and the start of the stage procedure switch it.
    /// </summary>
    public StageState stageState
    {
        set { _stageState = value; }
        get { return _stageState; }
    }

    /// <summary>
    /// Together these select the monster group handed to MonsterGenerator. C_NextWave increments
    /// the wave and resets the group to 0, and NextGroup increments the group within the wave.
    /// </summary>
    public int curMonsterWaveIndex { get; set; }
    public int curMonsterGroupIndex { get; set; }
    public int curStageEventIndex { get; set; }
    /// <summary>
    /// Index of the stage event transform the party travels to next. It is reset to 0 when a
    /// non-open-world stage procedure starts and is advanced only through PlusCurrentPointIndex.
    /// </summary>
    public int curPointIndex { get; set; }

    public void PlusCurrentPointIndex()
    {
        curPointIndex++;
    }

    /// <summary>
    /// Wave indices are zero-based, so with WaveCount 3 this is true once curMonsterWaveIndex
    /// reaches 2.
    /// </summary>
    public bool isLastWave
    {
        get { return (curMonsterWaveIndex + 1) == MonsterGenerator.Instance.WaveCount; }
    }

    /// <summary>
    /// isPlaying stays false until the chosen load coroutine finishes. The HUD manager is switched
    /// on at once, before either coroutine runs its first frame.
    /// </summary>
    private void StartStage()
    {
        isPlaying = false;

        if (Globals.isIngameTutorial)
            StartCoroutine(C_WaitTutorialStage());
        else
            StartCoroutine(WaitStage());

        HUDManager.instance.SetActiveHUDManager(true);
    }

    void HideAllGate()
    {
        // Scenes without gates leave this field null, and the method does nothing for them.
        if (Gates == null)
            return;

        for (int i = 0; i < Gates.childCount; i++)
        {
            Gates.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ignored after stage clear. Otherwise it hides gates, sends queued damage samples, turns off
    /// hero AI, switches to Move, clears debuffs and movement-blocking buffs, speeds up the camera
    /// and starts the formation coroutine.
    /// </summary>
    public void NextWave()
    {
        if (isShowClear)
            return;

        HideAllGate();

        // In this non-clear call the callback runs only in guild dungeons: at once when the queue
        // is empty, or after a successful server reply.
        SendDamageCheck(false, () =>
        {
            GameManager.Instance.SendGuildDungeonDamage(false, true);
        });

        // Hero AI OFF
        HeroManager.Instance.AllPlayerAI(false);

        // stop run ani
        stageState = StageState.Move;

        // Clear HIt Pool
        HeroManager.Instance.StopDebuff();

        HeroManager.Instance.StopUnmovableBuff(); // 이동제한 삭제후 이동

        // Camare Speed Setting
        CameraManager.Instance.SetCameraLerpSpeed(10.0f);

        StartCoroutine(C_NextWave());
    }

    /// <summary>
    /// Single-player dungeons run three phases. First it waits until every living hero can move,
    /// then it marches the heroes to formation slots behind the first hero, and then it sets them
    /// idle. Multi dungeons only clear each player's motion. Both paths then start the group move,
    /// advance the wave and enable the next monsters.
    /// </summary>
    private IEnumerator<YieldInstruction> C_NextWave()
    {
        // Move Point에서 멀리 있는 유저만 Reformation
        if (Globals.IsMultiDungeon == false)
        {
            // Game time runs four times faster while waiting. The 2-second timer adds scaled
            // deltaTime, so the wait ends after about 0.5 real seconds even if a hero never
            // becomes movable.
            Extensions.ChangeTimeScale(4f);
            // 1.모든 오브젝트가 50cm 이내인지 체크 -> TimeScale 회복
            float timer = 0.0f;
            bool go = false;
            while (go == false)
            {
                yield return null;

                timer += Time.deltaTime;

                // The loop stops once no living, non-null hero reports MovePossible false. Null
                // and dead entries never hold the loop.
                go = true;
                for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
                {
                    if (HeroManager.Instance.playerList[i] != null &&
                       HeroManager.Instance.playerList[i].IsDie == false &&
                       HeroManager.Instance.playerList[i].motionCont.MovePossible() == false)
                    {
                        go = false;
                        break;
                    }
                }
                if (timer > 2.0f)
                {
                    go = true;
                }

            }
            Extensions.ChangeTimeScale(1f);

            // 2.다음 wave 출발지 구하기 -> 뒤로 완전 다시 위치시키기
            Transform nextPoint = StageEventManager.Instance.GetStageEvent(curPointIndex);

            var firstHero = HeroManager.Instance.GetFirstHeroCont();
            firstHero.motionCont.LookAt(nextPoint.position, true);
            var pivot = firstHero.cachedTran;

            // 2-1.각 플레이어 타겟 포지션 설정
            Vector3[] dest = new Vector3[HeroManager.Instance.playerList.Count];
            for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
            {
                dest[i] = HeroManager.Instance.GetAnotherPlayerPoint(pivot, i);
            }
            // 2-2.각 플레이어 이동
            var first = false;
            for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
            {
                PlayerController playerCont = HeroManager.Instance.playerList[i];
                if (playerCont != null && playerCont.IsDie == false && playerCont.navAgent.enabled)
                {
                    playerCont.motionCont.StopRush();
                    playerCont.RemoveSkillForNextWave();
                    if (!first)
                    {
                        first = true;
                        continue;
                    }
                    playerCont.BoostMoveSpeed();

                    playerCont.navAgent.destination = dest[i];
                    playerCont.motionCont.LookAt(dest[i], true);
                    playerCont.animCont.PlayAnimation_Run();
                    playerCont.navAgent.isStopped = false;
                }
            }

            // 2.5.조금 기다리면서 목적지 도착한 플레이어 멈추기
            float refomationTimer = 0.0f;
            while (refomationTimer < 1.0f)
            {
                yield return null;
                refomationTimer += Time.deltaTime;
                for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
                {

                    PlayerController playerCont = HeroManager.Instance.playerList[i];
                    if (playerCont == null || playerCont.IsDie) continue;

                    float sqr = (dest[i] - playerCont.cachedTran.position).sqrMagnitude;
                    if (sqr < 0.5f)
                    {
                        // not FirstHero
                        if (playerCont.navAgent.enabled)
                        {
                            playerCont.navAgent.isStopped = true;
                        }
                        playerCont.animCont.PlayAnimation_Idle(false);
                        playerCont.motionCont.LookAt(nextPoint.position, false);
                    }
                }
            }

            // 3.Idle 시키기.
            for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
            {
                PlayerController playerCont = HeroManager.Instance.playerList[i];
                if (playerCont == null || playerCont.IsDie) continue;
                playerCont.animCont.PlayAnimation_Idle(false);
            }
            // 4.몬스터보다 조금 많이 가서 기다리게 하기
            StageMoveSpeedUp(true);
        }
        else
        {
            for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
            {
                // The multi-dungeon path makes no null or death check on list entries.
                PlayerController playerCont = HeroManager.Instance.playerList[i];
                playerCont.motionCont.Clear();
            }
        }

        //출발..................
        HeroManager.Instance.HeroMoveStart();

        // The wave advances only after the heroes are regrouped, and the group index restarts at
        // 0, so NextGroup counts from the first group of the new wave.
        curMonsterWaveIndex++;
        curMonsterGroupIndex = 0;

        // create wave
        if (Extensions.InGameType == E_InGameType.Daily)
        {
            MonsterGenerator.Instance.EnableCurrentTrigger();
        }
        else
        {

            MonsterGenerator.Instance.EnableMonster(curMonsterWaveIndex, curMonsterGroupIndex);
        }

        BattleUIManager.Instance.battleWindow.SetWave = curMonsterWaveIndex;

        // If Monster Ai TargetCont is StayPosition Diable        
        if (Globals.DungeonType == E_DungeonType.GuardNPC || Globals.DungeonType == E_DungeonType.EndureWave)
        {
            EnableMonsterAI();
        }
    }

    /// <summary>
    /// Halts group movement, reforms the party around the main hero facing the current stage event,
    /// and resumes moving after half a second.
    /// </summary>
    public void PlayCurve()
    {
        HeroManager.Instance.HeroMoveStop();
        StartCoroutine(C_PlayCurve());
    }

    private IEnumerator<YieldInstruction> C_PlayCurve()
    {
        HeroManager.Instance.GetMainHeroCont().motionCont.LookAt(StageEventManager.Instance.GetStageEvent(SceneManager.Instance.curPointIndex).position, true);
        Transform pivot = HeroManager.Instance.GetMainHeroTran(false, true);

        // 2-1.각 플레이어 타겟 포지션 설정
        Vector3[] dest = new Vector3[4];
        for (int i = 0; i < 4; ++i)
        {
            dest[i] = HeroManager.Instance.GetAnotherPlayerPoint(pivot, i);
        }
        // 2-2.각 플레이어 이동
        for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
        {
            if (HeroManager.Instance.playerList[i] != null && HeroManager.Instance.playerList[i].IsDie == false)
            {
                HeroManager.Instance.playerList[i].BoostMoveSpeed();
                HeroManager.Instance.playerList[i].navAgent.destination = dest[i];
                HeroManager.Instance.playerList[i].navAgent.isStopped = false;
            }
        }

        // The half second is scaled time, so a raised time scale shortens it in real time.
        yield return new WaitForSeconds(0.5f);

        HeroManager.Instance.HeroMoveStart();
    }

    /// <summary>
    /// call from MonsterGenerator, Called when Kill All Monster Group
    /// </summary>
    public void NextGroup()
    {
        if (isShowClear)
            return;

        MonsterGenerator.Instance.CurrentMonsterGroup.StopNextGroup();
        curMonsterGroupIndex++;
        MonsterGenerator.Instance.CreateCurrentMonsterGroup(-1);
        MonsterGenerator.Instance.EnableMonsterAI(curMonsterWaveIndex, curMonsterGroupIndex, false);
    }

    public void StartBattle()
    {
        StartCoroutine(StartBattleCoroutine());
    }
    /// <summary>
    /// Siege first stops the heroes and waits for the server's battle-ready reply. Any reply
    /// releases the wait, and a failure also shows the server error. Then every mode switches to
    /// Battle, enables hero, pet and monster AI, slows the camera and restores the time scale.
    /// </summary>
    private IEnumerator<YieldInstruction> StartBattleCoroutine()
    {
        if (GameManager.Instance.dungeonInfo.IngameType == E_InGameType.Siege)
        {
            // 시즈전 밤 시작전 처리
            onSiegeBattleStart = false;
            HeroManager.Instance.HeroMoveStop();
            Protocol.DungeonBattleReadyComplete.Send(null, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    onSiegeBattleStart = true;
                }
                else
                {
                    onSiegeBattleStart = true;
                    LocalizationData.Instance.GetSeverErrorToString(code, result);
                }
            });

            while (!onSiegeBattleStart)
                yield return null;
        }


        stageState = StageState.Battle;
        HeroManager.Instance.HeroMoveStop();

        HeroManager.Instance.AllPlayerAI(true);

        PetManager.Instance.SetActivePetAI(true);

        // Multi dungeons wake every monster. Other modes wake only the current wave and group.
        if (Globals.IsMultiDungeon)
            MonsterGenerator.Instance.SetActiveAllMonsterAI(true);
        else
            MonsterGenerator.Instance.EnableMonsterAI(curMonsterWaveIndex, curMonsterGroupIndex, true);

        CameraManager.Instance.SetCameraLerpSpeed(5f);

        StageMoveSpeedUp(false);
    }

    /// <summary>
    /// A reduced StartBattle for the in-game tutorial. Pet AI, camera speed and time scale are left
    /// unchanged, and monster AI uses the tutorial path.
    /// </summary>
    public void StartBattleForTutorial()
    {
        stageState = StageState.Battle;
        HeroManager.Instance.HeroMoveStop();

        HeroManager.Instance.AllPlayerAI(true);

        MonsterGenerator.Instance.EnableMonsterAIForTutorial();
    }

    /// <summary>
    /// Returns to Move with hero movement halted and AI off, without touching monsters or the time
    /// scale.
    /// </summary>
    public void StopBattle()
    {
        stageState = StageState.Move;

        HeroManager.Instance.HeroMoveStop();

        HeroManager.Instance.AllPlayerAI(false);
    }

    /// <summary>
    /// Used by C_NextWave for GuardNPC and EndureWave dungeons. Besides enabling the current
    /// group's monster AI, it resets the time scale to 1.
    /// </summary>
    public void EnableMonsterAI()
    {
        MonsterGenerator.Instance.EnableMonsterAI(curMonsterWaveIndex, curMonsterGroupIndex, false);

        StageMoveSpeedUp(false);
    }

    /// <summary>
    /// Runs once per scene. The battle timer stops at once and the rest of the clear sequence
    /// follows after 0.5 seconds.
    /// </summary>
    public void StageClear(bool isClear = true, BaseController finalAttacker = null)
    {
        if (isShowClear)
            return;

        isShowClear = true;

        BattleUIManager.Instance.battleWindow.StopTimer();

        StartCoroutine(C_StageClear(isClear, finalAttacker));

    }

    /// <summary>
    /// An available end cutscene takes over, and the game result is sent here only when no end
    /// cutscene is played.
    /// </summary>
    private IEnumerator<YieldInstruction> C_StageClear(bool isClear, BaseController finalAttacker)
    {
        yield return new WaitForSeconds(0.5f);

        CameraManager.Instance.StopScreenEffect();

        GameManager.Instance.PlayBattleAlarm();

        GameManager.Instance.SetGameEndTime();

        StageEventManager.Instance.SetActive(false);

        if (CutSceneManager.Instance != null && CutSceneManager.Instance.CheckEndCutScene())
        {
            CutSceneManager.Instance.PlayEndCutScene();
        }
        else
        {
            // for scene clear
            BattleUIManager.Instance.stageClearWindow.SendGameResult(isClear);
        }
    }

    /// <summary>
    /// true sets the time scale to NEXT_WAVE_MOVE_SPEED and false sets it to 1. Open-world stages
    /// never change the time scale through this method.
    /// </summary>
    private void StageMoveSpeedUp(bool b)
    {
        if (Extensions.InGameType == E_InGameType.OpenWorld) return;
        Extensions.ChangeTimeScale(b ? Globals.NEXT_WAVE_MOVE_SPEED : 1.0f);
    }

    /// <summary>
    /// The normal load sequence, spread over many frames with a yield between heavy steps. The
    /// order is HUD, monster group types, portals, friend hero, start points and allies, camera,
    /// skill pools, enemies, UI and loading screen, server readiness, start cutscene, monsters,
    /// first-stage tutorial and start animation. Only after all of that do isPlaying and the stage
    /// procedure begin.
    /// </summary>
    private IEnumerator<YieldInstruction> WaitStage()
    {
        yield return null;  // Wait CoroutingManager
        yield return null;  // Wait GameData Init

        E_InGameType ingameType = Extensions.InGameType;

        HUDManager.instance.AwakeHUD();
        HUDManager.instance.AwakeDamageFont();

        yield return null;

        if (MonsterGroupType.Instance != null)
        {
            MonsterGroupType.Instance.Init();
        }

        yield return null;

        if (PortalPoint.Instance != null)
        {
            PortalPoint.Instance.InitPortalPoint();
        }

        yield return null;

        HeroManager.Instance.InitFriend();

        yield return null;

        // Init_StartPoint must run before the ally and enemy setup because both spawn at the
        // transforms it chooses.
        Init_StartPoint(ingameType);
        Init_Ally(ingameType);

        yield return null;

        // The camera is initialised after the heroes exist.
        GameManager.Instance.CameraInit();

        yield return null;

        HeroManager.Instance.SkillPool();

        yield return null;

        SoundManager.Instance.LoadBgmAsset("BGM_Boss");

        Init_Enemy(ingameType);

        yield return null;

        // The start slot is shown in every mode except open world, and it is skipped during the
        // Adventure_Mode_2 UI tutorial part.
        if (Extensions.InGameType != E_InGameType.OpenWorld)
        {
            if (Globals.isUITutorial == false || Globals.curTutorialPart != UITutorialPart.Adventure_Mode_2)
            {
                BattleUIManager.Instance.battleWindow.startSlot.SetActive(true);
                yield return null;
            }

        }

        // Outside open world the loading screen is removed here. Open world removes it later,
        // after its monsters are created.
        if (Extensions.InGameType != E_InGameType.OpenWorld)
        {
            LoadingUIManager.Instance.DestoryUI();
        }
        Extensions.StopStopWatch(); // LoadStopWatch 파괴

        yield return null;

        // echo. need dungeon ready protocol response. wait until.
        if (Extensions.HaveDungeonReady)
        {
            bool dungeonReadyComplete = false;

            Protocol.DungeonLoadComplete.Send(null, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    dungeonReadyComplete = true;
                }
                else
                {
                    dungeonReadyComplete = true;

                    if (result == ReturnCode.NOT_PROGRESS)
                    {
                        var notExistPopup = LocalizationData.Instance.GetPopupWord(83120);
                        BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(notExistPopup.title, notExistPopup.info, notExistPopup.pivot, () =>
                        {
                            if (Globals.IsMultiDungeon)
                                Protocol.OutDungeonRoomUser.Send(null, 0);

                            GameManager.Instance.StopStageRepeat();
                            BattleUIManager.Instance.goTown();
                        });
                    }
                    else
                    {
                        LocalizationData.Instance.GetSeverErrorToString(code, result);
                    }
                }
            });

            while (!dungeonReadyComplete)
                yield return null;
        }

        // The start cutscene plays either here, before monsters exist, or after monster creation
        // below, depending on the slot's flag. The two checks use opposite flags, so at most one
        // of them plays it.
        if (CutSceneManager.Instance != null && CutSceneManager.Instance.CheckStartCutScene())
        {
            if (CutSceneManager.Instance.IsCutSceneAfterMonsterCreate(CutSceneManager.Instance.GetSlotIndexOfStartCutScene()) == false)
            {
                yield return StartCoroutine(CutSceneManager.Instance.C_PlayCutScene(CutSceneManager.Instance.GetSlotIndexOfStartCutScene()));
            }
        }

        BattleUIManager.Instance.battleWindow.Init();

        if (Extensions.InGameType == E_InGameType.OpenWorld)
        {
            BattleUIManager.Instance.dungeonQuestWindow.Renew();
            RenewQuestNPC();
        }

        yield return null;

        if (Extensions.InGameType == E_InGameType.OpenWorld)
            MultiManager.Instance.wasStartedOpenWorld = true;

        // echo. siege monster generate by packet
        if (Extensions.InGameType == E_InGameType.Siege)
        {
            MonsterGenerator.Instance.GenerateSiegeMonster();
        }
        // echo. openworld monster creating and appling saved data
        else if (Extensions.InGameType == E_InGameType.OpenWorld)
        {
            MultiManager.Instance.CreateInitialMonsterInOpenWorld();
            MultiManager.Instance.ApplyDamageDataInLoading();
        }
        // echo. wave monster
        else if (!Globals.IsBattle())
        {
            if (ingameType == E_InGameType.Daily)
            {
                MonsterGenerator.Instance.EnableCurrentTrigger();
            }
            else
            {
                MonsterGenerator.Instance.EnableMonster(curMonsterWaveIndex, curMonsterGroupIndex);
            }
        }

        if (Extensions.InGameType == E_InGameType.OpenWorld)
        {
            LoadingUIManager.Instance.DestoryUI();
        }

        if (CutSceneManager.Instance != null && CutSceneManager.Instance.CheckStartCutScene())
        {
            if (CutSceneManager.Instance.IsCutSceneAfterMonsterCreate(CutSceneManager.Instance.GetSlotIndexOfStartCutScene()) == true)
            {
                yield return StartCoroutine(CutSceneManager.Instance.C_PlayCutScene(CutSceneManager.Instance.GetSlotIndexOfStartCutScene()));
            }
        }
        // The first-stage tutorial runs only on chapter 1 stage 1 with no stage cleared and the
        // PlayerPrefs key absent. The key is written before Play, so it runs once per device.
        if (GameManager.Instance.stage.chapterNum == 1 && GameManager.Instance.stage.stageNum == 1 &&
            GameDataManager.Instance.userInfo.CurrentMaxStage == 0 && !PlayerPrefs.HasKey("INGAME_TUTORIAL_{0}"))
        {
            PlayerPrefs.SetInt("INGAME_TUTORIAL_{0}", 1);
            IngameTutorialManager.Instance.Play(IngameTutorialPart.Stage1);
        }

        yield return new WaitForSeconds(0.5f);

        // Plays the stage-start camera event and banner and then waits 2.5 seconds. Open world and
        // the Adventure_Mode_2 tutorial part skip this.
        if (Extensions.InGameType != E_InGameType.OpenWorld)
        {
            if (Globals.isUITutorial == false || Globals.curTutorialPart != UITutorialPart.Adventure_Mode_2)
            {
                CameraManager.Instance.Play_StageStartEvent();

                BattleUIManager.Instance.battleWindow.startSlot.PlayStart();

                yield return new WaitForSeconds(2.5f);
            }
        }

        // From here the stage counts as live. The damage-send flag is reset, the battle timer
        // starts, and non-battle stages run at the travel time scale.
        isPlaying = true;
        damageSendOnce = false;
        BattleUIManager.Instance.battleWindow.StartTimer();
        StageMoveSpeedUp(!Globals.IsBattle());

        yield return null;

        // The start time is recorded one frame after the timer starts.
        GameManager.Instance.SetGameStartTime();

        // Start :: Stage Procedure

        if (Extensions.InGameType == E_InGameType.OpenWorld)
        {
            ComboManager.Instance.Init(HeroManager.Instance.GetMainHeroCont().hero.Data.comboSkill);

            if (Globals.isUITutorial && Globals.curTutorialPart == UITutorialPart.OpenWorld)
            {
                BaseUIManager<PopupUIManager>.Instance.levelUpNotiPopup.ShowPopup(1);
            }

            if (Globals.isTutorialShortcutHold)
            {
                Globals.isTutorialShortcutHold = false;
            }

            HeroManager.Instance.SetActivePlayerInMultiDungeon(true);
            // Resumes an auto-move request: NPC targets start a talk with the matching NPC on the
            // current level, Boss walks to the boss point, and Quest sends the main hero toward
            // the current quest's auto position with the 2.0 argument.
            if (MultiManager.Instance.openworldAutoMove != OpenWorldAutoMovePoint.None)
            {
                if (MultiManager.Instance.openworldAutoMove == OpenWorldAutoMovePoint.NPC_HeroChange
                 || MultiManager.Instance.openworldAutoMove == OpenWorldAutoMovePoint.NPC_Shop
                 || MultiManager.Instance.openworldAutoMove == OpenWorldAutoMovePoint.NPC_Quest)
                {
                    GoOpenworldNPC();
                }
                else if (MultiManager.Instance.openworldAutoMove == OpenWorldAutoMovePoint.Boss)
                {
                    GoOpenworldBoss();
                }
                else if (MultiManager.Instance.openworldAutoMove == OpenWorldAutoMovePoint.Quest)
                {
                    // 파워범핑
                    var q = DungeonQuestDataHelper.Instance.GetCurrentQuest();
                    var player = HeroManager.Instance.GetMainHeroCont();
                    var pos = q.AutoPosition(player.cachedTran.position);
                    player.playerAi.MoveDestination(pos, 2.0f);
                }
            }
        }
        else
        {
            curPointIndex = 0;

            // In battle modes with no enemy heroes spawned, the win check runs at once. Otherwise
            // skill cooldowns start and both sides begin moving in the Battle state.
            if (Globals.IsBattle())
            {
                if (HeroManager.Instance.enemyList.Count == 0)
                {
                    // Enemy is not
                    if (Globals.IsOccupation())
                    {
                        HeroManager.Instance.CheckOccupationWin();
                    }
                    else
                    {
                        HeroManager.Instance.CheckBattleWin();
                    }
                }
                else
                {
                    HeroManager.Instance.StartSkillCoolTimeAll();
                    PetManager.Instance.StartSkillCoolTimeAll();

                    HeroManager.Instance.HeroMoveStart();
                    HeroManager.Instance.EnemyMoveStart();

                    stageState = StageState.Battle;
                }
            }
            else
            {
                HeroManager.Instance.HeroMoveStart();

                // In the Adventure_Mode_2 tutorial part a fixed friend hero is created next to the
                // main hero, and the friend slot UI is refreshed for the tutorial.
                if (Globals.isUITutorial && Globals.curTutorialPart == UITutorialPart.Adventure_Mode_2)
                {
                    // 70퍼센트 이하 디버프 사용으로 인해, 이곳에서 강제로 FriendChallenge를 시작합니다.

                    var simple = new HeroSimpleData(10014, 5, 0);
                    GameManager.Instance.friendData = simple;
                    HeroManager.Instance.CreateFriend(HeroManager.Instance.GetMainHeroTran(true, true), 1000f, 3, true);

                    BattleUIManager.Instance.battleWindow.friendSlot.InvalidateTutorial();
                }
            }
        }

        // Called in every mode once the stage procedure has been set up.
        HeroManager.Instance.StageStart();

        // End :: Stage Procedure
    }

    /// <summary>
    /// The ally side starts at the child StartPoint. Battle modes also use EnemyPoint for the enemy
    /// side, and friendly PvP swaps the two when the ally friend's userDungeonIndex is not A. A
    /// missing child leaves the matching transform null.
    /// </summary>
    private void Init_StartPoint(E_InGameType ingame)
    {
        Transform start = transform.Find("StartPoint");
        if (Globals.IsBattle())
        {
            Transform enemy = transform.Find("EnemyPoint");

            if (ingame == E_InGameType.PVPFriendly)
            {
                if (GameDataManager.Instance.allyFriend.userDungeonIndex == (int)UserDungeon.A)
                {
                    allyStartTran = start;
                    enemyStartTran = enemy;
                }
                else
                {
                    allyStartTran = enemy;
                    enemyStartTran = start;
                }
            }
            else
            {
                allyStartTran = start;
                enemyStartTran = enemy;
            }
        }
        else
        {
            allyStartTran = start;
        }
    }

    /// <summary>
    /// Team buffs are checked first (the occupation variant in Occupation mode), then collection
    /// buffs, before the hero pool is built and heroes and the ally pet are spawned at
    /// allyStartTran.
    /// </summary>
    private void Init_Ally(E_InGameType ingame)
    {
        if (ingame == E_InGameType.Occupation)
        {
            HeroOccupationDataHelper.Instance.CheckCurTeamBuff();
        }
        else
        {
            TeamBuffDataHelper.Instance.CheckTeamBuff(-1);
        }
        CombinationBuffDataHelper.Instance.CheckHeroCollection();

        HeroManager.Instance.HeroPool();
        HeroManager.Instance.CreateHero(allyStartTran);
        PetManager.Instance.CreatePet(allyStartTran, AllyType.Ally);
    }

    /// <summary>
    /// Daily and the final fallback (training ground) both initialise the monster generator and
    /// instant mode. Open world and siege use their own generator setup. Other battle modes spawn
    /// enemy heroes and the enemy pet at enemyStartTran.
    /// </summary>
    private void Init_Enemy(E_InGameType ingame)
    {
        if (ingame == E_InGameType.Daily)
        {
            MonsterGenerator.Instance.Init();
            InitInstant();
        }
        else if (ingame == E_InGameType.OpenWorld)
        {
            MonsterGenerator.Instance.InitOpenWorld();
        }
        else if (ingame == E_InGameType.Siege)
        {
            MonsterGenerator.Instance.InitSiege();
        }
        else if (Globals.IsBattle())
        {
            GameDataManager.Instance.enemyUser.CheckHeroCollection();
            HeroManager.Instance.HeroEnemyPool();
            HeroManager.Instance.CreateEnemy(enemyStartTran, enemyArr);
            PetManager.Instance.CreatePet(enemyStartTran, AllyType.Enemy);
        }
        else
        {
            // 훈련소
            MonsterGenerator.Instance.Init();
            InitInstant();
        }
    }

    /// <summary>
    /// Maps prefab names to prefabs loaded from the effect bundle. A prefab gets its pool only on
    /// the call that inserts it, so each name is pooled once per scene manager.
    /// </summary>
    private Dictionary<string, GameObject> skillPrefabDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Dictionary.Add throws if the name is already cached, so this fits only names not yet loaded.
    /// It pools 20 instances.
    /// </summary>
    private void InitSkill(string prefabName)
    {
        GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>("effect.unity3d", prefabName);
        skillPrefabDic.Add(prefabName, prefab);
        prefab.CreatePool(20);
    }

    /// <summary>
    /// Create-type skills start RepeatSkill and return null. Other skills load and pool the prefab
    /// on first use, return null if it is missing or the target is null, and otherwise spawn one
    /// instance at the target's offset and rotation, optionally parent it and set its layer before
    /// playing.
    /// </summary>
    public SkillHelper InstantiateSkill(SkillDataHelper sdh, Transform targetTran, Vector3 offset, bool onChild = false, bool isFocus = false)
    {
        SkillInfo skillInfo = SkillDataManager.Instance.GetSkill(sdh.skillIndex, 1);

        if (skillInfo.repeatType == RepeatType.Create)
        {
            StartCoroutine(RepeatSkill(sdh, targetTran, offset));
        }
        else
        {
            if (!skillPrefabDic.ContainsKey(skillInfo.prefabName))
            {
                GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>("effect.unity3d", skillInfo.prefabName);
                if (prefab == null) return null;
                skillPrefabDic.Add(skillInfo.prefabName, prefab);
                prefab.CreatePool(Globals.INIT_SKILL_CREATE_POOL_COUNT);
            }

            if (targetTran == null)
                return null;

            // offset is in the target's local space, so (0, 0, 1) puts the effect one local unit
            // in front of the target, including the target's scale.
            Vector3 pos = targetTran.TransformPoint(offset);
            SkillHelper helper = skillPrefabDic[skillInfo.prefabName].Spawn(pos, targetTran.rotation).GetComponent<SkillHelper>();
            if (onChild)
            {
                helper.transform.parent = targetTran;
            }

            if (isFocus)
            {
                ChangeEffectLayer(helper.transform, true);
            }
            else
            {
                ChangeEffectLayer(helper.transform);
            }

            helper.PlaySkill(sdh);
            return helper;
        }
        return null;
    }

    /// <summary>
    /// Sets the layer on the given object and recursively on every descendant, so child particle
    /// objects render on the same FOCUS or DEFAULT layer.
    /// </summary>
    private void ChangeEffectLayer(Transform tran, bool isFocus = false)
    {
        if (isFocus)
        {
            tran.gameObject.layer = Globals.Layer.FOCUS;
        }
        else
        {
            tran.gameObject.layer = Globals.Layer.DEFAULT;
        }

        for (int i = 0; i < tran.childCount; i++)
        {
            ChangeEffectLayer(tran.GetChild(i), isFocus);
        }
    }

    /// <summary>
    /// Spawns the skill at a world position with the Spawn overload that takes no rotation, and
    /// leaves the layer as the prefab has it.
    /// </summary>
    public void InstantiateSkill_SpecialAttack(SkillDataHelper sdh, Vector3 position)
    {
        SkillInfo skillInfo = SkillDataManager.Instance.GetSkill(sdh.skillIndex, 1);

        if (!skillPrefabDic.ContainsKey(skillInfo.prefabName))
        {
            GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>("effect.unity3d", skillInfo.prefabName);
            if (prefab == null) return;
            skillPrefabDic.Add(skillInfo.prefabName, prefab);
            prefab.CreatePool(Globals.INIT_SKILL_CREATE_POOL_COUNT);
        }
        SkillHelper helper = skillPrefabDic[skillInfo.prefabName].Spawn(position).GetComponent<SkillHelper>();
        helper.PlaySkill(sdh);
    }

    /// <summary>
    /// Spawns the skill repeatCount times and waits repeatInterval[0] after each spawn, including
    /// the last. With 3 repeats and an interval of 0.2, spawns happen at 0, 0.2 and 0.4 seconds of
    /// scaled time.
    /// </summary>
    IEnumerator<YieldInstruction> RepeatSkill(SkillDataHelper sdh, Transform parent, Vector3 offset)
    {
        AttackSkillInfo skill = SkillDataManager.Instance.GetSkill(sdh.skillIndex, 1) as AttackSkillInfo;

        int cnt = 0;
        while (cnt < skill.repeatCount)
        {
            InstantiateSkillForRepeat(sdh, parent, offset);
            cnt++;

            yield return new WaitForSeconds(skill.repeatInterval[0]);
        }
    }

    void InstantiateSkillForRepeat(SkillDataHelper sdh, Transform parent, Vector3 offset)
    {
        SkillInfo skillInfo = SkillDataManager.Instance.GetSkill(sdh.skillIndex, 1);
        if (!skillPrefabDic.ContainsKey(skillInfo.prefabName))
        {
            GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>("effect.unity3d", skillInfo.prefabName);
            if (prefab == null)
                return;
            skillPrefabDic.Add(skillInfo.prefabName, prefab);
            prefab.CreatePool(Globals.INIT_SKILL_CREATE_POOL_COUNT);
        }

        // The position is recomputed from parent on each repeat, so the spawns follow the parent
        // if it moves between intervals.
        Vector3 pos = parent.TransformPoint(offset);
        SkillHelper helper = skillPrefabDic[skillInfo.prefabName].Spawn(pos, parent.rotation).GetComponent<SkillHelper>();
        helper.PlaySkill(sdh);
    }

    /// <summary>
    /// Preloads and pools a skill effect without spawning it. Empty or null names and names already
    /// cached are ignored, and a poolCount of 0 means INIT_SKILL_CREATE_POOL_COUNT.
    /// </summary>
    public void SkillCreatPool(string prefabName, int poolCount = 0)
    {
        if (prefabName == string.Empty)
            return;
        if (prefabName == null)
            return;
        if (!skillPrefabDic.ContainsKey(prefabName))
        {
            GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>("effect.unity3d", prefabName);
            if (prefab == null) return;
            skillPrefabDic.Add(prefabName, prefab);
            if (poolCount == 0)
                prefab.CreatePool(Globals.INIT_SKILL_CREATE_POOL_COUNT);
            else
                prefab.CreatePool(poolCount);
        }
    }

    public GameObject debuffPrefab { get; set; }
    public GameObject buffPrefab { get; set; }
    public GameObject circleWarningPrefab { get; set; }
    public GameObject rectWarningPrefab { get; set; }

    /// <summary>
    /// Loads and pools the debuff prefab only when it has not been set yet. AwakePublicPrefab
    /// normally sets it already during Awake.
    /// </summary>
    public void AwakeDebuffPrefab()
    {
        if (debuffPrefab == null)
        {
            debuffPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>("effect.unity3d", "Debuff");
            debuffPrefab.CreatePool(10);
        }
    }

    /// <summary>
    /// Buff and debuff prefabs get 10 pooled instances each in every mode. Outside open world it
    /// also calls PlayEffect for the hit and create effects with 40 and 10 and pools 3 of each
    /// warning shape. Open world calls PlayEffect only for the combo hit effect with 8.
    /// </summary>
    private void AwakePublicPrefab()
    {
        debuffPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>("effect.unity3d", "Debuff");
        buffPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>("effect.unity3d", "Buff");

        debuffPrefab.CreatePool(10);
        buffPrefab.CreatePool(10);

        if (Extensions.InGameType != E_InGameType.OpenWorld)
        {
            EffectManager.Instance.PlayEffect(Globals.Word.HIT_EFFECT_NAME, 40);
            EffectManager.Instance.PlayEffect(Globals.Word.CREATE_EFFECT_NAME, 10);

            circleWarningPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>("effect.unity3d", "CircleWarning");
            rectWarningPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>("effect.unity3d", "RectWarning");
            circleWarningPrefab.CreatePool(3);
            rectWarningPrefab.CreatePool(3);
        }
        else
        {
            EffectManager.Instance.PlayEffect(Globals.Word.COMBO_HIT_EFFECT_NAME, 8);
        }
    }

    // siege
    void AwakeSiege()
    {
        // Siege only. It fills spawnPointList from the first four children of SpawnPoint, when
        // that child exists, and startPoint from the children named StartPoint1 and StartPoint2.
        if (Extensions.InGameType != E_InGameType.Siege)
            return;

        Transform spawnPoint = transform.Find("SpawnPoint");
        if (spawnPoint != null)
        {
            for (int i = 0; i < 4; ++i)
            {
                spawnPointList[i] = spawnPoint.GetChild(i);
            }
        }

        for (int i = 0; i < 2; ++i)
        {
            startPoint[i] = transform.Find(string.Format("StartPoint{0}", i + 1));
        }
    }

    /// <summary>
    /// Filled only by AwakeSiege. Outside siege every entry stays null.
    /// </summary>
    private Transform[] spawnPointList = new Transform[4];
    private Transform[] startPoint = new Transform[2];

    /// <summary>
    /// Valid indices are 0 and 1, which match StartPoint1 and StartPoint2.
    /// </summary>
    public Transform GetStartPoint(int _index)
    {
        return startPoint[_index];
    }

    /// <summary>
    /// Returns the world positions of every child under spawn group _index (0 to 3), in child
    /// order, as a new list on each call.
    /// </summary>
    public List<Vector3> GetSpawnPointList(int _index)
    {
        List<Vector3> list = new List<Vector3>();

        for (int i = 0; i < spawnPointList[_index].childCount; ++i)
        {
            list.Add(spawnPointList[_index].GetChild(i).position);
        }

        return list;
    }


    #region Instant
    public int instantStep { set; get; }
    public bool isInstant { set; get; }
    public float angerValue { set; get; }

    /// <summary>
    /// Daily, WorldBoss, GuildDungeon and PVP_3v3 enable instant mode, restart the step and timer,
    /// and read the anger interval and value from the dungeon table keyed by the current dungeon
    /// ID. The lookup throws if the ID is absent. Every other type turns instant mode off.
    /// </summary>
    public void InitInstant()
    {
        switch (Extensions.InGameType)
        {
            case E_InGameType.Daily:
            case E_InGameType.WorldBoss:
            case E_InGameType.GuildDungeon:
            case E_InGameType.PVP_3v3:
                isInstant = true;
                instantStep = 0;
                instantTimer = 0;

                {
                    DungeonInfo info = DungeonDataHelper.Instance.dungeonInstantDic[GameManager.Instance.dungeonInfo.ID];
                    angerInterval = info.angerInterval;
                    angerValue = info.angerValue;
                }

                break;
            default:
                isInstant = false;
                break;
        }

        instantStep = 0;
    }

    public void StopInstant()
    {
        isInstant = false;
    }

    /// <summary>
    /// Seconds accumulated since the last anger step. Update_Instant adds scaled deltaTime and
    /// resets the value to zero on each step.
    /// </summary>
    float instantTimer = 0;
    float angerInterval = 0;
    /// <summary>
    /// Runs every frame from Update. Whenever the timer passes angerInterval, the step increases
    /// and the new step and angerValue go to HeroManager in PVP_3v3 or to MonsterGenerator
    /// otherwise. With an interval of 30, step 1 arrives just after 30 seconds and step 2 after 60.
    /// An interval of 0 never steps. Outside PVP_3v3 the raid boss name is also refreshed every
    /// frame.
    /// </summary>
    private void Update_Instant()
    {
        if (isInstant)
        {
            instantTimer += Time.deltaTime;
            if (Extensions.InGameType == E_InGameType.PVP_3v3)
            {
                if (instantTimer > angerInterval && angerInterval > 0.0f)
                {
                    instantTimer = 0.0f;
                    ++instantStep;

                    HeroManager.Instance.RenewInstant(instantStep, angerValue);
                }
            }
            else
            {
                if (instantTimer > angerInterval && angerInterval > 0.0f)
                {
                    instantTimer = 0.0f;
                    ++instantStep;

                    MonsterGenerator.Instance.RenewInstant(instantStep, angerValue);
                }
                BattleUIManager.Instance.battleWindow.raidBossSlot.InvalidateRaidBossName();
            }
        }
    }

    /// <summary>
    /// Sends a successful game result directly, without the StageClear latch, timer stop or
    /// cutscene check.
    /// </summary>
    public void WorldBossDIe()
    {
        BattleUIManager.Instance.stageClearWindow.SendGameResult(true);
    }

    /// <summary>
    /// The in-game tutorial load. It turns off speed-up and auto options, builds heroes and the pet
    /// at the start point with the pet rotated 90 degrees on Y, and places the camera from tutorial
    /// data and locks it. The monster generator starts only if MonsterGroupType exists, then a
    /// garbage collection is forced, the time scale restored and the intro tutorial played.
    /// isPlaying is not set on this path.
    /// </summary>
    private IEnumerator<YieldInstruction> C_WaitTutorialStage()
    {
        yield return null;  // Wait CoroutingManager
        yield return null;  // Wait GameData Init

        //Auto 기능 예외처리.
        Globals.useSpeedUp = false;
        Globals.useAuto = false;
        Globals.usePetAuto = false;

        BattleUIManager.Instance.battleWindow.Init();

        HUDManager.instance.AwakeHUD();
        HUDManager.instance.AwakeDamageFont();

        if (MonsterGroupType.Instance != null)
        {
            MonsterGroupType.Instance.Init();
        }

        Init_StartPoint(Extensions.InGameType);

        HeroManager.Instance.HeroPool();
        HeroManager.Instance.CreateHero(allyStartTran);

        PetManager.Instance.CreatePet(allyStartTran, AllyType.Ally);
        PetManager.Instance.petCont.cachedTran.localRotation = Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f));

        CameraManager.Instance.offset = Globals.tutorialData.CAMERA_INIT_OFF;
        CameraManager.Instance.rotation = Globals.tutorialData.CAMERA_INIT_ROT;
        CameraManager.Instance.distance = Globals.tutorialData.CAMERA_INIT_DIST;
        // Locking the camera keeps it at the tutorial pose set above instead of following the
        // heroes.
        CameraManager.Instance.SetCameraUpdateLock(true);
        CameraManager.Instance.ResetCamera(false, true);

        if (MonsterGroupType.Instance != null)
        {
            MonsterGroupType.Instance.Init();
            MonsterGenerator.Instance.Init();
        }

        HeroManager.Instance.SkillPool();

        System.GC.Collect();

        Extensions.ChangeTimeScale(1.0f);

        yield return null;
        yield return null;

        IngameTutorialManager.Instance.Play(IngameTutorialPart.Intro);

        LoadingUIManager.Instance.DestoryUI();

        HeroManager.Instance.StageStart();
    }
    #endregion

    #region Dungeon Multi
    private float damageCheckTimer;
    private bool damageSendOnce;
    private bool isSend;
    private List<SceneManager.DamageCheckDesc> damageCheckList = new List<SceneManager.DamageCheckDesc>();
    /// <summary>
    /// Seconds between periodic damage reports. Update_DamageCheck measures it with
    /// realtimeSinceStartup, so the time scale does not affect it.
    /// </summary>
    private readonly float DAMAGE_CHECK_INTERVAL = 5f;
    /// <summary>
    /// A separate running tally of damage samples. It is not filled by AddDamageCheck or
    /// SendDamageCheck.
    /// </summary>
    public SceneManager.DameageRecord damageRecord = new SceneManager.DameageRecord();

    /// <summary>
    /// The multi-dungeon counterpart of NextWave. It clears all motion, turns off AI, switches to
    /// Move, drops debuffs and movement-blocking buffs and starts moving, with no gate hiding,
    /// damage send, regrouping or wave change.
    /// </summary>
    public void MoveNextZoneInMultiDungeon()
    {
        HeroManager.Instance.MotionClearAllPlayer();

        // Hero AI OFF
        HeroManager.Instance.AllPlayerAI(false);
        // stop run ani
        stageState = StageState.Move;

        // Clear HIt Pool
        HeroManager.Instance.StopDebuff();
        HeroManager.Instance.StopUnmovableBuff(); // 이동제한 삭제후 이동

        HeroManager.Instance.HeroMoveStart();
    }

    /// <summary>
    /// Sends the queued samples every DAMAGE_CHECK_INTERVAL real seconds while the stage is live
    /// outside multi dungeons, and only when no request is outstanding. Test maps never send.
    /// </summary>
    void Update_DamageCheck()
    {
        if (Globals.isTestMap)
        {
            return;
        }

        if (isPlaying
            && !Globals.IsMultiDungeon
            && Time.realtimeSinceStartup > damageCheckTimer && !isSend)
        {
            damageCheckTimer = Time.realtimeSinceStartup + DAMAGE_CHECK_INTERVAL;
            SendDamageCheck();
        }
    }

    /// <summary>
    /// Queues at most 100 samples, and only from ally heroes or pets that are not friends. A skill
    /// index already queued is ignored, so the first hit of each skill is kept. The attacker id is
    /// cast to a byte and the damage is truncated to an int.
    /// </summary>
    public void AddDamageCheck(BaseController attacker, BaseController defender, AttackSkillInfo asi, float damage)
    {
        if (damageCheckList.Count >= 100)
        {
            return;
        }

        if (attacker.contType == ControllerType.Hero
            || attacker.contType == ControllerType.Pet)
        {
            if (attacker.GetAllyType() == AllyType.Ally && attacker.IsFriend == false)
            {
                for (int i = 0; i < damageCheckList.Count; ++i)
                {
                    DamageCheckDesc dcd = damageCheckList[i];
                    if (dcd.skillIndex == asi.index)
                    {
                        return;
                    }
                }

                DamageCheckDesc dck = new DamageCheckDesc((byte)attacker.DamageCheckId,
                                                         asi.index,
                                                         (int)damage,
                                                         defender.DamageCheckId,
                                                         asi.isSkill,
                                                         defender.monsterMaxHp);
                damageCheckList.Add(dck);
            }
        }
    }

    /// <summary>
    /// isClear ends play first. An empty queue runs the callback only for a clear or in guild
    /// dungeons. Otherwise it sends up to five skill-first samples and empties the whole queue, so
    /// samples beyond the fifth are dropped. isSend is cleared and the timer restarted only on a
    /// successful reply, which also runs the callback for a clear or in guild dungeons.
    /// </summary>
    public void SendDamageCheck(bool isClear = false, System.Action callback = null)
    {
        if (isClear)
        {
            isPlaying = false;
        }

        if (damageCheckList.Count == 0)
        {
            if (isClear)
            {
                callback();
                return;
            }
            else if (Extensions.InGameType == E_InGameType.GuildDungeon)
            {
                callback();
                return;
            }
            return;
        }

        // Puts skill samples before basic attacks so they win the five slots. List.Sort does not
        // keep the order of entries that compare equal.
        damageCheckList.Sort(DamageCheckComparer.instance);

        SFSArray sfsArray = new SFSArray();
        int sendCount = 0;        
        for (int i = 0; i < damageCheckList.Count; ++i)
        {
            DamageCheckDesc dck = damageCheckList[i];
            // Each entry is 17 bytes: the hero number as one byte, then skill index, damage,
            // monster id and monster max HP as four ints. isSkill is used only for sorting and is
            // not written.
            ByteArray baseArray = new ByteArray();

            baseArray.WriteByte(dck.heroNum);

            baseArray.WriteInt(dck.skillIndex);
            baseArray.WriteInt(dck.damage);
            baseArray.WriteInt(dck.monsterIndex);
            baseArray.WriteInt(dck.monsterMaxHp);

            sfsArray.AddByteArray(baseArray);
            
            if(!damageSendOnce)
            {
                damageSendOnce = true;
            }

            sendCount += 1;
            // At most five entries go into one request.
            if (sendCount >= 5)
                break;
        }

        damageCheckList.Clear();

        isSend = true;

        SFSObject sfsObject = SFSObject.NewInstance();

        // Key "1" is the in-game type byte. When the dungeon info says Occupation, that value is
        // used in place of Extensions.InGameType.
        if (GameManager.Instance.dungeonInfo.IngameType == E_InGameType.Occupation)
        {
            sfsObject.PutByte("1", (byte)E_InGameType.Occupation);
        }
        else
        {
            sfsObject.PutByte("1", (byte)Extensions.InGameType);
        }

        // Key "2" carries the enemy user id in battle modes and the dungeon index otherwise, and
        // key "3" carries the sample array.
        if (Globals.IsBattle())
        {
            //Battle
            sfsObject.PutInt("2", GameDataManager.Instance.enemyUser.userId);
        }
        else
        {
            //DungeonIndex
            sfsObject.PutInt("2", GameManager.Instance.DungeonIndex);
        }

        sfsObject.PutSFSArray("3", sfsArray);

        Protocol.CheckDamage.Send(sfsObject, (isSuccess, sfsObject2, code, result) =>
        {
            if (isSuccess)
            {
                isSend = false;
                damageCheckTimer = Time.realtimeSinceStartup + DAMAGE_CHECK_INTERVAL;

                if (isClear || Extensions.InGameType == E_InGameType.GuildDungeon)
                {
                    callback();
                }
            }
        });
    }

    public void ReleaseTarget()
    {
        if (curTargetCont != null)
        {
            curTargetCont.StopTarget();
        }
    }

    public void CreateHeroInOpenWorld(Hero h)
    {
        HeroManager.Instance.CreateHeroInOpenWorld(h);
    }

    /// <summary>
    /// One damage sample as queued by AddDamageCheck and serialized by SendDamageCheck.
    /// monsterIndex and monsterMaxHp default to 0 when they are omitted.
    /// </summary>
    public class DamageCheckDesc
    {
        public DamageCheckDesc(byte heroNum, int skillIndex, int damage, int monsterIndex = 0, bool isSkill = false, int monsterMaxHp = 0)
        {
            this.heroNum = heroNum;
            this.skillIndex = skillIndex;
            this.damage = damage;
            this.monsterIndex = monsterIndex;
            this.isSkill = isSkill;
            this.monsterMaxHp = monsterMaxHp;
        }

        public byte heroNum { get; set; }
        public int skillIndex { get; set; }
        public int damage { get; set; }
        public int monsterIndex { get; set; }
        public int monsterMaxHp { get; set; }
        public bool isSkill { get; set; }

    }

    /// <summary>
    /// Orders skill samples before non-skill samples and treats every other pair as equal, so it
    /// only splits the queue into two groups.
    /// </summary>
    private class DamageCheckComparer : IComparer<DamageCheckDesc>
    {
        public static IComparer<DamageCheckDesc> instance = new DamageCheckComparer();

        public int Compare(DamageCheckDesc x, DamageCheckDesc y)
        {
            if (x.isSkill && !y.isSkill)
            {
                return -1;
            }
            else if (!x.isSkill && y.isSkill)
            {
                return 1;
            }
            else {
                return 0;
            }
        }
    }

    /// <summary>
    /// Keeps running totals: playerDamageList has six slots indexed by hero number, and totalDamage
    /// is a reactive total that observers can subscribe to.
    /// </summary>
    public class DameageRecord
    {
    	public long[] playerDamageList;
        private List<SceneManager.DamageCheckDesc> damageCheckList = new List<SceneManager.DamageCheckDesc>();
        
        public ReactiveProperty<CodeStage.AntiCheat.ObscuredTypes.ObscuredLong> totalDamage { get; private set; }

        public DameageRecord()
        {
            playerDamageList = new long[6];
            damageCheckList.Clear();
            totalDamage = new ReactiveProperty<CodeStage.AntiCheat.ObscuredTypes.ObscuredLong>((CodeStage.AntiCheat.ObscuredTypes.ObscuredLong)0L);
        }

        /// <summary>
        /// heroNum must be below 6 or the array index throws. Each call adds to both the per-hero
        /// slot and the reactive total, which notifies subscribers.
        /// </summary>
        public void AddDamage(DamageCheckDesc dck)
        {
            damageCheckList.Add(dck);
            playerDamageList[dck.heroNum] += dck.damage;
            totalDamage.Value += dck.damage;
        }

        /// <summary>
        /// One point per thousand damage, truncated: a total of 123456 gives 123.
        /// </summary>
        public int ToScore()
        {
            return (int)(totalDamage.Value * 0.001f);
        }

        public void Log()
        {
        }
    }
    #endregion

    #region Minimap
    MinimapDataHelper minimapData;
    bool onMinimap;
    /// <summary>
    /// Looks for a MinimapDataHelper anywhere under this object and caches its transform. onMinimap
    /// records whether one was found.
    /// </summary>
    private void Awake_Minimap()
    {
        minimapData = gameObject.GetComponentInChildren<MinimapDataHelper>();
        if (minimapData != null)
        {
            onMinimap = true;
            minimapData.cachedTran = minimapData.transform;
        }
        else onMinimap = false;
    }
    /// <summary>
    /// Converts the target into the minimap root's local space and scales x and z by size divided
    /// by the map size. With size 200, a map size of (100, 50) and a local point of (10, y, 5), the
    /// result is (20, 20). It needs a minimap to have been found in Awake.
    /// </summary>
    public Vector2 GetMinimapTargetPos(Transform target, int size)
    {
        Vector3 p1 = minimapData.cachedTran.InverseTransformPoint(target.position);
        Vector2 scale = new Vector2(size / minimapData.size.x, size / minimapData.size.y);
        return new Vector2(p1.x * scale.x, p1.z * scale.y);
    }
    /// <summary>
    /// The same mapping for a raw world position instead of a transform.
    /// </summary>
    public Vector2 GetMinimapTargetPos(Vector3 pos, int size)
    {
        Vector3 p1 = minimapData.cachedTran.InverseTransformPoint(pos);
        Vector2 scale = new Vector2(size / minimapData.size.x, size / minimapData.size.y);
        return new Vector2(p1.x * scale.x, p1.z * scale.y);
    }
    public TownNPCController[] dungeonQuestNPC;

    /// <summary>
    /// For each quest NPC it first removes the minimap mark and hides the quest HUD. It shows both
    /// again if any current quest targets that NPC and has not been rewarded. The NPC id comes from
    /// the GameObject name, so a non-numeric name makes int.Parse throw.
    /// </summary>
    public void RenewQuestNPC()
    {
        var quests = DungeonQuestDataHelper.Instance.curQuestList;
        for (var i = 0; i < dungeonQuestNPC.Length; i++)
        {
            var npc = dungeonQuestNPC[i];
            // 퀘스트 네임 리셋
            BattleUIManager.Instance.battleWindow.openWorldSlot.minimapSlot.RemoveDrawItem(npc);
            npc.hudCont.SetActiveQuest(false);
            for (var j = 0; j < quests.Count; j++)
            {
                var quest = quests[j];
                int npcId = int.Parse(npc.gameObject.name);
                if (quest.npcId == npcId && quest.state != DungeonQuestState.WasRewarded)
                {
                    BattleUIManager.Instance.battleWindow.openWorldSlot.minimapSlot.AddDrawItem(npc);// 미니맵도!
                    npc.hudCont.SetActiveQuest(true);
                    break;
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(transform.position,1);
    }
    #endregion

    /// <summary>
    /// Only instant-mode stepping runs per frame here.
    /// </summary>
    void Update()
    {
        Update_Instant();
    }

    #region OpenworldQuestHelpers

    /// <summary>
    /// Cancels any pending open-world auto-move and stops the NPC chosen by the last GoOpenworldNPC
    /// call, if there was one.
    /// </summary>
    public void StopOpenworldNPC()
    {
        MultiManager.Instance.openworldAutoMove = OpenWorldAutoMovePoint.None;
        if (targetNpc != null)
            targetNpc.StopNPC();
            
    }

    /// <summary>
    /// Finds the NPC matching the current auto-move request on the current level and starts a talk
    /// with it. Nothing happens when no NPC matches.
    /// </summary>
    public void GoOpenworldNPC()
    {
        targetNpc =
            SearchNPC(MultiManager.Instance.openworldAutoMove);

        if (targetNpc != null)
        {
            targetNpc.TalkNPC();
        }
    }

    TownNPCController targetNpc;
    /// <summary>
    /// Scans every TownNPCController in the scene and returns the first whose parent is named
    /// Level_N for the current scene number, with scene 4 sharing Level_3, and whose type matches
    /// the request. It returns null if none matches.
    /// </summary>
    public TownNPCController SearchNPC(OpenWorldAutoMovePoint point)
    {

        TownNPCController[] npcs = FindObjectsOfType<TownNPCController>();
        int levelNo = OpenWorldGateHelper.curMoveSceneNo;
        if(levelNo == 4)
        levelNo = 3;
        for (int i = 0; i < npcs.Length; i++)
        {
            if (npcs[i].transform.parent.gameObject.name == string.Format("Level_{0}", levelNo) &&
                CheckNpc(npcs[i], point))
            {
                return npcs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Maps each NPC auto-move point to its NPC type. Any other point, such as Boss or Quest,
    /// matches no NPC.
    /// </summary>
    bool CheckNpc(TownNPCController npc, OpenWorldAutoMovePoint point)
    {
        switch (point)
        {
            case OpenWorldAutoMovePoint.NPC_HeroChange:
                return npc.type == TownNPCController.NPCType.OpenWorld_HeroChange;
            case OpenWorldAutoMovePoint.NPC_Shop:
                return npc.type == TownNPCController.NPCType.OpenWorld_Shop;
            case OpenWorldAutoMovePoint.NPC_Quest:
                return npc.type == TownNPCController.NPCType.OpenWorld_Quest;
        }
        return false;
    }

    /// <summary>
    /// Sends the main hero to the first OpenWorldBossPoint found in the scene. It assumes one
    /// exists.
    /// </summary>
    public void GoOpenworldBoss()
    {
        OpenWorldBossPoint boss = FindObjectOfType<OpenWorldBossPoint>();

        var player = HeroManager.Instance.GetMainHeroCont();
        player.MoveDestination(boss.transform.position);
    }
    #endregion

    public bool processInGameEnd;
}
