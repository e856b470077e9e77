/*
 * Spawns and tracks one group of monsters that are placed as child spawn points under this object.
 * GenerateMonsterGroup first registers the active MonsterPoint children and adds them to the
 * shared MonsterGenerator tallies. CreateGroupMonster later creates one monster per registered
 * point, stamps it with this group's wave and group indices, and may start a cutscene. CheckAllDie
 * uses those stamped indices to decide whether the group is cleared. SetActiveAI can also schedule
 * SceneManager's next group after NextTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterGroup : MonoBehaviour
{
    /// <summary>
    /// Holds the monsters spawned by CreateGroupMonster. Every loop here skips null entries.
    /// </summary>
    private List<MonsterController> monsterList = new List<MonsterController>();

    public int MonsterWaveIndex { get; set; }
    public int MonsterGroupIndex { get; set; }

    /// <summary>
    /// When true, each SetActiveAI call starts a timer that moves to the next group, and
    /// StopNextGroup is allowed to cancel timers.
    /// </summary>
    public bool isNextGroupTime;
    /// <summary>
    /// Delay in seconds before C_NextGroupMonster advances the group.
    /// </summary>
    public float NextTime;
    /// <summary>
    /// Elite boss groups play the elite cutscene on creation and ignore SetActiveAI unless
    /// startBattle is true.
    /// </summary>
    public bool IsEliteBoss;
    /// <summary>
    /// Set on the first CreateGroupMonster call, so later calls spawn nothing.
    /// </summary>
    private bool wasCreated = false;

    /// <summary>
    /// -1 means no slot cutscene. Any other value is passed to CutSceneManager after spawning,
    /// unless the group is an elite boss.
    /// </summary>
    public int CutSceneSlotIndex = -1;

    /// <summary>
    /// Active spawn points collected by GenerateMonsterGroup, kept in child order.
    /// </summary>
    private List<MonsterPoint> MonsterPointList = new List<MonsterPoint>();

    /// <summary>
    /// Returns true unless some non-null monster with matching wave and group indices is still
    /// alive, and an empty list gives true. For example, with two dead monsters and one living one
    /// with matching indices it returns false. If that living one carried another group index, it
    /// would be ignored and the result would be true.
    /// </summary>
    public bool CheckAllDie()
    {
        bool result = true;

        for (int i = 0, size = monsterList.Count; i < size; i++)
        {
            if(monsterList[i] == null){ continue; }

            if(monsterList[i].monsterWaveIndex != MonsterWaveIndex){ continue; }

            if(monsterList[i].monsterGroupIndex != MonsterGroupIndex){ continue; }

            if(monsterList[i].IsDie){ continue; }

            result = false;
        }

        return result;
    }

    public void SetActive(bool b)
    {
        for (int i = 0; i < monsterList.Count; i++)
        {
            if (monsterList[i] != null)
            {
                monsterList[i].SetActive(b);
            }
        }
    }

    /// <summary>
    /// Only monsters whose object is currently active are switched.
    /// </summary>
    public void SetActiveAI(bool b, bool startBattle)
    {
        if(!startBattle && IsEliteBoss)
        {
            return;
        }

        for (int i = 0; i < monsterList.Count; i++)
        {
            if (monsterList[i] != null && monsterList[i].cachedObj.activeSelf)
            {
                monsterList[i].SetAciveAI(b);
            }
        }

        // The timer is scheduled whatever b is, and each call starts another independent timer.
        if (isNextGroupTime)
        {
            NextGroup();
        }
    }

    public void CreateHUD()
    {
        for (int i = 0; i < monsterList.Count; i++)
        {
            if (monsterList[i] != null)
            {
                monsterList[i].CreateHUD();
            }
        }
    }

    public void GenerateMonsterGroup()
    {
        Transform parent = this.transform;
        for (int i = 0; i < parent.childCount; i++)
        {
            MonsterPoint monsterPoint = parent.GetChild(i).GetComponent<MonsterPoint>();
            // Skips inactive children; active points after them are still registered.
            if (!monsterPoint.gameObject.activeSelf) continue;


            // Each call appends the active points again and adds to the name counts and kill
            // counter again, one per point. For example, five active points add five.
            MonsterPointList.Add(monsterPoint);

            //몬스터 구성 리스트
            if (!NonCreateSingleton<MonsterGenerator>.Instance.MonsterCategory.ContainsKey(monsterPoint.monsterName))
            {
                NonCreateSingleton<MonsterGenerator>.Instance.MonsterCategory.Add(monsterPoint.monsterName, 1);
            }
            else
            {
                NonCreateSingleton<MonsterGenerator>.Instance.MonsterCategory[monsterPoint.monsterName] += 1;
            }

            NonCreateSingleton<MonsterGenerator>.Instance.curMonsterKillCount++;
        }
    }

    public void CreateGroupMonster()
    {
        // Set before spawning, so a creation that stops early still counts as done.
        if (wasCreated) return;
        wasCreated = true;

        // Shared parent for all spawned monsters, created by whichever group spawns first.
        if (NonCreateSingleton<MonsterGenerator>.Instance.MonsterHierarchy == null)
            NonCreateSingleton<MonsterGenerator>.Instance.MonsterHierarchy = new GameObject("MonsterHierarchy");

        for (int i = MonsterPointList.Count, j = 0; j < i; j++)
        {

            // An unknown monster name ends the whole method: later points are not spawned and no
            // cutscene plays.
            if (!NonCreateSingleton<MonsterGenerator>.Instance.monsterDic.ContainsKey(MonsterPointList[j].monsterName))
                return;

            MonsterController monster = NonCreateSingleton<MonsterGenerator>.Instance.monsterDic[MonsterPointList[j].monsterName].Create(
                NonCreateSingleton<MonsterGenerator>.Instance.MonsterHierarchy.transform,
                                                MonsterPointList[j].transform.position,
                                                MonsterPointList[j].transform.rotation, null);
            monster.ChangeOutlineColorOfMonster();
            monster.ChangeOutlineDistance(30);
            monster.ChangeOutlineWidth(0.02f);
            // Post-increment hands out the generator's current index and then advances it, so
            // successive monsters get 7, then 8, and so on.
            monster.monsterIndex = NonCreateSingleton<MonsterGenerator>.Instance.nextMonsterIndex++;
            // CheckAllDie matches against these indices.
            monster.monsterWaveIndex = MonsterWaveIndex;
            monster.monsterGroupIndex = MonsterGroupIndex;

            if (Globals.isIngameTutorial)
                monster.SetActiveSkillLock(true);

            monsterList.Add(monster);
            NonCreateSingleton<MonsterGenerator>.Instance.AddMonster(monster);
        }

        // An elite boss takes precedence over a cutscene slot. With neither, nothing plays.
        if (IsEliteBoss)
            PlayEliteBossCutScene();
        else if( CutSceneSlotIndex != -1 )
        {
            NonCreateSingleton<SoundManager>.Instance.PlayBGM("BGM_Boss", false);
            CutSceneManager.Instance.PlayCutScene(CutSceneSlotIndex, false, true);
        }
    }

    private void PlayEliteBossCutScene()
    {
        StartCoroutine(C_PlayEliteBossCutScene());
    }
    
    private IEnumerator C_PlayEliteBossCutScene()
    {
        // The elite monster comes from the generator, not from this group's list. Without one, the
        // coroutine ends before pre-processing, so nothing is hidden or paused.
        MonsterController mc = NonCreateSingleton<MonsterGenerator>.Instance.GetEliteMonster();

        if (mc == null)
            yield break;

        // After camera setup the sequence runs a 1 s pause, the attack animation for its own
        // duration, the title for 3 s and 1 s after hiding it. That is at least 5 s plus the
        // animation before the state is restored.
        EliteBossPreProcess();
        yield return StartCoroutine(CameraManager.Instance.InitEliteBossCamera(mc.cachedTran));
        CameraManager.Instance.PlayEliteBossCamera(mc.cachedTran);

        //연출 시퀀스 
        yield return new WaitForSeconds(1);
        mc.animCont.PlayAnimation_Attack3();
        yield return new WaitForSeconds(mc.animCont.GetAttack3AnimationDuration());

        BattleUIManager.Instance.eliteBossTitleWindow.ShowEliteBossTitle(
            LocalizationData.Instance.GetWord(mc.monster.nameCode)
            );

        yield return new WaitForSeconds(3);

        BattleUIManager.Instance.eliteBossTitleWindow.HideEliteBossTitle();
        yield return new WaitForSeconds(1);

        CameraManager.Instance.StopEliteBossCamera();
        EliteBossPostProcess();
    }

    /// <summary>
    /// In battle this turns off hero, pet and monster AI, and otherwise it stops hero movement. It
    /// then clears motions and hides the HUD, chat and battle windows.
    /// </summary>
    private void EliteBossPreProcess()
    {
        NonCreateSingleton<HeroManager>.Instance.ResetRendererAllHero();

        if (SceneManager.Instance.stageState == StageState.Battle)
        {
            NonCreateSingleton<HeroManager>.Instance.SetActiveAllPlayerAI(false);
            NonCreateSingleton<PetManager>.Instance.SetActivePetAI(false);
            NonCreateSingleton<MonsterGenerator>.Instance.SetActiveAllMonsterAI(false);
        }
        else
        {
            NonCreateSingleton<HeroManager>.Instance.HeroMoveStop();
        }

        NonCreateSingleton<HeroManager>.Instance.MotionClearAllPlayer();
        NonCreateSingleton<MonsterGenerator>.Instance.MotionClearAllMonster();

        HUDManager.instance.SetActiveHUDManager(false);
        BaseUIManager<ChatUIManager>.Instance.chatWindow.HideWindow();
        BattleUIManager.Instance.battleWindow.HideWindow();


    }

    /// <summary>
    /// Reverses EliteBossPreProcess. stageState is read again here, so if it changed during the
    /// cutscene, the branch restored differs from the one paused.
    /// </summary>
    private void EliteBossPostProcess()
    {
        NonCreateSingleton<HeroManager>.Instance.InactiveAllPlayerEffect();
        NonCreateSingleton<HeroManager>.Instance.SetActiveAllPlayer(true);
        NonCreateSingleton<PetManager>.Instance.SetActivePet(true);
        if (SceneManager.Instance.stageState == StageState.Battle)
        {
            NonCreateSingleton<HeroManager>.Instance.SetActiveAllPlayerAI(true);
            NonCreateSingleton<PetManager>.Instance.SetActivePetAI(true);
            NonCreateSingleton<MonsterGenerator>.Instance.SetActiveAllMonsterAI(true);
        }
        else
        {
            NonCreateSingleton<HeroManager>.Instance.HeroMoveStart();
        }

        HUDManager.instance.SetActiveHUDManager(true);
        BaseUIManager<ChatUIManager>.Instance.chatWindow.ShowMiniChat();
        BattleUIManager.Instance.battleWindow.ShowWindow();
    }

    void NextGroup()
    {
        StartCoroutine(C_NextGroupMonster(NextTime));
    }

    /// <summary>
    /// StopAllCoroutines halts every coroutine on this component, including a running elite
    /// cutscene, which then never reaches EliteBossPostProcess.
    /// </summary>
    public void StopNextGroup()
    {
        if (isNextGroupTime) StopAllCoroutines();
    }

    IEnumerator C_NextGroupMonster(float delay)
    {
        yield return new WaitForSeconds(delay);

        // If the stage-clear window is already showing when the delay ends, the group does not
        // advance.
        if (BattleUIManager.Instance.stageClearWindow.show) yield break;
        SceneManager.Instance.NextGroup();
    }
}
