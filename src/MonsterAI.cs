/*
 * Drives one monster's behaviour as a coroutine state machine. StartFSM filters out monsters that
 * should not think, resets to Idle and starts FSM, which runs one state coroutine at a time until
 * onFSM is cleared or the monster dies. Idle picks a target and chooses the next state; Attack,
 * Skill and SpecialAttack act on that target and mostly hand control back to Idle. Idle writes
 * skillNumber and specialAttackNumber, which Skill and SpecialAttack read on their next step.
 */
using System.Collections;
using UnityEngine;

public class MonsterAI : MonoBehaviour
{
    AIState _state;
    public AIState state { get { return _state; } set { _state = value; } }

    BaseController _target;
    public BaseController target { get { return _target; } set { _target = value; } }
    MonsterController monsterCont;
    Transform cachedTran;

    /// <summary>
    /// Checked at the top of the loop and after each state's one-frame wait, so clearing it ends
    /// the loop within a frame.
    /// </summary>
    bool onFSM;

    public bool skillLocak;
    int skillNumber = -1;
    int specialAttackNumber = -1;
    /// <summary>
    /// Last target id and skill index sent over the network, compared so the same pair is not sent
    /// twice in a row.
    /// </summary>
    short beforeTargetNetworkId = -1;
    int beforeSkillIndex = -1;

    const int SpecialAttackMaxCount = 4;

    void Awake()
    {
        state = AIState.Idle;
        target = null;

        monsterCont = GetComponent<MonsterController>();
        cachedTran = transform;
    }

    public void StartFSM()
    {
        if (monsterCont.monsterType == MonsterType.Gate)
            return;
        
        if (GameManager.Instance.dungeonInfo.IngameType == E_InGameType.Siege &&
            monsterCont.monsterType == MonsterType.StageBoss)
            return;
        
        if (Globals.IsMultiDungeon)
        {
            // In multiplayer only the owning client runs the AI; other copies just receive its
            // actions.
            if (!monsterCont.IsNetworkMine)
                return;
        }
        
        if (monsterCont.GetControllerType() == ControllerType.Coin)
            return;

        if (Globals.isTestMap)
            return;

        onFSM = true;

        state = AIState.Idle;
        monsterCont.motionCont.InitMotion();

        // Unity cannot start a coroutine on an inactive object, so here onFSM is set but no loop
        // runs.
        if (isActiveAndEnabled)
            StartCoroutine(FSM());
    }

    public void StopFSM()
    {
        onFSM = false;
    }

    IEnumerator FSM()
    {
        while (true)
        {
            // Every state coroutine yields at least one frame, so this loop never spins within a
            // single frame.
            if (!onFSM || monsterCont.IsDie)
                break;

            switch (state)
            {
            case AIState.Idle:
                yield return StartCoroutine(Idle());
                break;
            case AIState.Attack:
                yield return StartCoroutine(Attack());
                break;
            case AIState.Skill:
                yield return StartCoroutine(Skill());
                break;
            case AIState.SpecialAttack:
                yield return StartCoroutine(SpecialAttack());
                break;
            }
        }
    }

    IEnumerator Idle()
    {
        yield return null;

        // Each state repeats the exit checks after its wait, since the monster may have died or
        // been stopped during that frame.
        if (!onFSM || monsterCont.IsDie || !monsterCont.motionCont.IsAIEnable())
            yield break;

        if (monsterCont.activeSandbag)
            yield break;

        SearchTarget();
        // With no target or skills unusable, state stays Idle and the next pass searches again.
        if (target != null && monsterCont.IsSkillUsable)
        {
            if (monsterCont.IsSkillBoss() && !skillLocak)
            {
                int skillCount = monsterCont.GetSkillCountOfBoss();
                // Takes the first skill whose cooldown time has passed, so lower indices win when
                // several are ready.
                for (int i = 0; i < skillCount; i++)
                {
                    SkillInfo info = monsterCont.GetSkill(i);

                    if (Time.time > monsterCont.GetSkillCooltime(i))
                    {
                        if (info.skillType == SkillType.Assist)
                        {
                            // A ready Assist skill is only chosen when CheckAssistSkill allows it;
                            // otherwise the search moves on.
                            if (monsterCont.CheckAssistSkill(info, true) == false)
                                continue;
                        }
                        
                        skillNumber = i;
                        state = AIState.Skill;

                        yield break;
                    }
                }
            }
            else if (monsterCont.IsSpecialAttackBoss())
            {
                // Slots 0 to 3 match SpecialAttack1 to SpecialAttack4 in MonsterAnimation; empty
                // slots are skipped.
                for (int i = 0; i < SpecialAttackMaxCount; i++)
                {
                    if (monsterCont.GetSpecialAttack(i) == null)
                        continue;

                    if (Time.time > monsterCont.motionCont.GetSpecialAttackCooltime(i))
                    {
                        specialAttackNumber = i;
                        state = AIState.SpecialAttack;
                        
                        yield break;
                    }
                }
            }

            // Reached when no skill or special attack is ready, including boss cases where every
            // cooldown is still running.
            state = AIState.Attack;
        }
    }

