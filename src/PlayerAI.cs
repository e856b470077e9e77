/*
 * Drives one character's PlayerController through a coroutine state machine: a loop reads the
 * current AIState, runs the matching handler coroutine to completion, and repeats, with each
 * handler issuing at most one motion command per pass before choosing the next state. The public
 * command methods only raise one force flag and clear the others. Idle reads those flags in the
 * order combo, move, skill, then current target, and that decides what runs next. Targets come
 * from the nearest monster, an aggro hero index, or the open-world search, depending on the game
 * mode. StartFSM must be called to begin, and StopFSM or the controller dying ends the loop at its
 * next check.
 */
using System.Collections;
using UnityEngine;

public class PlayerAI : MonoBehaviour
{
    // Properties
    private AIState _state;
    public AIState state
    {
        get { return _state; }
        set { _state = value; }
    }

    private BaseController _target;
    public BaseController target
    {
        set { _target = value; }
        get { return _target; }
    }

    private bool _onAuto;
    public bool onAuto
    {
        set { _onAuto = value; }
        get { return _onAuto; }
    }

    // Other Variables
    private PlayerController playerCont;
    private Transform cachedTran;
    /// <summary>
    /// Checked at the top of the loop and in every handler; clearing it lets the running coroutine
    /// finish on its own instead of being stopped from outside.
    /// </summary>
    private bool onFSM = false;
    private bool forceMove = false;
    private bool forceAttack = false;
    private bool forceSkill = false;
    private bool forceCombo = false;

    /// <summary>
    /// Paired with moveEpsiron, a squared-distance threshold, so the default 0.1 means arrival
    /// within about 0.32 units.
    /// </summary>
    private Vector3 moveDest = Vector3.zero;
    /// <summary>
    /// Skill slot 0 or 1 on this controller, passed to GetSkill and Start_Skill; it stays -1 until
    /// a skill is chosen.
    /// </summary>
    private int skillNumber = -1;
    private float moveEpsiron = 0.1f;

    // Methods
    private void Awake()
    {
        state = AIState.Idle;
        target = null;
        onAuto = false;

        playerCont = GetComponent<PlayerController>();
        cachedTran = transform;
    }

    public void StartFSM()
    {
        // Returns without starting while the stage clear window is shown, or in a multi dungeon
        // when this controller is not the local network one.
        if (BattleUIManager.IsInatance && BattleUIManager.Instance.stageClearWindow.show) return;
        if (Globals.IsMultiDungeon && !playerCont.IsNetworkMine) return;

        onFSM = true;
        state = AIState.Idle;
        forceMove = false;
        forceAttack = false;
        forceSkill = false;
        StartCoroutine(FSM());
    }

    public void StopFSM()
    {
        onFSM = false;
    }

    public void MoveDestination(Vector3 dest, float epsiron = 0.1f)
    {
        // Makes moving the only pending request; nothing moves until Idle picks the flag up on its
        // next pass.
        forceMove = true;
        forceAttack = false;
        forceSkill = false;
        forceCombo = false;
        moveDest = dest;
        moveEpsiron = epsiron;
    }

    public void AttackTarget(Transform tar)
    {
        forceMove = false;
        forceAttack = true;
        forceSkill = false;
        forceCombo = false;
        // tar must carry a BaseController. The target is stored even in town, but StartTarget is
        // called only outside town and only when the target is targetable.
        target = tar.GetComponent<BaseController>();

        if (Globals.isTown)
            return;
        else
        {
            if (target.IsTargetable)
                target.StartTarget();
        }
    }

    public void UseSkill(int number)
    {
        forceMove = false;
        forceAttack = false;
        forceSkill = true;
        forceCombo = false;
        skillNumber = number;
    }

    public void UseCombo()
    {
        // Ignored without a target, because Combo needs one to fire.
        if (target == null)
            return;
        forceMove = false;
        forceAttack = false;
        forceSkill = false;
        forceCombo = true;
    }

    public void StopMove()
    {
        // Stops motion right away instead of waiting for the loop, and puts the machine back in
        // Idle.
        forceMove = false;
        state = AIState.Idle;
        playerCont.StopMove();
    }

