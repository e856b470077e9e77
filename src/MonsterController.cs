/*
 * Drives one monster's whole life: setup from stat data, combat hooks, aggro, AI start and stop,
 * death, removal and open-world respawn. InitMonster must run first, while the object is inactive
 * when Create is used. It loads stats, skills and lines, configures the HP bar and navigation by
 * monster type, and picks either MonsterAI or WorldBossAI. Damage, buffs, debuffs, motion and HUD
 * work is forwarded to the sibling components cached in Awake. Die splits by monster type and game
 * mode; open-world monsters are only deactivated, so Revive can reuse them at initPosition.
 */
using Script.Data;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent), typeof(BoxCollider), typeof(Rigidbody))]
[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(AnimationController), typeof(DebuffController), typeof(MotionController))]
[RequireComponent(typeof(BuffController), typeof(DamageController), typeof(HUDController))]
public class MonsterController : BaseController, IAnimatable, IDebuffable, IBuffable, IDamagable, IMotionable, IHUD, IDrawMinimap
{
    /// <summary>
    /// Static, so it is shared by every MonsterController: one monster's line blocks all others
    /// until the cooldown set in PlayMent passes.
    /// </summary>
    static float monsterMentTimer = 0;

    public AnimationController  animCont { get; set; }
    public DebuffController     debuffCont { get; set; }
    public BuffController       buffCont { get; set; }
    public DamageController     damageCont { get; set; }
    public HUDController        hudCont { get; set; }
    public MotionController     motionCont { get; set; }
    public MonsterAI            monsterAi { get; set; }
    public WorldBossAI          worldBossAi { get; set; }

    /// <summary>
    /// Set only in Die when Globals.TestWon is on; knockback uses it as the source of the push and
    /// does nothing while it is null.
    /// </summary>
    private BaseController      _attacker = null;

    public int                  index = 0;
    public Monster              monster { get; set; }
    public int                  sceneNo { get; set; }

    private Status              status = null;

    private MonsterAIState      curAIState = MonsterAIState.Idle;

    private bool                useAggro = false;
    /// <summary>
    /// One aggro slot per hero, indexed like HeroManager.playerList, so hero indexes must stay
    /// within 0..4.
    /// </summary>
    private float[]             aggroPointArr = new float[5];
    /// <summary>
    /// Set by InitMonsterInOpenWorld; Revive moves the monster back here.
    /// </summary>
    private Vector3				initPosition = Vector3.zero;

    /// <summary>
    /// Filled by InitMonster from monster.mentIndexes; an entry whose index is 0 keeps its previous
    /// text.
    /// </summary>
    public string[]             mentStr = new string[3];
    public DungeonMonsterInfoData dungeonMonsterInfo { get; private set; }


    /// <summary>
    /// Caches the sibling components that the RequireComponent attributes guarantee, before any
    /// Start or InitMonster call uses them.
    /// </summary>
    void Awake()
    {
        BaseAwake();

        animCont = GetComponent<AnimationController>();
        debuffCont = GetComponent<DebuffController>();
        buffCont = GetComponent<BuffController>();
        damageCont = GetComponent<DamageController>();
        hudCont = GetComponent<HUDController>();
        motionCont = GetComponent<MotionController>();
    }

    void Start()
    {
        // Only in town and only for this one index does the monster set itself up. It then builds
        // its HUD and hides it. Everywhere else InitMonster is called from outside, such as by
        // Create.
        if (Globals.isTown && index == 12003)
        {
            InitMonster();

            HUDManager.instance.AwakeHUD();
            HUDManager.instance.AwakeDamageFont();
            CreateHUD();
            hudCont.HideHUD();
        }
    }

    public void SetActive(bool b)
    {
        if (b)
        {
            cachedObj.SetActive(true);
            hudCont.ShowHUD();
        }
        else
        {
            cachedObj.SetActive(false);
            hudCont.HideHUD();
        }
    }

    public string GetMent(MentType mt)
    {
        switch (mt)
        {
            case MentType.Die:
                return LocalizationData.Instance.GetString(monster.mentDie);
            case MentType.FirstSkill:
                return LocalizationData.Instance.GetString(monster.mentFirstSkill);
            case MentType.SecondSkill:
                return LocalizationData.Instance.GetString(monster.mentSecondSkill);
        }

        return string.Empty;
    }

    /// <summary>
    /// The motion controller's selected attack number indexes attackArr, which InitMonster filled
    /// from monster.attackIndex.
    /// </summary>
    public SkillInfo GetCurrentAttack()
    {
        return attackArr[motionCont.GetSelectedAttackNumber()];
    }