    IEnumerator Attack()
    {
        yield return null;

        if (!onFSM || monsterCont.IsDie || target == null)
            yield break;

        if (monsterCont.activeSandbag)
            yield break;

        Vector3 dir = target.cachedTran.position - cachedTran.position;
        float radius = target.GetRadius() + monsterCont.GetRadius();
        // Compares squared values: a target 5 units away with radii summing to 1 gives 25 - 1 =
        // 24, and with range 4 that is not under 16, so the monster moves instead of attacking.
        float dist = Mathf.Max(0, dir.sqrMagnitude - radius * radius);
        SkillInfo si = monsterCont.GetCurrentAttack();
        if (dist < si.range * si.range)
            monsterCont.motionCont.Start_Attack();
        else
        {
            // Towers never move, so out of range they only report the target.
            if (monsterCont.monsterType != MonsterType.Tower)
                monsterCont.motionCont.Start_Move(target.cachedTran.position, true);
            
            SendMonsterTargetChange(si);
        }

        // Attack returns to Idle whether it hit or moved, so the target and choice are
        // re-evaluated each step.
        state = AIState.Idle;
    }

    IEnumerator Skill()
    {
        yield return null;

        if (!onFSM || monsterCont.IsDie || target == null)
            yield break;

        if (monsterCont.activeSandbag)
            yield break;

        Vector3 dir = target.cachedTran.position - cachedTran.position;
        float radius = target.GetRadius() + monsterCont.GetRadius();
        float dist = Mathf.Max(0, dir.sqrMagnitude - radius * radius);
        SkillInfo si = monsterCont.GetSkill(skillNumber);
        // Range 0 means the skill fires regardless of distance.
        if (si.range == 0f || dist < si.range * si.range)
        {
            monsterCont.motionCont.Start_Skill(skillNumber, false);
            state = AIState.Idle;
        }
        else
        {
            // State stays Skill here, so the monster keeps chasing until in range rather than
            // re-choosing in Idle.
            monsterCont.motionCont.Start_Move(target.cachedTran.position, true);
            SendMonsterTargetChange(si);
        }
    }

    IEnumerator SpecialAttack()
    {
        yield return null;

        if (!onFSM || monsterCont.IsDie || target == null)
            yield break;

        if (monsterCont.activeSandbag)
            yield break;

        monsterCont.motionCont.Start_SpecialAttack(specialAttackNumber);
        state = AIState.Idle;
    }

    void SearchTarget()
    {
        SearchPlayer();
    }

    void SearchPlayer()
    {
        int idx = -1;
        // In GuardNPC dungeons the NPC is always the target, even if it is null.
        if (Globals.DungeonType == Script.Data.Enum.E_DungeonType.GuardNPC)
        {
            target = NPCGenerator.Instance.NPC;
            return;
        }
        else if (monsterCont.GetUseAggro())
        {
            // An aggro index of -1 leaves target null on the last line.
            idx = monsterCont.GetAggroHeroIndex();
        }
        else
        {
            float maxRatio = float.NegativeInfinity;
            for (int i = 0; i < HeroManager.Instance.playerList.Count; i++)
            {
                PlayerController playerCont = HeroManager.Instance.playerList[i];
                if (playerCont == null || playerCont.IsDie)
                    continue;

                float aggroRatio = playerCont.hero.Data.aggroRatio;
                // Strict comparison keeps the first living player when aggro ratios tie; with no
                // living players idx stays -1 and target becomes null.
                if (aggroRatio > maxRatio)
                {
                    maxRatio = aggroRatio;
                    idx = i;
                }
            }
        }

        target = (idx != -1) ? HeroManager.Instance.playerList[idx] : null;
    }

    void SendMonsterTargetChange(SkillInfo info)
    {
        // Only the owning client broadcasts, and only when a target exists.
        if (Globals.IsMultiDungeon && monsterCont.IsNetworkMine && target != null)
        {
            if (target.GetNetworkIndex() != beforeTargetNetworkId || info.index != beforeSkillIndex)
            {
                beforeTargetNetworkId = target.GetNetworkIndex();
                beforeSkillIndex = info.index;
                MultiManager.Instance.SendMonsterTargetChange(beforeSkillIndex, monsterCont.GetNetworkIndex(), beforeTargetNetworkId);
            }
        }
    }
}