    private IEnumerator FSM()
    {
        // Idle and Move begin with a one-frame wait, and every other handler either ends the loop
        // or leads back to Idle or Move, so each cycle yields at least once before repeating.
        while (true)
        {
            if (!onFSM) break;
            if (playerCont.IsDie) break;
            
            switch (state)
            {
                case AIState.Idle:
                    yield return StartCoroutine(Idle());
                    break;
                case AIState.Move:
                    yield return StartCoroutine(Move());
                    break;
                case AIState.Attack:
                    yield return StartCoroutine(Attack());
                    break;
                case AIState.Skill:
                    yield return StartCoroutine(Skill());
                    break;
                case AIState.Combo:
                    yield return StartCoroutine(Combo());
                    break;
            }
        }
    }

    private IEnumerator Idle()
    {
        // Waits one frame first. If motion AI is disabled or a sandbag is active, it returns with
        // state still Idle, so the same checks repeat on the next frame.
        yield return null;
        if (!onFSM) yield break;
        if (playerCont.IsDie) yield break;
        if (!playerCont.motionCont.IsAIEnable()) yield break;
        if (playerCont.activeSandbag) yield break;

        // -1 means no reserved skill. Reserved slots are numbered player index * 2 + slot, so
        // player 1's second skill is 1 * 2 + 1 = 3.
        int reservedIndex = -1;
        if (!Globals.isTown && BattleUIManager.IsInatance)
        {
            reservedIndex = BattleUIManager.Instance.battleWindow.GetFirstReservedSkillIndex();
        }

        if (Globals.isInGame)
        {
            // In the open world a new target is sought only when the current one is missing or
            // dead and either a skill is reserved or open-world auto is on; mode 2 takes the
            // nearest monster. In other modes SearchTarget runs on every pass.
            if (Extensions.InGameType == E_InGameType.OpenWorld)
            {
                if (target == null || target.IsDie)
                {
                    if (reservedIndex != -1 || Globals.onOpenWorldAuto)
                    {
                        SearchTargetInOpenWorld(2);
                    }
                }
            }
            else
            {
                SearchTarget();
            }
        }

        // 서버연결된 오픈월드의 대상이 죽은 경우 대상 해제 & 공격 모드 해제
        if (Extensions.InGameType == E_InGameType.OpenWorld && target != null
            && target.IsDie)
        {
            target = null;
            forceAttack = false;
        }

        // 강제콤보가 있다면
        if (forceCombo && playerCont.IsComboUsable)
        {
            state = AIState.Combo;
        }
        // 강제이동이 있다면
        else if (forceMove)
        {
            state = AIState.Move;
        }
        // 강제스킬이 있다면
        else if (forceSkill && playerCont.IsSkillUsable)
        {
            state = AIState.Skill;
        }
        // 타겟팅 중인 대상이 있다면
        else if (target != null)
        {
            int skillIndex = 0;
            // 자동진행 중
            if (onAuto && playerCont.IsSkillUsable)
            {
                // A side-wide timer gates every skill for allies or for enemies. Slots 0 and 1 are
                // then tried in order, and the first one off cooldown that qualifies is used.
                if ((playerCont.GetAllyType() == AllyType.Ally && Time.time > Globals.allySkillTimer)
                    || (playerCont.GetAllyType() == AllyType.Enemy && Time.time > Globals.enemySkillTimer))
                {
                    for (int i = 0; i < 2; i++)
                    {
                        // 우선 스킬을 랜덤대신, 전탐, 후탐으로 구별 시행
                        if (Time.time > playerCont.motionCont.GetSkillCooltime(i))
                        {
                            if (playerCont.GetAllyType() == AllyType.Ally)
                            {
                                // For allies, a reserved skill is cast only when it matches this
                                // slot. A reservation for another slot skips this one, and the
                                // pass falls through to a plain attack.
                                skillIndex = playerCont.GetPlayerIndex() * 2 + i;

                                // 예약된 인덱스가 있을 경우 그 하나만 수행
                                if (reservedIndex == skillIndex)
                                {
                                    skillNumber = i;
                                    state = AIState.Skill;
                                    yield break;
                                }
                                // 딜량 스킬 트릭을 위해 등록된 스킬만 수행
                                else if (reservedIndex == -1)
                                {
                                    //딜량 스킬 쿨타임 상태일 경우, 일반 어택 상태로 변경
                                    if ((playerCont.GetAllyType() == AllyType.Ally && Time.time < Globals.autoAllySkillTimer)
                                    || (playerCont.GetAllyType() == AllyType.Enemy && Time.time < Globals.autoEnemySkillTimer))
                                    {
                                        state = AIState.Attack;
                                        yield break;
                                    }

                                    SkillInfo info = playerCont.GetSkill(i);
                                    // Assist skills are cast only when CheckAssistSkill accepts
                                    // them; otherwise the next slot is tried.
                                    if (info.skillType == SkillType.Assist)
                                    {
                                        if (playerCont.CheckAssistSkill(info))
                                        {
                                            skillNumber = i;
                                            state = AIState.Skill;
                                            yield break;
                                        }
                                        else continue;
                                    }
                                    else
                                    {
                                        skillNumber = i;
                                        state = AIState.Skill;
                                        yield break;
                                    }
                                }
                            }
                            else
                            {
                                // Non-ally controllers take no reservation into account and use
                                // the first slot that qualifies.
                                SkillInfo info = playerCont.GetSkill(i);
                                if (info.skillType == SkillType.Assist)
                                {
                                    if (playerCont.CheckAssistSkill(info))
                                    {
                                        skillNumber = i;
                                        state = AIState.Skill;
                                        yield break;
                                    }
                                    else continue;
                                }
                                else
                                {
                                    skillNumber = i;
                                    state = AIState.Skill;
                                    yield break;
                                }
                            }
                        }
                    }
                }
            }
            // 자동진행이 아닐 경우 예약된 스킬만 수행
            else
            {
                // Without auto, only an ally's reserved skill fires, and only once the ally timer
                // has passed and that slot is off cooldown.
                if (playerCont.IsSkillUsable && playerCont.GetAllyType() == AllyType.Ally
                    && reservedIndex != -1 && Time.time > Globals.allySkillTimer)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        if (Time.time > playerCont.motionCont.GetSkillCooltime(i))
                        {
                            skillIndex = playerCont.GetPlayerIndex() * 2 + i;
                            if (reservedIndex == skillIndex)
                            {
                                skillNumber = i;
                                state = AIState.Skill;
                                yield break;
                            }
                        }
                    }
                }
            }
            // Reached only when no skill was chosen, because every skill path leaves early with
            // yield break.
            state = AIState.Attack;
        }
    }

    private IEnumerator Move()
    {
        yield return null;
        if (!onFSM) yield break;
        if (playerCont.IsDie) yield break;
        if (playerCont.activeSandbag) yield break;
        if (!forceMove)
        {
            state = AIState.Idle;
            yield break;
        }

        // Compares the squared distance with moveEpsiron. For example, 0.3 units away gives 0.09 <
        // 0.1, which counts as arrived.
        float dist = (moveDest - cachedTran.position).sqrMagnitude;
        if (dist < moveEpsiron)
        {
            // On arrival it stops, clears the request and pauses 0.2 s. Otherwise Start_Move is
            // reissued on every pass while state stays Move.
            playerCont.motionCont.Stop_Move();
            state = AIState.Idle;
            forceMove = false;
            yield return new WaitForSeconds(0.2f);
        }
        else playerCont.motionCont.Start_Move(moveDest, true);
    }

    private IEnumerator Attack()
    {
        // 강제 공격 모드이지만, 실제 타겟이 존재하지 않았을 경우, 처리
        if (forceAttack)
        {
            if (target == null || target.IsDie)
            {
                forceAttack = false;
                state = AIState.Idle;
                yield break;
            }
        }

        if (!onFSM) yield break;
        if (playerCont.IsDie) yield break;

        // 마을에서 공격모드 진입시 거짓으로 실행되지 않도록 
        if (Globals.isTown && target == null)
        {
            // 강제 이동중이면 강제 이동으로, 아니면 기본 상태로 전이 - 캐릭터 마을 이동시 auto 중지
            if (forceMove)
                state = AIState.Move;
            else
                state = AIState.Idle;

            yield break;
        }

        Vector3 dir = target.cachedTran.position - cachedTran.position;
        float radius = target.GetRadius() + playerCont.GetRadius();
        // Squared centre distance minus squared combined radius, floored at 0, then compared with
        // the squared range. For example, centres 5 apart with radii 1 + 1 give 25 - 4 = 21;
        // against range 4 (16), the character moves toward the target.
        float dist = Mathf.Max(0, dir.sqrMagnitude - radius * radius);
        SkillInfo si = playerCont.GetCurrentAttack();

        if (dist < si.range * si.range)
        {
            playerCont.motionCont.Start_Attack();
        }
        else playerCont.motionCont.Start_Move(target.cachedTran.position, false);
        // The machine always returns to Idle, so targets and pending requests are checked again
        // before the next attack.
        state = AIState.Idle;
        yield return null;
    }

    private IEnumerator Combo()
    {
        if (!onFSM) yield break;
        if (playerCont.IsDie) yield break;
        // forceCombo is cleared whether or not the combo fires, so each UseCombo triggers at most
        // once.
        if (target == null)
        {
            forceCombo = false;
            state = AIState.Idle;
            yield break;
        }

        playerCont.motionCont.Start_Combo();
        forceCombo = false;
        state = AIState.Idle;
        yield return null;
    }

    private IEnumerator Skill()
    {

        // While the side's skill timer is running, it goes back to Idle with forceSkill still set,
        // so Idle retries once the timer passes.
        if ((playerCont.GetAllyType() == AllyType.Ally && Time.time < Globals.allySkillTimer)
                    || (playerCont.GetAllyType() == AllyType.Enemy && Time.time < Globals.enemySkillTimer))
        {
            state = AIState.Idle;
            yield break;
        }

        if (!onFSM) yield break;
        if (playerCont.IsDie) yield break;
        // A target is required even for assist skills.
        if (target == null)
        {
            state = AIState.Idle;
            yield break;
        }

        Vector3 dir = target.cachedTran.position - cachedTran.position;
        float radius = target.GetRadius() + playerCont.GetRadius();
        float dist = Mathf.Max(0, dir.sqrMagnitude - radius * radius);
        SkillInfo si = playerCont.GetSkill(skillNumber);

        // Attack skills need the same range test as Attack and move toward the target when out of
        // range, keeping forceSkill so the skill is retried. Assist skills fire without a range
        // check, and any other type does nothing.
        if (si.skillType == SkillType.Attack)
        {
            if (dist < si.range * si.range)
            {
                playerCont.motionCont.Start_Skill(skillNumber);
                forceSkill = false;
            }
            else playerCont.motionCont.Start_Move(target.cachedTran.position, true);
        }
        else if (si.skillType == SkillType.Assist)
        {
            playerCont.motionCont.Start_Skill(skillNumber);
            forceSkill = false;
        }
        state = AIState.Idle;
        yield return null;
    }

    private void ProcessAfterAttackInOpenWorld()
    {
        // In the open world without auto, this drops the target and the forced attack.
        if (Extensions.InGameType == E_InGameType.OpenWorld && !Globals.onOpenWorldAuto)
        {
            target = null;
            forceAttack = false;
        }
    }

    private void SearchTarget()
    {
        // No search runs while a move is pending or outside a game. A forced attack keeps its
        // target while that target is active and alive; otherwise the flag drops and a new target
        // is found.
        if (forceMove) return;
        if (!Globals.isInGame) return;

        // 강제 공격 모드이지만, 실제 타겟이 존재하지 않았을 경우, 처리
        if (forceAttack)
        {
            if (target == null || !target.cachedObj.activeSelf || target.IsDie)
            {
                forceAttack = false;
            }
            else return;
        }

        // 서버 연결시 이펙트 타입으로 구분하고 있기 때문에 분기처리 필요
        if (Globals.IsBattle())
        {
            // In battle, allies take their target from the enemy list and everyone else from the
            // player list, both by the controller's aggro index.
            if (playerCont.GetAllyType() == AllyType.Ally)
            {
                SearchEnemy();
            }
            else
            {
                SearchPlayer();
            }
        }
        else
        {
            SearchMonster();
        }
    }

    private void SearchMonster()
    {
        // Find Nearest Monster
        float dist = Mathf.Infinity;
        int nearestIndex = -1;

        // Picks the nearest monster by squared distance, skipping null entries, dead monsters,
        // towers, and gates unless GameManager allows attacking them. The target becomes null when
        // none qualifies.
        for (int i = 0; i < NonCreateSingleton<MonsterGenerator>.Instance.monsterList.Count; ++i)
        {
            MonsterController cont = NonCreateSingleton<MonsterGenerator>.Instance.monsterList[i];
            if (cont == null) continue;
            if (cont.IsDie) continue;
            if (cont.monsterType == MonsterType.Tower) continue;
            if (cont.monsterType == MonsterType.Gate && !NonCreateSingleton<GameManager>.Instance.IsAttackPossibleToGate()) continue;

            float currDist = (cont.cachedTran.position - cachedTran.position).sqrMagnitude;
            if (currDist < dist)
            {
                dist = currDist;
                nearestIndex = i;
            }
        }

        target = (nearestIndex != -1) ? NonCreateSingleton<MonsterGenerator>.Instance.monsterList[nearestIndex] : null;
    }

    private void SearchEnemy()
    {
        // Find Aggro Enemy
        int aggroHeroIndex = playerCont.GetAggroHeroIndex();
        // An aggro index of -1 clears the target.
        target = (aggroHeroIndex != -1) ? NonCreateSingleton<HeroManager>.Instance.enemyList[aggroHeroIndex] : null;
    }

    private void SearchPlayer()
    {
        // Find Aggro Player
        int aggroHeroIndex = playerCont.GetAggroHeroIndex();
        target = (aggroHeroIndex != -1) ? NonCreateSingleton<HeroManager>.Instance.playerList[aggroHeroIndex] : null;
    }

    public void ReleaseTarget()
    {
        target = null;
    }

    /// <summary>
    /// Modes: 0 is first targeting, 1 is a switch, 2 keeps auto going. In mode 0, a live scene
    /// target is adopted as is, with no search.
    /// </summary>
    public void SearchTargetInOpenWorld(int state = 0)
    {
        // 현재 타겟이 있으면, 그걸 최모순위 공격 대상으로
        if (state == 0 && SceneManager.Instance.curTargetCont != null && !SceneManager.Instance.curTargetCont.IsDie)
        {
            target = SceneManager.Instance.curTargetCont;
            return;
        }

        // State - 0 최초 타겟팅, 1 전환, 2 상태 유지
        if ((state == 0 && target == null) || (state == 1 || state == 2))
        {
            // Find Nearest Monster on openworld
            float dist = Mathf.Infinity;
            int nearestIndex = -1;

            // Distances are measured from the main hero, not from this controller, and only
            // monsters in the main hero's battle zone count.
            PlayerController cont = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();

            for (int i = 0; i < NonCreateSingleton<MonsterGenerator>.Instance.monsterList.Count; ++i)
            {
                MonsterController monster = NonCreateSingleton<MonsterGenerator>.Instance.monsterList[i];
                if (monster == null) continue;
                if (monster.IsDie || !monster.IsTargetable) continue;
                if (monster.BattleZoneIndex != cont.BattleZoneIndex) continue;

                // 전환 시도일 경우 현재 타겟은 생략
                if (state == 1 && monster == SceneManager.Instance.curTargetCont)
                    continue;

                float currDist = (monster.cachedTran.position - cont.cachedTran.position).sqrMagnitude;
                if (currDist < dist)
                {
                    dist = currDist;
                    nearestIndex = i;
                }
            }

            // 조건에 맞는 타겟 찾음
            if (nearestIndex != -1)
            {
                MonsterController monster = NonCreateSingleton<MonsterGenerator>.Instance.monsterList[nearestIndex];

                // Mode 0 targets the monster, stores it and forces an attack. Mode 1 only calls
                // StartTarget and leaves this AI's target unchanged. Mode 2 stores the monster
                // without forcing an attack.
                if (state == 0)
                {
                    // 타겟팅해준 뒤 자연스럽게 따라가도록 설정
                    monster.StartTarget();
                    target = monster;
                    forceAttack = true;
                }
                else if (state == 1)
                {
                    // 타겟팅만 해주고 자연스럽게 따라가도록 설정
                    monster.StartTarget();
                }
                else if (state == 2)
                {
                    // 타겟팅해준 뒤 기존의 공격 타겟팅으로 보정
                    monster.StartTarget();
                    target = monster;
                }
            }
        }

        // The target slot is shown only for the local network controller, and only when the scene
        // has a current target.
        if (SceneManager.Instance.curTargetCont != null && playerCont.IsNetworkMine)
            BattleUIManager.Instance.battleWindow.openWorldSlot.SetActive_Target(true, SceneManager.Instance.curTargetCont as MonsterController);
    }
}