    /// <summary>
    /// With no argument the stats are looked up by the serialized index field, so index must be set
    /// beforehand. Later steps depend on the order: status and the final stats come first, then
    /// BaseInit and HP, then per-type skills and HP-bar setup, then common attacks, lines, buffs,
    /// AI and navigation.
    /// </summary>
    public void InitMonster(Monster m = null)
    {
        if (m == null)
        {
            monster = MonsterDataHelper.Instance.GetMonsterStat(index);
        }
        else
        {
            monster = m;
        }

        status = monster;
        //팀 정보가 올바르지 않아서 오픈월드에서는 강제로 적.
        monster.RenewFinalStat(HeroSettingType.None);

        BaseInit(monster.scale);

        // HP is first initialized from the final stat. The EliteBoss and WorldBoss branches
        // re-initialize it from the dungeon's boss HP.
        damageCont.Init((int)monster.FinalHp);
		
		if(monster.type == MonsterType.NPC) contType = ControllerType.Coin;
		else contType = ControllerType.Monster;

        monsterType = monster.type;
        // Each type loads a different number of special skills: 2 for elite, 7 for open-world
        // boss, 3 for chapter boss, and GetSkillCountOfBoss for stage boss. A zero index leaves
        // that skillArr slot as it was.
        if (monsterType == MonsterType.EliteMonster)
        {
            for (int i = 0; i < 2; ++i)
            {
                if ((int)monster.specialAttackIndex[i] != 0)
                {
                    skillArr[i] = SkillDataManager.Instance.GetSkill((int)monster.specialAttackIndex[i]);
                }
            }
        }
        else if(monsterType == MonsterType.OpenWorldBoss)
        {
            for (int i = 0; i < 7; ++i)
            {
                if ((int)monster.specialAttackIndex[i] != 0)
                {
                    skillArr[i] = SkillDataManager.Instance.GetSkill((int)monster.specialAttackIndex[i]);
                }
            }
        }
        else if (monsterType == MonsterType.ChapterBoss)
        {
            for (int i = 0; i < 3; ++i)
            {
                if ((int)monster.specialAttackIndex[i] != 0)
                {
                    skillArr[i] = SkillDataManager.Instance.GetSkill((int)monster.specialAttackIndex[i]);
                }
            }

            BattleUIManager.Instance.battleWindow.raidBossSlot.SetRaidBoss(LocalizationData.Instance.GetWord(monster.nameCode), (int)monster.FinalHp, monster.index);
        }
        else if(monsterType == MonsterType.StageBoss)
        {
            int count = GetSkillCountOfBoss();

            for (int i = 0; i < count; ++i)
            {
                if ((int)monster.specialAttackIndex[i] != 0)
                {
                    skillArr[i] = SkillDataManager.Instance.GetSkill((int)monster.specialAttackIndex[i]);
                }
            }

            // Gives stage bosses a 13-second cooldown on skill slot 1.
            motionCont.SetSkillCooltime(1, 13f);

            BattleUIManager.Instance.battleWindow.raidBossSlot.SetRaidBoss(LocalizationData.Instance.GetWord(monster.nameCode), (int)monster.FinalHp, monster.index);
        }
        else if(monsterType == MonsterType.EliteBoss)
        {
            // The shared raid boss takes its maximum HP from dungeonInfo, then resumes at
            // curBossHP. For example, BossHp 1000 with curBossHP 400 starts the bar at the ratio
            // damageCont reports for 400 of 1000.
            monster.stat.hp = NonCreateSingleton<GameManager>.Instance.dungeonInfo.BossHp;
            damageCont.Init((int)monster.stat.hp);
            NonCreateSingleton<GameManager>.Instance.SetRaidBoss(monster, damageCont);

            BattleUIManager.Instance.battleWindow.raidBossSlot.SetRaidBoss(LocalizationData.Instance.GetWord(monster.nameCode),
                NonCreateSingleton<GameManager>.Instance.dungeonInfo.BossHp, monster.index);
            
            damageCont.SetCurrentHP(NonCreateSingleton<GameManager>.Instance.dungeonInfo.curBossHP);
			NonCreateSingleton<GameManager>.Instance.InitRaidBoss(NonCreateSingleton<GameManager>.Instance.dungeonInfo.curBossHP);
			
            InvalidateHPBar(damageCont.CurHpRatio);
        }
        else if (monsterType == MonsterType.WorldBoss)
        {
            // Same HP setup as EliteBoss, but the raid boss slot gets the extra true flag.
            monster.stat.hp = NonCreateSingleton<GameManager>.Instance.dungeonInfo.BossHp;
            damageCont.Init((int)monster.stat.hp);
            NonCreateSingleton<GameManager>.Instance.SetRaidBoss(monster, damageCont);

            BattleUIManager.Instance.battleWindow.raidBossSlot.SetRaidBoss(LocalizationData.Instance.GetWord(monster.nameCode),
                NonCreateSingleton<GameManager>.Instance.dungeonInfo.BossHp, monster.index, true);
            
            damageCont.SetCurrentHP(NonCreateSingleton<GameManager>.Instance.dungeonInfo.curBossHP);
			NonCreateSingleton<GameManager>.Instance.InitRaidBoss(NonCreateSingleton<GameManager>.Instance.dungeonInfo.curBossHP);

            InvalidateHPBar(damageCont.CurHpRatio);
        }
		else if (monsterType == MonsterType.Tower)
		{
			// Towers never move; SetMoveSpeed keeps their speed at 0 outside the open world.
			navAgent.speed = 0;
		}
        for (int i = 0; i < 3; ++i)
        {
            if ((int)monster.attackIndex[i] != 0)
            {
                attackArr[i] = SkillDataManager.Instance.GetSkill((int)monster.attackIndex[i]);
            }
        }

        for (int i = 0; i < 3; ++i)
        {
            if (monster.mentIndexes[i] != 0)
            {
                mentStr[i] = LocalizationData.Instance.GetString(monster.mentIndexes[i]);
            }
        }
        // Buff and debuff state is reset only outside town.
        if (!Globals.isTown)
        {
            buffCont.InitBuff();
            debuffCont.InitDebuff();
        }

        // Coin-type monsters (NPCs) skip motion setup, and IsMotionable reports false for them.
        if (GetControllerType() != ControllerType.Coin)
            motionCont.Init();

        // World bosses use WorldBossAI and are turned to face 180 degrees on Y. Every other
        // monster uses MonsterAI, so the AI methods below branch on monsterType the same way.
        if (monsterType == MonsterType.WorldBoss)
        {
            worldBossAi = GetComponent<WorldBossAI>();
            cachedTran.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
        else monsterAi = GetComponent<MonsterAI>();

        InitTarget();

        if (IsUseSkill())
        {
            InitSkillEffect();
        }

		// Checks run in order: bosses get boss priority first, then coin types become immovable,
		// then open-world monsters are immovable and all others get normal monster priority.
		if(IsBoss()) navAgent.avoidancePriority = Globals.NavigationPriority.BOSS;
		else if(contType == ControllerType.Coin) navAgent.avoidancePriority = Globals.NavigationPriority.IMMOVABLE;
		else navAgent.avoidancePriority = Extensions.InGameType == E_InGameType.OpenWorld? Globals.NavigationPriority.IMMOVABLE: 
			Globals.NavigationPriority.MONSTER;

        // A near-zero radius in the open world keeps agents from pushing each other apart.
        if (Extensions.InGameType == E_InGameType.OpenWorld) {
            navAgent.radius = 0.01f;
        }
        Init_MultiDungeon();
    }

    public void ResetHp()
    {
        damageCont.FullRecover();
        InvalidateHPBar(1);
    }

    public void SetActiveSkillLock(bool active)
    {
        monsterAi.skillLocak = active;
    }

    public void SetActiveEffectObj(bool active)
    {
        Transform effectObj = transform.Find("Effect");
        if (effectObj != null)
        {
            effectObj.gameObject.SetActive(active);
        }
    }
    public bool GetUseAggro()
    {
        return useAggro;
    }

    /// <summary>
    /// Adds to one hero's aggro without clearing the others; index must be within 0..4.
    /// </summary>
    public void AddAggroPoint(int index, float point)
    {
        useAggro = true;
        aggroPointArr[index] += point;
    }

    /// <summary>
    /// Clears every player's slot before setting one. The given hero then holds the only nonzero
    /// aggro unless its ratio or death changes the outcome in GetAggroHeroIndex.
    /// </summary>
    public void SetAggroPoint(int index, float point)
    {
        hudCont.PlayAggroAnimation();
        useAggro = true;
        for (int i = 0; i < NonCreateSingleton<HeroManager>.Instance.playerList.Count; ++i)
        {
            aggroPointArr[i] = 0;
        }
        aggroPointArr[index] = point;
    }

    public void InitAggroPoint()
    {
        useAggro = false;
        for (int i = 0; i < aggroPointArr.Length; ++i)
        {
            aggroPointArr[i] = 0;
        }
    }

    /// <summary>
    /// Weights each living hero's raw aggro by that hero's GetAggroRatio and returns the highest.
    /// For example, points 10 and 5 with ratios 1 and 3 give 10 and 15, so index 1 wins. Ties keep
    /// the earlier hero because the comparison is strict. The result is -1 when the list is empty
    /// or every hero is dead.
    /// </summary>
    public int GetAggroHeroIndex()
    {
        int index = -1;
        float maxPoint = float.NegativeInfinity;
        for (int i = 0; i < NonCreateSingleton<HeroManager>.Instance.playerList.Count; ++i)
        {
            PlayerController pc = NonCreateSingleton<HeroManager>.Instance.playerList[i];
            if (pc.IsDie) { continue; }
            float realPoint = aggroPointArr[i] * pc.GetAggroRatio();
            if (realPoint > maxPoint)
            {
                index = i;
                maxPoint = realPoint;
            }
        }
        return index;
    }

    public override BuffController GetBuffCont()
    {
        return buffCont;
    }

    public override bool IsDebuffable()
    {
        return !IsUndebuffBoss();
    }

    public override HUDController GetHUDCont()
    {
        return hudCont;
    }

    public override DebuffController GetDebuffCont()
    {
        return debuffCont;
    }

    public override AnimationController GetAnimationCont()
    {
        return animCont;
    }

    public override MotionController GetMotionCont()
    {
        return motionCont;
    }

    public override DamageController GetDamageCont()
    {
        return damageCont;
    }

    public override short GetNetworkIndex()
    {
        return monster.creatureIndex;
    }

    public override void ApplyDamage(float _damage, DamageType _type, bool _hitEffect)
    {
        damageCont.ApplyDamage(_damage, _type, _hitEffect);
    }

    public override void CalculateDamage(DamageCollider dc, float invDivide)
    {
        damageCont.CalculateDamage(dc, invDivide);
    }

    /// <summary>
    /// Dead monsters are not healed. A heal updates the bar from the new ratio and shows the amount
    /// as recovery damage font.
    /// </summary>
    public override void ApplyHeal(float _amount, bool playEffect)
    {
        if (IsDie)
            return;

        damageCont.Recover(_amount);

        if (playEffect)
            buffCont.PlayHeal();

        InvalidateHPBar(GetHpRatio());
        HUDManager.instance.InstantiateDamageFont(_amount, hudCont.GetHUDTran(), DamageFontType.None, DamageType.recovery);
    }

    public override Status GetStatus()
    {
        return status;
    }

    public override void ApplyBuff(Status _status, AssistSkillInfo _skill)
    {
        hudCont.PlayBuffAnimation(_skill.buffType);
        buffCont.StartBuff(_status, _skill);
    }

    public override void ApplyCure()
    {
        debuffCont.ApplyCure();
        buffCont.PlayCure();
    }

    /// <summary>
    /// Each assist type toggles its buff. Sandbag also freezes the animation while active and
    /// returns to idle when cleared.
    /// </summary>
    public override void SetActiveAssistSkill(AssistSkillType ast, bool active)
    {
        if (ast == AssistSkillType.Recovery)
            buffCont.SetActiveRecovery(active);
        else if (ast == AssistSkillType.Protect)
            buffCont.SetActiveProtect(active);
        else if (ast == AssistSkillType.Sandbag)
        {
            buffCont.SetActiveSandbag(active);
            if (active) animCont.PlayAnimation_Stop();
            else animCont.PlayAnimation_Idle();
        }
        else if (ast == AssistSkillType.Sacrifice)
            buffCont.SetActiveSacrifice(active);
        else if (ast == AssistSkillType.AntiDebuff)
            buffCont.SetActiveAntiDebuff(active);
    }

    public override void ApplyCooltimeRemove()
    {
        motionCont.SkillCooltimeRemove();
    }

    public override int GetIndex()
    {
        return monster.index;
    }

    public BaseController GetTargetBaseCont()
    {
        return monsterAi.target;
    }
    public void StopMove()
    {
        motionCont.Stop_Move();
    }
    public AnimationController GetAnim()
    {
        return animCont;
    }
    public Transform GetTargetTran()
    {
        if (monsterAi.target == null)
            return null;

        return monsterAi.target.cachedTran;
    }
    public DebuffType GetCurrentDebuffType()
    {
        return debuffCont.GetCurrentDebuffType();
    }
    /// <summary>
    /// Overrides the type-based priority chosen in InitMonster.
    /// </summary>
    public void SetNavigationPriority(int priority)
    {
        navAgent.avoidancePriority = priority;
    }

    /// <summary>
    /// World bosses are switched on and off through SetActiveAI. Other monsters run MonsterAI's
    /// FSM, and stopping it also halts movement.
    /// </summary>
    public void StartFSM()
    {
        if (monsterType == MonsterType.WorldBoss)
        {
            worldBossAi.SetActiveAI(true);
        }
        else monsterAi.StartFSM();
    }

    public void StopFSM()
    {
        if (monsterType == MonsterType.WorldBoss)
        {
            worldBossAi.SetActiveAI(false);
        }
        else
        {
            monsterAi.StopFSM();
            motionCont.Stop_Move();
        }
    }

    /// <summary>
    /// Gate monsters keep their collider and agent enabled no matter what, so Die and Revive leave
    /// them untouched.
    /// </summary>
    public void SetActiveColliderAndNavigation(bool _active)
	{
		if(monsterType != MonsterType.Gate)	//월드보스를 위한 방폐석 무적 처리 열린 월드상황에서 무적이 아닌 별도의 방폐석 만들지 고려 필요할 수 있음
		{
			cachedCol.enabled = _active;
			navAgent.enabled = _active;
		}
    }

    /// <summary>
    /// Reads curAIState, so it must run after the state is updated. In the open world a giving-up
    /// monster moves at twice the default speed.
    /// </summary>
    public void SetMoveSpeed()
    {
        if (Extensions.InGameType == E_InGameType.OpenWorld) {
            navAgent.speed = (curAIState == MonsterAIState.GiveUp) ? Globals.DEFAULT_MOVE_SPEED * 2: Globals.DEFAULT_MOVE_SPEED;  
        }
        else if(monsterType == MonsterType.Tower)
		{
			navAgent.speed = 0;
		}
		else
		{
			navAgent.speed = Globals.DEFAULT_MOVE_SPEED;
		}
    }

    /// <summary>
    /// Bosses immune to debuffs reject all of them; semi-immune bosses reject only semi debuffs.
    /// Rejected debuffs show no HUD animation either.
    /// </summary>
    public void StartDebuff(Debuff _debuff, Status attacker, DamageCollider _dc)
    {
		if(IsUndebuffBoss()) return;

		if(Extensions.IsSemiDebuff(_debuff.type) && IsSemiUndebuffBoss()) return;
        
        hudCont.PlayDebuffAnimation(_debuff.type);
        debuffCont.StartDebuff(_debuff, attacker, _dc);
    }

    public void StopDebuff()
    {
        debuffCont.StopDebuff();
    }

    public bool IsBuffable()
    {
        return true;
    }

    public void StartCurse(Status _status, AttackSkillInfo _asi)
    {
        hudCont.PlayCurseAnimation(_asi.buffType);
        buffCont.StartCurse(_status, _asi);
    }

    public Transform GetHUDTran()
    {
        return hudCont.GetHUDTran();
    }

    public bool IsCameraEffect()
    {
        return false;
    }

    public bool IsAnimatable()
    {
        return true;
    }

    /// <summary>
    /// Over about half a second (time rises 2 per second from 0 to 1), the monster slides randVec
    /// away from the attacker and rises on a sine arc. For example, randDis 2 peaks 1 unit up at
    /// time 0.5. The Shadow child needs to exist, and its height is held at the starting y so it
    /// stays on the ground.
    /// </summary>
    IEnumerator knockback()
    {
        if (_attacker == null) {
            yield break;
        }

        Transform hero = _attacker.transform;
        Transform monster = animCont.transform;

        bool isSkill = _attacker.GetMotionCont().isSkilling;
        monster.LookAt(hero.position);

        Vector3 monsterPos = monster.position;
        // Skills knock farther: 2 to 3 units, against 1 to 2 for normal hits.
        float randDis = isSkill ? UnityEngine.Random.Range(2f, 3f) : UnityEngine.Random.Range(1f, 2f);
        Vector3 knockbackVec = monster.position - hero.position;
        Vector3 randVec = new Vector3(knockbackVec.x, 0, knockbackVec.z).normalized * randDis;

        Transform shadow = monster.transform.Find("Shadow");
        Vector3 shadowPos = shadow.position;

        float time = 0f;
        float speed = 2f;

        double radian = 0;
        while (time <= 1) {
            radian = time * Math.PI;

            monster.position = monsterPos + randVec * time + Vector3.up * randDis * 0.5f * (float)System.Math.Sin(radian);
            shadow.position = new Vector3(shadow.position.x, shadowPos.y, shadow.position.z);

            yield return null;
            time += Time.deltaTime * speed;
        }
    }

    /// <summary>
    /// openWorldInit removes the monster right away with no sinking, and skips the open-world regen
    /// and quest point.
    /// </summary>
    public override void Die(BaseController attacker = null, bool openWorldInit = false)
    {
        if (Globals.TestWon) {
            _attacker = attacker;
        }

        // Combat state, AI target, collider and navigation are shut down first, so the monster
        // can't be hit or retargeted while its removal coroutine runs.
        BaseDie();
        damageCont.Die();
        debuffCont.Die();
        buffCont.Die();
        animCont.PlayAnimation_Die();
        StopTarget();
        SetActiveColliderAndNavigation(false);

        InitAggroPoint();

        BattleUIManager.Instance.battleWindow.MonsterKill++;

        // Outside the open world the generator drops the monster from its tracking; open-world
        // monsters are respawned instead.
        if (Extensions.InGameType != E_InGameType.OpenWorld)
            NonCreateSingleton<MonsterGenerator>.Instance.RemoveMonster(monsterIndex);

        if (IsTopHpBar())
            BattleUIManager.Instance.battleWindow.raidBossSlot.RemoveRaidBoss();

        if (monsterType == MonsterType.WorldBoss)
        {
            hudCont.helper.RemoveHUDGradually();

            worldBossAi.SetActiveAI(false);
            worldBossAi.Die();

            SceneManager.Instance.WorldBossDIe();
        }
        else if (contType == ControllerType.Coin)
        {
            hudCont.helper.RemoveHUDGradually();
            // Coin-type monsters wait a fixed time and are recycled without knockback or sinking.
            StartCoroutine(C_RemoveMonster_NotKnockback());
        }
        else
        {
            monsterAi.StopFSM();
            hudCont.helper.RemoveHUDGradually();
            // The coroutine is started only while this component is active and enabled, because
            // Unity cannot start a coroutine on an inactive object.
            if (base.isActiveAndEnabled) {
                StartCoroutine(C_RemoveMonster(openWorldInit ? 0 : 3f));
            }
        }

		if(Extensions.InGameType == E_InGameType.WorldBoss)
		{
            Globals.worldSave = false;
        }
        else if (Extensions.InGameType == E_InGameType.Siege)
        {
            NonCreateSingleton<MultiManager>.Instance.RemoveDungeonMonster(monster.creatureIndex);
            if (monsterType != MonsterType.Gate && monsterType != MonsterType.Tower)
            {
                NonCreateSingleton<MonsterGenerator>.Instance.CheckSiegeMonsterWaveComplete();
            }
        }
        else if (Extensions.InGameType == E_InGameType.OpenWorld) {
            // An open-world boss clears the shared boss reference and meter list. Other monsters
            // are queued for regen using their dungeon info's spawn cooldown. Both add one
            // open-world quest point.
            if (!openWorldInit) {
                if (IsOpenWorldBoss) {
                    NonCreateSingleton<MultiManager>.Instance.openworldStageBoss = null;
                    NonCreateSingleton<MultiManager>.Instance.bossMeterList.Clear();
                    BattleUIManager.Instance.dungeonQuestWindow.bossMeterList.HideSlot();
                } else {
                    NonCreateSingleton<MonsterGenerator>.Instance.RegenMonsterInOpenWorld(this, dungeonMonsterInfo.spawnCooltime);
                }

                QuestDataHelper.Instance.AddQuestPoint(QuestType.OpenWorld, 1);
            }
        }
		else
		{
			// In normal stages the wave and group are checked for completion, and a stage-clear
			// boss ends the stage, except in multi dungeons.
			NonCreateSingleton<MonsterGenerator>.Instance.CheckMonsterGroupAllDie(monsterWaveIndex, monsterGroupIndex, attacker);
			if(IsStageClearBoss () && !Globals.IsMultiDungeon)
				SceneManager.Instance.StageClear (true, attacker);
		}

        RenewMinimap(false);
    }

    /// <summary>
    /// Brings a deactivated open-world monster back at its initial position, with fixed scale 1.6,
    /// full HP, a new HUD, fresh buff and debuff state, and a minimap entry.
    /// </summary>
    public void Revive()
    {
        cachedTran.position = initPosition;
        SetActiveColliderAndNavigation(true);
		cachedObj.SetActive(true);
        BaseInit(1.6f);
        damageCont.FullRecover();
        hudCont.CreateHUD(true);
        debuffCont.InitDebuff();
        buffCont.InitBuff();
        animCont.PlayAnimation_Idle();

        RenewMinimap(true);
    }

    /// <summary>
    /// Minimap entries exist only in the open world and only when IsDrawMinimap allows drawing;
    /// revive adds this monster and death removes it.
    /// </summary>
    public void RenewMinimap(bool isRevive)
    {
        if(Extensions.InGameType == E_InGameType.OpenWorld && IsDrawMinimap()) {
            if(isRevive) {
                BattleUIManager.Instance.battleWindow.openWorldSlot.minimapSlot.AddDrawItem(this);
            }
            else {
                BattleUIManager.Instance.battleWindow.openWorldSlot.minimapSlot.RemoveDrawItem(this);
            }
        } 
    }

    public void ShowSkillMent(int number)
    {
        int index = UnityEngine.Random.Range (0, 3);
        PlayMent(index);
    }

    /// <summary>
    /// With duration 3, invDuration is about 0.333, so the loop runs for about 3 seconds and sinks
    /// the monster about 0.9 units at 0.3 per second. A duration of 0 skips sinking. Open-world
    /// monsters are deactivated so Revive can reuse them; all others go back to the pool.
    /// </summary>
    IEnumerator C_RemoveMonster(float duration)
    {
        if(Globals.TestWon && Extensions.InGameType != E_InGameType.OpenWorld) {
            yield return null; // 화면 하얀색 효과때문에 아주 잠시 딜레이 1프레임
            yield return StartCoroutine(knockback()); // 넉백되었다가 밑으로 가라앉기 때문에
        }
        if (duration > 0)
        {
            float timer = 0f;
            float invDuration = 1 / duration;
            while (timer < 1)
            {
                yield return null;
                timer += Time.deltaTime * invDuration;
                cachedTran.position -= cachedTran.up * Time.deltaTime * 0.3f;
            }
        }
        animCont.StopAnimation();
		if(Extensions.InGameType == E_InGameType.OpenWorld) {
            cachedObj.SetActive(false); 
		} else {
            ObjectPoolExtensions.Recycle(gameObject);
		}
    }

    IEnumerator C_RemoveMonster_NotKnockback()
    {
        yield return new WaitForSeconds(Globals.DEAD_DURATION);
        animCont.StopAnimation();
        ObjectPoolExtensions.Recycle(gameObject);
    }

    public SpecialAttackInfo GetSpecialAttack(int _number)
    {
        return SpecialAttackData.Instance.GetSpecialAttack((int)monster.specialAttackIndex[_number]);
    }

    public void RemoveSkill()
    {
		motionCont.Stop_Skill();
    }

    public bool IsMotionable()
    {
        return contType != ControllerType.Coin;
    }

    /// <summary>
    /// The cooldown uses unscaled time, so pausing or slowing the game doesn't stretch it. A call
    /// within 5 seconds of any monster's last line shows nothing. The sound effect key is the
    /// line's index as text.
    /// </summary>
    public void PlayMent(int index)
    {
        if (Time.unscaledTime > monsterMentTimer) {
            monsterMentTimer = Time.unscaledTime + 5f;
            hudCont.ShowMent(mentStr[index]);
            NonCreateSingleton<SoundManager>.Instance.PlayEffect(monster.mentIndexes[index].ToString(), 1f, false, false, true);
        }
    }

    public float GetHpRatio()
    {
        return damageCont.CurHpRatio;
    }
    public float GetSkillCooltime(int _number)
    {
        return motionCont.GetSkillCooltime(_number);
    }

    /// <summary>
    /// Top-bar monsters update the shared raid boss slot with their current HP; others update their
    /// own HUD bar.
    /// </summary>
    public void InvalidateHPBar(float _ratio)
    {
        if (IsTopHpBar())
            BattleUIManager.Instance.battleWindow.raidBossSlot.RenewRaidBoss((int)damageCont.CurHp, _ratio);
        else
            hudCont.helper.RenewDestHpRatio(_ratio);
    }

    /// <summary>
    /// The pooled copy is deactivated before InitMonster and reactivated after, so the monster is
    /// fully set up by the time it becomes active. A spawn effect plays outside the open world.
    /// </summary>
    public MonsterController Create(Transform parent, Vector3 position, Quaternion rotation, Monster m = null)
    {
        MonsterController mc = gameObject.Spawn(parent, position, rotation).GetComponent<MonsterController>();
        mc.gameObject.SetActive(false);
        mc.transform.position = position;
        mc.InitMonster(m);
        mc.gameObject.SetActive(true);

        if(Extensions.InGameType != E_InGameType.OpenWorld) {
            NonCreateSingleton<EffectManager>.Instance.InstantiateEffect(Globals.Word.CREATE_EFFECT_NAME, position);
        }

        return mc;
    }

    /// <summary>
    /// Turning the AI on re-enables the agent and collider that Die turns off.
    /// </summary>
    public void SetAciveAI(bool b)
    {
        if (monsterType == MonsterType.WorldBoss)
        {
            worldBossAi.SetActiveAI(b);
            return;
        }

        if (b)
        {
            hudCont.PlayAggroAnimation();
            monsterAi.StartFSM();
            if(!navAgent.enabled)
                navAgent.enabled = true;
            cachedCol.enabled = true;
        }
        else
        {
            monsterAi.StopFSM();
        }
    }

    public void CreateHUD()
    {
        hudCont.CreateHUD(true);
    }

    /// <summary>
    /// Bosses always speak; others speak when a roll of 0 to 99 is below the probability, so a
    /// value of 30 gives a 30% chance.
    /// </summary>
    void ShowDieMent()
    {
        if (IsBoss())
        {
            hudCont.ShowMent(GetMent(MentType.Die));
        }
        else
        {
            int rand = UnityEngine.Random.Range(0, 100);

            if (rand < Globals.MONSTER_DIE_MENT_PROBABILITY)
            {
                hudCont.ShowMent(GetMent(MentType.Die));
            }
        }
    }

    /// <summary>
    /// World bosses are left alive by bulk kills.
    /// </summary>
    public void DieForAllDie()
    {
        if (monsterType == MonsterType.WorldBoss)
            return;

        Die();
    }

    public bool IsSkillUsable
    {
        get
        {
            return debuffCont.GetCurrentDebuffType() != DebuffType.Paralyze;
        }
    }

    /// <summary>
    /// Claims network ownership; the FSM starts right away only if the stage is already in battle.
    /// </summary>
    public void TakeMonsterInMultiDungeon()
    {
        IsNetworkMine = true;
        if (SceneManager.Instance.stageState == StageState.Battle)
            monsterAi.StartFSM();
    }

    //오픈월드 몬스터 이동
    public void ChangeMonsterAIState(Vector3 pos, MonsterAIState state , bool instantly = false)
    {
        // Orders for monsters outside the scene currently shown in the open world are dropped.
        if (Extensions.InGameType == E_InGameType.OpenWorld && OpenWorldGateHelper.curMoveSceneNo != sceneNo) {
            return;
        }

        // The target keeps the monster's current height, so movement stays on its own plane.
        pos.y = cachedTran.position.y;
        MonsterAIState beforeMonsterAIState = curAIState;
        curAIState = state;
        // A monster that gives up recovers fully, and SetMoveSpeed then doubles its open-world
        // speed.
        if(curAIState == MonsterAIState.GiveUp) {
            damageCont.FullRecover();
        }
        SetMoveSpeed();
        if (instantly)
            motionCont.MoveInstantly(pos);
        else
            motionCont.Start_Move(pos);
    }

    /// <summary>
    /// Must be called before Die or Revive in the open world: Die reads dungeonMonsterInfo for the
    /// regen cooldown and Revive reads initPosition.
    /// </summary>
    public void InitMonsterInOpenWorld(DungeonMonsterInfoData info, Vector3 initPos)
    {
        initPosition = initPos;
        dungeonMonsterInfo = info;
    }

    public override BaseController GetCurrentTarget()
    {
        return monsterAi.target;
    }

    /// <summary>
    /// Elite monsters get the second minimap icon; all others get the first.
    /// </summary>
    public DrawMinimapType DrawMinimapType
    {
        get
        {
            return monsterType == MonsterType.EliteMonster ? DrawMinimapType.Monster2 : DrawMinimapType.Monster1;
        }
    }

    public Vector3 DrawMinimapPos
    {
        get
        {
            return cachedTran.position;
        }
    }

    public bool DrawMinimapSameScene
    {
        get
        {
            return true;
        }
    }
}
