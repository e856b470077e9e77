/*
 * Drives one unit's movement, facing, basic attacks, skills, boss special attacks and rushes on
 * top of a NavMeshAgent. Each motion is a flag plus Time.time deadlines: Start_* methods set them,
 * and Update calls the matching Stop_* once the deadline passes. A basic attack has an early ready
 * deadline, when Play_Attack spawns the hit, and a later one that ends the motion. Rushes move the
 * transform directly between a stored start and end point while rushOn is set, and the setter
 * restores collider and navigation when it is cleared. In multi dungeons, local actions are sent
 * through MultiManager and remote units replay them through the *InMultiDungeon methods, which
 * only set timing state. Awake must run before Init, which reads the cached controller and
 * transform.
 */
using Script.Data;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

/// <summary>
/// Awake reads the NavMeshAgent without a null check and every movement path uses it, so Unity is
/// made to add one with this component.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class MotionController : MonoBehaviour {
	/// <summary>
	/// When set, Z_PlaySound and Z_PlayVoice go to AudioTest instead of SoundManager.
	/// </summary>
	public bool audioTest = false;

	/// <summary>
	/// Both are read from the same GameObject in Awake; cont supplies animation, target, status and
	/// skill data, and baseCont the controller type, ally type and network ownership.
	/// </summary>
	private IMotionable cont;
	private BaseController baseCont;

	private NavMeshAgent navAgent;
	private Transform cachedTran;

	/// <summary>
	/// Last destination set by Start_Move or MoveInstantly; Update ends a move when the unit is
	/// within MOVE_EPSILON of it horizontally, and open world monsters are pulled toward it during
	/// attacks, skills and rushes.
	/// </summary>
	private Vector3 moveDest = Vector3.zero;
	/// <summary>
	/// Euler angles, not a position; Update slerps the rotation toward it whenever it is not the
	/// zero vector, so zero means no facing request.
	/// </summary>
	private Vector3 lookDest = Vector3.zero;

	/// <summary>
	/// Absolute Time.time at which each skill slot is usable again; the skill number is used
	/// directly as the index, so it must be 0 to 2.
	/// </summary>
	private float[] cooltimeTimer = new float[3];

	/// <summary>
	/// Damage colliders for Border and Rush skills, indexed by skill number and filled in Init; any
	/// skill index that reaches Init must be below seven.
	/// </summary>
	private DamageCollider[] skillCol = new DamageCollider[7];

	/// <summary>
	/// Set by Play_Attack for Target and Projectile attacks; RemoveSkill and RemoveSkillForClear
	/// stop these when they are set.
	/// </summary>
	private SkillHelper curSkill = null;
	private GroundSkillHelper curGroundSkill = null;

	/// <summary>
	/// Update tests these in else-if order, so in one frame only the first set flag has its
	/// deadline checked.
	/// </summary>
	private bool isMoving = false;
	public bool isAttacking = false;
	public bool isSkilling = false;
	private bool isDamaging = false;

	/// <summary>
	/// Armed when an attack starts and consumed once readyTimer passes, so Play_Attack runs at most
	/// once per attack.
	/// </summary>
	private bool motionReady = false;

	/// <summary>
	/// motionTimer ends the current motion, readyTimer marks when an attack spawns its hit,
	/// comboTimer is the earliest time of the next basic attack, and removeTimer is the end of a
	/// skill's duration for RemoveSkill.
	/// </summary>
	private float motionTimer = 0f;
	private float readyTimer = 0f;
	private float comboTimer = 0f;
	private float removeTimer = 0f;

	/// <summary>
	/// Cycles 0, 1, 2, 0 over the three basic attacks.
	/// </summary>
	private int selectedSkillNumber = 0;
	private int selectedAttackNumber = 0;

	private ComboInfo comboInfo = null;
	/// <summary>
	/// One collider shared by all Border and Rush basic attacks; Start_Attack refreshes its skill
	/// info before each such attack.
	/// </summary>
	private DamageCollider attackCol = null;

	/// <summary>
	/// Remembered so StopScreenEvent can stop the right coroutine and undo the matching camera or
	/// UI change.
	/// </summary>
	private bool onScreenEffect = false;
	private IEnumerator screenEffectEnum = null;
	private CameraScreenEffect curScreenEffect = CameraScreenEffect.None;

	private readonly float radianOffset = 57.295776f;	// 180 / PI

	private bool isSpecialAttacking = false;
	/// <summary>
	/// Absolute ready times for up to four special attacks, indexed by special attack number.
	/// </summary>
	private float[] specialAttackCooltime = new float[4];

	private bool _rushOn = false;
	private Vector3 rushDir = Vector3.zero;
	private Vector3 rushDestPos = Vector3.zero;
	private Vector3 rushBeforePos = Vector3.zero;
	/// <summary>
	/// invRushDuration is one over the rush's moving time, so rushTimer goes from 0 to 1 over that
	/// time.
	/// </summary>
	private float invRushDuration = 0f;
	private float rushTimer = 0f;

	//For Multi : contType == Monster -> monsterTarget이 아닌 다른 플레이어처럼 움직임
	private BaseController curMonsterTarget = null;
	/// <summary>
	/// Distance at which a remote monster stops chasing curMonsterTarget; it is squared before
	/// comparing.
	/// </summary>
	private float curMonsterTargetRange = 0f;

	//for world
	public Vector3 MoveDest { get { return this.moveDest; } }

	/// <summary>
	/// Returns the unit to idle: stops the agent, plays idle, ends any rush and clears the motion
	/// flags and timers. isSpecialAttacking and comboTimer are left as they are.
	/// </summary>
	public void Clear()
	{
		// Setting isStopped needs an active agent, so an inactive one is skipped.
		if(this.navAgent.isActiveAndEnabled)
			this.navAgent.isStopped = true;

		if(this.cont.IsAnimatable())
			this.cont.GetAnim().PlayAnimation_Idle(false);

		// Must run while rushOn may still be set, because the rushOn setter is what turns collider
		// and navigation back on.
		this.StopRush();

		this.isMoving = false;
		this.isAttacking = false;
		this.isSkilling = false;
		this.isDamaging = false;

		this.motionReady = false;
		this.motionTimer = 0f;
		this.readyTimer = 0f;
		this.removeTimer = 0f;
	}

	/// <summary>
	/// Binds damage colliders found under a child named Collider to the attack and skill data of
	/// baseCont. World bosses skip this entirely. If a Border or Rush entry exists but there is no
	/// Collider child, it returns at once, so moveDest is also left unset.
	/// </summary>
	public void Init()
	{
		if(this.baseCont.monsterType == MonsterType.WorldBoss)
			return;

		Transform colObj = this.transform.Find("Collider");

		SkillInfo si = null;

		// Only the first Border or Rush attack among the first three binds attackCol, then the
		// loop breaks; later attacks reuse that collider.
		for(int i = 0; i < 3; ++i)
		{
			si = this.baseCont.GetAttack(i);
			if(si == null)
				continue;

			if(si.skillType == SkillType.Attack)
			{
				if(si.attackSkillType == AttackSkillType.Border || si.attackSkillType == AttackSkillType.Rush)
				{
					if(colObj == null)
						return;

					this.attackCol = colObj.Find("Attack").GetComponent<DamageCollider>();
					this.attackCol.InitDamageInfo(this.baseCont, si as AttackSkillInfo);
					break;
				}
			}
		}

		if(this.baseCont.IsUseSkill())
		{
			int skillCount = this.baseCont.GetSkillCountOfBoss();
			for(int i = 0; i < skillCount; ++i)
			{
				si = this.baseCont.GetSkill(i);
				if(si == null)
					continue;

				if(si.skillType == SkillType.Attack)
				{
					if(si.attackSkillType == AttackSkillType.Border ||
						si.attackSkillType == AttackSkillType.Rush)
					{
						if(colObj == null)
							return;

						// Stage bosses use one child named BossSkill for every skill; other units
						// use Skill1, Skill2 and so on, so skill index 0 maps to Skill1.
						if(this.baseCont.monsterType == MonsterType.StageBoss)
							this.skillCol[i] = colObj.Find(string.Format("BossSkill")).GetComponent<DamageCollider>();
						else
							this.skillCol[i] = colObj.Find(string.Format("Skill{0}", i + 1)).GetComponent<DamageCollider>();
						this.skillCol[i].InitDamageInfo(this.baseCont, si as AttackSkillInfo);
					}
				}
			}
		}

		// Starting moveDest at the current position keeps Update's distance checks relative to
		// where the unit stands rather than the world origin.
		this.moveDest = this.cachedTran.position;
	}

	/// <summary>
	/// Caches components once; everything else reads these fields.
	/// </summary>
	void Awake()
	{
		this.cont = this.GetComponent<IMotionable>();

		this.baseCont = this.GetComponent<BaseController>();
		
		this.navAgent = this.GetComponent<NavMeshAgent>();

		this.cachedTran = this.transform;

		// Rotation is set by this script from lookDest, so the agent only moves the position.
		this.navAgent.updateRotation = false;
	}

	/// <summary>
	/// Each frame, in order: multi dungeon target chasing, facing, timing of the current motion,
	/// rush movement, then open world monster interpolation.
	/// </summary>
	void Update()
	{
		// Runs first so a chase start or stop ordered by a remote target applies to this frame's
		// move check.
		this.Update_MonsterTargetInMultiDungeon();

		if(Extensions.InGameType == E_InGameType.OpenWorld)
		{
			// Open world players face the way the agent is moving whenever it has velocity.
			if(this.baseCont.contType == ControllerType.Player && this.navAgent.velocity != Vector3.zero)
			{
				this.lookDest = Quaternion.LookRotation(this.navAgent.velocity).eulerAngles;
			}
		}

		// A factor of deltaTime times 10 closes about a sixth of the remaining angle per frame at
		// 60 fps.
		if(this.lookDest != Vector3.zero)
			this.cachedTran.rotation = Quaternion.Slerp(this.cachedTran.rotation, Quaternion.Euler(this.lookDest), Time.deltaTime * 10f);
		
		float ctime = Time.time;

		if (this.isMoving)
		{
			if(Extensions.InGameType == E_InGameType.OpenWorld)
			{
				if(this.baseCont.RenewBattleZoneIndexWhenMoving)
					this.baseCont.RenewBattleZoneIndex();

				if(this.baseCont.RenewStartZoneIndexWhenMoving)
					this.baseCont.RenewStartZoneIndex();
			}

			// Outside TestWon the unit turns toward moveDest while moving, with pitch removed;
			// with TestWon, facing comes from the path set in Start_Move.
			Vector3 moveVec = this.moveDest - this.cachedTran.position;
			if (!Globals.TestWon)
			{
				if (moveVec != Vector3.zero)
				{
					Vector3 tmpLookDest = Quaternion.LookRotation(moveVec).eulerAngles;
					
					tmpLookDest.x = 0f;
					
					this.cachedTran.rotation = Quaternion.Slerp(this.cachedTran.rotation, Quaternion.Euler(tmpLookDest), Time.deltaTime * 10f);
				}
			}
			// Height is ignored before the arrival test so a destination above or below the mesh
			// surface still counts as reached.
			moveVec.y = 0f;
		
			if (moveVec.sqrMagnitude < Globals.MOVE_EPSILON)
				this.Stop_Move();
		}
		else if (this.isAttacking)
		{
			// Example: cooltime 1, holdTime 0.3, attack speed 1 gives the hit at start plus 0.3,
			// the next attack allowed at plus 1, and the motion ending at plus 1.5.
			if (ctime > this.readyTimer)
			{
				if (this.motionReady)
				{
					this.motionReady = false;
					this.Play_Attack();
				}
			}

			if (ctime > this.motionTimer)
				this.Stop_Attack();
		}
		else if (this.isSkilling)
		{
			if (ctime > this.motionTimer)
				this.Stop_Skill();
		}
		else if(this.isSpecialAttacking)
		{
			if(ctime > this.motionTimer)
				this.Stop_SpecialAttack();
		}
		else if (this.isDamaging)
		{
			if (ctime > this.motionTimer)
				this.Stop_Damage();
		}

		//돌진 이동
		if(this.rushOn)
		{
			// Vector3.Lerp clamps its factor, so once rushTimer passes 1 the unit sits on
			// rushDestPos until StopRush runs this same frame.
			rushTimer += Time.deltaTime * invRushDuration;
			cachedTran.position = Vector3.Lerp(rushBeforePos, rushDestPos, rushTimer);
			
			if (rushTimer > 1.0f)
			{
				StopRush();
			}
		}

		if (Extensions.InGameType == E_InGameType.OpenWorld)
		{
			// 몬스터 이동 보간
			if (this.baseCont.contType == ControllerType.Monster)
			{
				// Open world monsters in a rush, skill or attack are eased toward moveDest by
				// speed times deltaTime of the remaining gap whenever the squared distance exceeds
				// 0.05.
				if (this.rushOn || this.isSkilling || this.isAttacking)
				{
					Vector3 dis = this.moveDest - this.cachedTran.position;
					float moveLen = dis.sqrMagnitude;
					if (moveLen > 0.05f)
					{
						this.cachedTran.position = Vector3.Lerp(this.cachedTran.position, this.moveDest, this.navAgent.speed * Time.deltaTime);
					}
				}
			}
		}
    }

	/// <summary>
	/// Takes Euler angles, as LookAt produces, not a point to look at.
	/// </summary>
	public void SetLookDest(Vector3 lookDest)
	{
		this.lookDest = lookDest;
	}

	/// <summary>
	/// Returns a multiplier on attack durations, so larger means slower. Shock doubles it; monsters
	/// get only that factor, others also multiply their status attack speed. Example: status 0.8
	/// while shocked gives 1.6, turning a 1 second cooldown into 1.6 seconds.
	/// </summary>
	public float GetAttackSpeed()
	{
		float t = 1f;
		if(this.cont.IsDebuffable())
			t = this.cont.GetCurrentDebuffType() == DebuffType.Shock ? 2f : 1f;

		if(this.baseCont.contType == ControllerType.Monster)
			return t;

		return this.cont.GetStatus().GetAttackSpeed() * t;
	}

	/// <summary>
	/// Refuses to move for a sandbag, while damaged outside the open world, or under a
	/// movement-blocking debuff. An attack in progress is cancelled when ignoreAttack is set,
	/// otherwise the move is dropped.
	/// </summary>
	public void Start_Move(Vector3 _dest, bool ignoreAttack = Globals.ON)
	{
		if(this.baseCont.activeSandbag)
			return;

		if(Extensions.InGameType != E_InGameType.OpenWorld)
		{
			if(this.isDamaging)
				return;
		}

		if(Globals.IsNotMoveDebuff(this.cont.GetCurrentDebuffType()))
			return;

		if(this.isAttacking)
		{
			if(ignoreAttack)
			{
				this.Stop_Attack();

				// In a multi dungeon the local player's cancel is flagged on baseCont.
				if(Globals.IsMultiDungeon && baseCont.contType == ControllerType.Player && baseCont.IsNetworkMine)
					baseCont.AttackCancel = true;
			}
			else
				return;
		}

		// Pets keep their current animation while moving.
		if(this.cont.IsAnimatable() && this.cont.GetControllerType() != ControllerType.Pet)
			this.cont.GetAnim().PlayAnimation_Run();

		this.isMoving = Globals.ON;

		// With TestWon the facing comes from the first segment of the agent's current path, which
		// needs at least two corners. A yaw of 180 or more is shifted by 360, so 270 becomes -90.
		if (Globals.TestWon && this.navAgent.hasPath && Extensions.InGameType != E_InGameType.OpenWorld)
		{
			Vector3 dir = this.navAgent.path.corners[1] - this.navAgent.path.corners[0];
			Vector3 eulerAngles = Quaternion.LookRotation(dir).eulerAngles;

			if (eulerAngles.y >= 180f)
				eulerAngles -= Vector3.up * 360f;

			eulerAngles.x = 0f;

			this.lookDest = eulerAngles;
		}

		else
		{
			Vector3 dir = _dest - this.cachedTran.position;
			Vector3 eulerAngles = Quaternion.LookRotation(dir).eulerAngles;

			eulerAngles.x = 0f;

			this.lookDest = eulerAngles;
		}

		// moveDest is only updated when the agent is enabled; otherwise isMoving is set but the
		// arrival test uses the previous moveDest.
		if(this.navAgent.enabled)
		{
			this.navAgent.destination = this.moveDest = _dest;
			this.navAgent.isStopped = Globals.OFF;
		}
	}

	/// <summary>
	/// Starts a basic attack unless a skill is running. Movement stops first, but if comboTimer has
	/// not passed, nothing else happens and the call is dropped.
	/// </summary>
	public void Start_Attack()
	{
		if(this.isSkilling)
			return;

		this.Stop_Move();

		if(Time.time > this.comboTimer)
		{
			this.LookAt(this.cont.GetTargetTran().position);

			// The attack is chosen by selectedAttackNumber, which Play_Attack advances after the
			// hit.
			SkillInfo skill = this.cont.GetAttack(this.selectedAttackNumber);

			// In a multi dungeon the attack is sent to the other clients and the index advances
			// here as well.
			if (Globals.IsMultiDungeon)
			{
				MultiManager.Instance.ProcessSendAttack(this.baseCont, skill, this.cont.GetTargetBaseCont());

				this.selectedAttackNumber = (this.selectedAttackNumber) == 2 ? 0 : ++this.selectedAttackNumber;
			}

			if(Globals.isTown)
			{
				PlayerController baseController = this.baseCont as PlayerController;
				if (baseController.multiCont.IsMine())
				{
					MultiManager.Instance.GuildTownAttack(skill.index);
				}
			}

			// The shared attack collider only receives the new skill data outside multi dungeon
			// and town.
			if (!Globals.IsMultiDungeon && !Globals.isTown)
			{
				if(skill.attackSkillType == AttackSkillType.Border || skill.attackSkillType == AttackSkillType.Rush)
					this.attackCol.RenewSkillInfo(skill as AttackSkillInfo);
			}

			// Example: cooltime 1.2, holdTime 0.4, attack speed 1.5 puts the hit at plus 0.6, the
			// next attack at plus 1.8 and the end of the motion at plus 2.3, with the animation
			// played at 1/1.5 speed.
			float attackSpeed = this.GetAttackSpeed();

			float cooltime = skill.cooltime * attackSpeed;

			this.isAttacking = true;
			this.motionReady = true;
			this.readyTimer = Time.time + skill.holdTime * attackSpeed;
			this.motionTimer = Time.time + cooltime + 0.5f;
			this.comboTimer = Time.time + cooltime;

			if(this.cont.IsAnimatable() && !Globals.IsMultiDungeon && !Globals.isTown)
				this.cont.GetAnim().PlayAnimation_Attack(this.selectedAttackNumber, (1f / attackSpeed));
		}
	}

	/// <summary>
	/// Starts skill number _number unless one is already running, stopping movement and any attack.
	/// Outside the guide book it effects the skill at once through Play_Skill. The motion ends
	/// after holdTime, not scaled by attack speed.
	/// </summary>
	public void Start_Skill(int _number, bool isGuideBook = false)
	{
		if (this.isSkilling)
			return;

		this.Stop_Move();

		if (this.isAttacking)
			this.Stop_Attack();

		//가이드 북이 아닌 몬스터
		if (!isGuideBook && this.baseCont.GetControllerType() != ControllerType.Pet)
			this.LookAt(this.cont.GetTargetTran().position);


		SkillInfo skill = this.cont.GetSkill(_number);

		//Multi DungeonTest
		if (Globals.IsMultiDungeon)
		{
			MultiManager.Instance.ProcessSendAttack(this.baseCont, skill, this.cont.GetTargetBaseCont());

			// Multi dungeon cooldowns use the raw cooltime, with no reduction and no UI update.
			RenewSkillCooltimeInMultiDungeon(_number, skill.cooltime);
		}

		this.isSkilling = Globals.ON;
		this.motionReady = Globals.ON;
		this.selectedSkillNumber = _number;

		this.motionTimer = Time.time + skill.holdTime;

		this.removeTimer = Time.time + skill.duration;

		//at InGame or enemy table book
		if (!isGuideBook)
			this.Play_Skill();

		// Stage bosses animate only skill 1 (with the second argument true), chapter bosses only
		// skills 0 and 1, and other units every skill.
		if (this.cont.IsAnimatable() && this.baseCont.contType != ControllerType.Pet && Globals.IsMultiDungeon == false)
		{
			if (this.baseCont.monsterType == MonsterType.StageBoss)
			{
				if (_number == 1)
				{
					this.cont.GetAnim().PlayAnimation_Skill(_number, true);
				}
			}
			else if (this.baseCont.monsterType == MonsterType.ChapterBoss)
			{
				if (_number < 2)
				{
					this.cont.GetAnim().PlayAnimation_Skill(_number, false);
				}
			}
			else
			{
				this.cont.GetAnim().PlayAnimation_Skill(_number, false);
			}
		}
	}

	/// <summary>
	/// Starts boss special attack _number with no guard against one already running. Its cooldown
	/// and motion end are stored from the data, then the pattern type picks the routine that shows
	/// warnings and schedules the hit.
	/// </summary>
	public void Start_SpecialAttack(int _number)
	{
		this.Stop_Move();
		this.Stop_Attack();

		this.LookAt(this.cont.GetTargetTran().position);

		SpecialAttackInfo info = this.cont.GetSpecialAttack(_number);

		this.isSpecialAttacking = true;
		this.specialAttackCooltime[_number] = Time.time + (float)info.cooltime;
		this.motionTimer = Time.time + (float)info.holdTime;

		switch(info.type)
		{
			case SpecialAttackType.Select:
				this.SpecialAttack_Select(_number, info);
				break;

			case SpecialAttackType.Line:
				this.SpecialAttack_Line(_number, info);
				break;

			case SpecialAttackType.Dash:
				this.SpecialAttack_Dash(_number, info);
				break;

			case SpecialAttackType.MoveEffect:
				this.SpecialAttack_MoveEffect(_number, info);
				break;

			case SpecialAttackType.MonsterCreate:
				this.SpecialAttack_MonsterCreate(_number, info);
				break;
		}
	}

	/// <summary>
	/// Plays the combo skill chosen by ComboManager's current data id, which must exist in
	/// skillDic. It uses the same isSkilling flag and timers as Start_Skill, so Update ends it
	/// after holdTime.
	/// </summary>
	public void Start_Combo()
	{
		if(this.isSkilling)
			return;

		if(this.isMoving)
			this.Stop_Move();

		if(this.isAttacking)
			this.Stop_Attack();

		SkillInfo skill = SkillDataManager.Instance.skillDic[ComboManager.Instance.curData.id];

		if(Globals.IsMultiDungeon)
		{
			ComboManager.Instance.RenewComboCooltime(skill.cooltime);
			ComboManager.Instance.PlayComboCameraEffect(); 
			MultiManager.Instance.ProcessSendAttack(this.baseCont, skill, this.cont.GetTargetBaseCont());
		}

		// Play_Combo runs before the flags are set.
		this.Play_Combo();

		this.isSkilling = Globals.ON;
		this.motionReady = Globals.ON;

		this.motionTimer = Time.time + skill.holdTime;

		this.removeTimer = Time.time + skill.duration;
	}

	public void Start_Damage()
	{
		
	}

	/// <summary>
	/// No-op unless moving; otherwise plays idle and stops the agent if it is enabled.
	/// </summary>
	public void Stop_Move()
	{
		if(!this.isMoving)
			return;

		this.isMoving = Globals.OFF;
        this.PlayAnimation_Idle();

		if(this.navAgent != null && this.navAgent.enabled)
			this.navAgent.isStopped = Globals.ON;
	}

	/// <summary>
	/// Clearing motionReady stops a pending hit from spawning after the attack is cut short.
	/// </summary>
	public void Stop_Attack()
	{
		if(!this.isAttacking)
			return;

		this.motionReady = Globals.OFF;
		this.isAttacking = Globals.OFF;
        this.PlayAnimation_Idle();
    }

    /// <summary>
    /// Ends a skill and any rush it started; a sandbag keeps its current animation.
    /// </summary>
    public void Stop_Skill()
	{
		if (!this.isSkilling)
			return;

		this.StopRush();

		this.isSkilling = Globals.OFF;
        if(!this.baseCont.activeSandbag)
            this.PlayAnimation_Idle();
    }

	private void Stop_SpecialAttack()
	{
		if(!this.isSpecialAttacking)
			return;

		this.StopRush();

		this.isSpecialAttacking = Globals.OFF;
		this.PlayAnimation_Idle();
	}

	private void Stop_Damage()
	{
		if(!this.isDamaging)
			return;

		this.isDamaging = Globals.OFF;
        this.PlayAnimation_Idle();
    }

	/// <summary>
	/// Spawns the basic attack hit once readyTimer passes. In game it needs the Battle stage state
	/// and a target. Target attacks spawn on the target, Projectile attacks on this unit, and other
	/// types spawn nothing here.
	/// </summary>
	private void Play_Attack()
	{
		if(Globals.isInGame)
		{
			if(SceneManager.Instance.stageState != StageState.Battle)
				return;
			
			if(this.cont.GetTargetTran() == null)
				return;
		}

		SkillInfo skill = this.cont.GetAttack(this.selectedAttackNumber);

		SkillDataHelper sdh = new SkillDataHelper();
		sdh.cont = this.baseCont;
		sdh.sourceTran = this.cachedTran;
		sdh.targetTran = this.cont.GetTargetTran();
		sdh.skillIndex = skill.index;
		sdh.isSkill = Globals.OFF;
		sdh.attackSpeed = this.GetAttackSpeed();

		if (!Globals.IsMultiDungeon)
		{
			if (skill.attackSkillType == AttackSkillType.Target)
				this.curSkill = SceneManager.Instance.InstantiateSkill(sdh, this.cont.GetTargetTran(), skill.offset, skill.onChild, Globals.OFF);
			else if (skill.attackSkillType == AttackSkillType.Projectile)
				this.curSkill = SceneManager.Instance.InstantiateSkill(sdh, this.cachedTran, skill.offset, skill.onChild, Globals.OFF);
		}

		// The index advances after the hit, so the next Start_Attack uses the next of the three
		// attacks.
		this.selectedAttackNumber = (this.selectedAttackNumber) == 2 ? 0 : ++this.selectedAttackNumber;

		if (this.baseCont.contType == ControllerType.Monster)
		{
			if (UnityEngine.Random.Range(0f, 1f) < Globals.MENT_CHANCE)
			{
				// The integer overload of Random.Range excludes the upper bound, so the line
				// number is 0, 1 or 2.
				int actNum = UnityEngine.Random.Range(0, 3);
				this.cont.PlayMent(actNum);
			}
		}
	}

	private void Play_Combo()
	{
		if(this.cont.GetTargetTran() == null)
			return;

		SkillInfo skill = SkillDataManager.Instance.skillDic[ComboManager.Instance.curData.id];
	}

	/// <summary>
	/// Effects the selected skill: it needs the Battle state and a target, shows the skill line and
	/// starts the cooldown. Attack skills then spawn their effect or start a rush, and assist
	/// skills are applied after a delay.
	/// </summary>
	private void Play_Skill()
	{
		if(SceneManager.Instance.stageState != StageState.Battle)
			return;
		
		if(this.cont.GetTargetTran() == null)
			return;

		SkillInfo skill = this.cont.GetSkill(this.selectedSkillNumber);

		this.cont.ShowSkillMent(this.selectedSkillNumber);

		// The cooldown starts before the type checks, so it runs whichever branch follows.
		this.RenewSkillCooltime(this.selectedSkillNumber, skill.cooltime);

		bool existFocus = false;

		if (skill.skillType == SkillType.Attack)
		{
			SkillDataHelper sdh = new SkillDataHelper();
			sdh.cont = this.baseCont;
			sdh.sourceTran = this.cachedTran;
			sdh.targetTran = this.cont.GetTargetTran();
			sdh.skillIndex = skill.index;
			sdh.isSkill = Globals.ON;

			if (!Globals.IsMultiDungeon)
			{
				if (skill.attackSkillType == AttackSkillType.Rush)
					this.StartRush(skill);
			}

			if (!Globals.IsMultiDungeon)
			{
				if (skill.attackSkillType == AttackSkillType.Target)
				{
					SceneManager.Instance.InstantiateSkill(sdh, this.cont.GetTargetTran(), skill.offset, skill.onChild, existFocus);
				}
				else if (skill.attackSkillType == AttackSkillType.Projectile)
				{
					SceneManager.Instance.InstantiateSkill(sdh, this.cachedTran, skill.offset, skill.onChild, existFocus);
				}
				else if (skill.attackSkillType == AttackSkillType.Spawn)
				{
					// Spawn effects appear on this unit with no offset and attached to it.
					SceneManager.Instance.InstantiateSkill(sdh, this.cachedTran, Vector3.zero, Globals.ON, existFocus);
				}
			}
		}
		else if(skill.skillType == SkillType.Assist)
		{
			if(Globals.IsMultiDungeon)
				return;

			AssistSkillInfo asi = skill as AssistSkillInfo;

			// The assist is applied after colliderDelay by C_PlayAssistSkill.
			this.StartCoroutine(this.C_PlayAssistSkill(asi, existFocus));
		}

	}

	/// <summary>
	/// Faces a world point with pitch removed; by default it snaps at once, otherwise Update turns
	/// toward it gradually.
	/// </summary>
	public void LookAt(Vector3 pos, bool instantly = Globals.ON)
	{
		Vector3 dir = pos - this.cachedTran.position;
		Vector3 eulerAngles = Quaternion.LookRotation(dir).eulerAngles;

		eulerAngles.x = Globals.ZERO;

		this.lookDest = eulerAngles;

		if(instantly)
			this.cachedTran.rotation = Quaternion.Euler(this.lookDest);
	}

	public int GetSelectedAttackNumber() { return this.selectedAttackNumber; }

	/// <summary>
	/// Subtracts a table parameter and the status cooldown reduction, but never goes below 2
	/// seconds. Example: 10 minus (1 + 3) gives 6; 4 minus the same 4 gives 2. The reduced time is
	/// also what the UI receives.
	/// </summary>
	public void RenewSkillCooltime(int number, float time)
	{
		time = Mathf.Max(2f, time - (Script.Data.Enum.CalcParamType.SkillCoolTimeValue1.GetFloat() + (float)this.cont.GetStatus().FinalCooltimeReduction));

		cooltimeTimer[number] = Time.time + time;

		if (this.baseCont.contType == ControllerType.Player)
			Globals.PlaySkill(this.baseCont.GetAllyType());

		//invalidate
		if(this.baseCont.GetAllyType() == AllyType.Ally)
		{
			if(this.baseCont.GetControllerType() == ControllerType.Player && false == this.baseCont.IsFriend)
			{
				BattleUIManager.Instance.battleWindow.InvalidateSkill(this.baseCont.GetPlayerIndex(), number, time);
			}
			else if(this.baseCont.GetControllerType() == ControllerType.Pet)
			{
				BattleUIManager.Instance.battleWindow.InvalidateSkill(Globals.PET_INGAME_INDEX, 0, time);
			}
		}
	}

	public void RenewSkillCooltimeInMultiDungeon(int number, float time)
	{
		cooltimeTimer[number] = Time.time + time;
	}

	public float GetSkillCooltime(int _number) { return this.cooltimeTimer[_number]; }

	/// <summary>
	/// True when either of the first two skill slots is ready; the third slot is ignored.
	/// </summary>
	public bool EnableSkill()
	{
		return Time.time > this.cooltimeTimer[0] || Time.time > this.cooltimeTimer[1];
	}

	/// <summary>
	/// The comparisons with Time.time are strict, so both slots report ready from the next frame.
	/// </summary>
	public void SkillCooltimeRemove(){
		this.cooltimeTimer [0] = Time.time;
		this.cooltimeTimer [1] = Time.time;
	}

    public void SetSkillCooltime(int index, float time)
    {
        this.cooltimeTimer[index] = Time.time + time;
    }

    private void PlayAnimation_Idle()
    {
        if(this.cont.IsAnimatable())
            this.cont.GetAnim().PlayAnimation_Idle(false);
    }

	public bool GetIsMoving()
	{
		return isMoving;
	}

	public void Start_Clear()
	{
		if(this.cont.IsAnimatable())
			this.cont.GetAnim().PlayAnimation_Clear(false, true);
	}

	/// <summary>
	/// Starts cooldowns for skill slots 0 and 1, skipping slots with no skill.
	/// </summary>
	public void StartSkillCoolTimeAll()
	{
		for(int index = 0; index < 2; ++index)
		{
			SkillInfo skill = this.cont.GetSkill(index);
			if(System.Object.ReferenceEquals(skill, null))
				continue;

			this.RenewSkillCooltime(index, skill.cooltime);
		}
	}

	/// <summary>
	/// Records the effect so StopScreenEvent can undo it. Focus and the image effects run a
	/// coroutine that ends the effect after its duration. Flash is handed to the focus window and
	/// starts no coroutine, so onScreenEffect stays set until StopScreenEvent is called.
	/// </summary>
	private void StartScreenEffect(CameraEffectInfo cei)
	{
		this.onScreenEffect = Globals.ON;
		this.curScreenEffect = cei.screenEffect;
		switch(cei.screenEffect)
		{
			case CameraScreenEffect.Focus:
				this.screenEffectEnum = this.C_FocusEvent(cei.screenEffectDuration);
				StartCoroutine(this.screenEffectEnum);
				break;
			case CameraScreenEffect.Flash:
				BattleUIManager.Instance.focusWindow.PlayFlash(cei.screenEffectDuration);
				break;
			case CameraScreenEffect.Blur:
			case CameraScreenEffect.MotionBlur:
			case CameraScreenEffect.SepiaTone:
			case CameraScreenEffect.GrayScale:
			case CameraScreenEffect.Twirl:
			case CameraScreenEffect.Rush:
			case CameraScreenEffect.SpotLight:
				this.screenEffectEnum = this.C_PlayImageEffect(cei.screenEffect, cei.screenEffectDuration);
				StartCoroutine(this.screenEffectEnum);
				break;
		}
	}

	/// <summary>
	/// Stops the running effect coroutine and reverses the camera or focus state it set, then
	/// clears all three effect fields; it does nothing when no effect is recorded.
	/// </summary>
	public void StopScreenEvent()
	{
		if(!this.onScreenEffect)
			return;

		if(!System.Object.ReferenceEquals(this.screenEffectEnum, null))
			StopCoroutine(this.screenEffectEnum);

		switch(this.curScreenEffect)
		{
			case CameraScreenEffect.Focus:
				this.baseCont.ChangeFocusLayer(Globals.OFF);
				BattleUIManager.Instance.focusWindow.SetActiveFocus(false, 150f);
				CameraManager.Instance.SetActiveFocusCamera(false);
				break;
			case CameraScreenEffect.Blur:
			case CameraScreenEffect.MotionBlur:
			case CameraScreenEffect.SepiaTone:
			case CameraScreenEffect.GrayScale:
			case CameraScreenEffect.Twirl:
			case CameraScreenEffect.Rush:
			case CameraScreenEffect.SpotLight:
				CameraManager.Instance.SetActiveScreenEffect(this.curScreenEffect, false);
				break;
		}

		this.onScreenEffect = Globals.OFF;
		this.screenEffectEnum = null;
		this.curScreenEffect = CameraScreenEffect.None;
	}

	/// <summary>
	/// Turns on the focus camera, window and layer, then after the duration reverses them through
	/// StopScreenEvent.
	/// </summary>
	private IEnumerator C_FocusEvent(float _duration)
	{
		CameraManager.Instance.SetActiveFocusCamera(true);
		BattleUIManager.Instance.focusWindow.SetActiveFocus(true, 150f);
		this.baseCont.ChangeFocusLayer(Globals.ON);

		yield return new WaitForSeconds(_duration);

		this.StopScreenEvent();
	}

	private IEnumerator C_PlayImageEffect(CameraScreenEffect cse, float duration)
	{
		CameraManager.Instance.SetActiveScreenEffect(cse, true);

		yield return new WaitForSeconds(duration);

		this.StopScreenEvent();
	}

	/// <summary>
	/// The assist is skipped if the stage clear window is showing by the time the delay ends.
	/// </summary>
	private IEnumerator C_PlayAssistSkill(AssistSkillInfo asi, bool existFocus)
	{
		yield return new WaitForSeconds(asi.colliderDelay);

		if(BattleUIManager.Instance.stageClearWindow.show)
			yield break;

		this.PlayAssistSkill(asi, existFocus);
	}

	/// <summary>
	/// Applies aggro first, through HeroManager in a battle and MonsterGenerator otherwise, then
	/// applies the assist to each target still alive as an object.
	/// </summary>
	private void PlayAssistSkill(AssistSkillInfo si, bool _existFocus)
	{
		List<BaseController> targetList = this.GetAssistTargetList(si);

		if (si.aggroPoint > 0f)
		{
			if (Globals.IsBattle())
				HeroManager.Instance.ApplyAggro(this.baseCont.GetPlayerIndex(), si.aggroPoint, this.baseCont.GetAllyType());
			else
				NonCreateSingleton<MonsterGenerator>.Instance.ApplyAggro(this.baseCont.GetPlayerIndex(), si.aggroPoint);
		}

		for (int i = 0; i < targetList.Count; ++i)
		{
			if (targetList[i] != null) // 타겟이 앞에서 Destroy되버리는 상황 방지
				targetList[i].ApplyAssistSkill(cont.GetStatus(), si);
		}
	}

	/// <summary>
	/// Copies the roster matching this unit's side, monsters or ally players or enemy players, then
	/// keeps those strictly within the skill's range, comparing squared distances.
	/// </summary>
	public List<BaseController> GetRespawnAssistTargetList(AssistSkillInfo asi)
	{
		List<BaseController> list = new List<BaseController>();
		if(this.baseCont.GetControllerType() == ControllerType.Monster)
		{
			for (int i = 0; i < NonCreateSingleton<MonsterGenerator>.Instance.monsterList.Count; ++i)
				list.Add(NonCreateSingleton<MonsterGenerator>.Instance.monsterList[i]);
		}
		else
		{
			if(this.baseCont.GetAllyType() == AllyType.Ally)
			{
				for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
					list.Add(HeroManager.Instance.playerList[i]);
			}
			else
			{
				for (int i = 0; i < HeroManager.Instance.enemyList.Count; ++i)
					list.Add(HeroManager.Instance.enemyList[i]);
			}
		}

		List<BaseController> targetList = new List<BaseController>();
		float range = asi.range * asi.range;

		for(int i = 0; i < list.Count; ++i)
		{
			BaseController tmpCont = list[i];
			if (tmpCont == null)
				continue;

			float sqrDis = (this.cachedTran.position - tmpCont.cachedTran.position).sqrMagnitude;
			if (sqrDis < range)
				targetList.Add(tmpCont);
		}

		return targetList;
	}

	/// <summary>
	/// All-type assists get their list from the manager for this unit's side, single-type assists a
	/// list of one chosen target, and self assists just this unit. Unmatched types return null.
	/// </summary>
	public List<BaseController> GetAssistTargetList(AssistSkillInfo asi)
	{
		if (asi.assistTargetType == AssistTargetType.All)
		{
			if (this.baseCont.contType == ControllerType.Player || this.baseCont.contType == ControllerType.Pet)
				return HeroManager.Instance.GetAssistTargetListForAllType(baseCont, asi);
			else if (this.baseCont.contType == ControllerType.Monster)
				return NonCreateSingleton<MonsterGenerator>.Instance.GetAssistTargetListForAllType(baseCont, asi);
			else
				return null;
		}
		else if (asi.assistTargetType == AssistTargetType.Single)
		{
			List<BaseController> contList = new List<BaseController>();

			if (this.baseCont.contType == ControllerType.Player || this.baseCont.contType == ControllerType.Pet)
				contList.Add(this.GetAssistTargetForSingleType(asi, false));
			else if (this.baseCont.contType == ControllerType.Monster)
				contList.Add(this.GetAssistTargetForSingleType(asi, true));

			return contList;
		}
		else if (asi.assistTargetType == AssistTargetType.Self)
		{
			List<BaseController> contList = new List<BaseController>() { this.baseCont };
			return contList;
		}
		else
			return null;
	}

	/// <summary>
	/// Heal, Protect and Recovery share one search, Cure and Buff each have their own; the range is
	/// passed squared.
	/// </summary>
	private BaseController GetAssistTargetForSingleType(AssistSkillInfo skill, bool isMonster)
	{
		switch (skill.assistSkillType)
		{
			case AssistSkillType.Heal:
			case AssistSkillType.Protect:
			case AssistSkillType.Recovery:
				if (isMonster == Globals.ON)
					return NonCreateSingleton<MonsterGenerator>.Instance.SearchBestHealTarget(this.baseCont, skill.range * skill.range);
				else
					return NonCreateSingleton<HeroManager>.Instance.SearchBestHealTarget(this.baseCont, skill.range * skill.range);
			case AssistSkillType.Cure:
				if (isMonster == Globals.ON)
					return NonCreateSingleton<MonsterGenerator>.Instance.SearchBestCureTarget(this.baseCont, skill.range * skill.range);
				else
					return NonCreateSingleton<HeroManager>.Instance.SearchBestCureTarget(this.baseCont, skill.range * skill.range);
			case AssistSkillType.Buff:
				if (isMonster == Globals.ON)
					return NonCreateSingleton<MonsterGenerator>.Instance.SearchBestBuffTarget(this.baseCont, skill.range * skill.range);
				else
					return HeroManager.Instance.SearchBestBuffTarget(this.baseCont, skill.range * skill.range);
			default:
				return null;
		}
	}

	/// <summary>
	/// Removes active skill objects only while a skill is running and its duration has not passed.
	/// </summary>
	public void RemoveSkill()
	{
		if(this.isSkilling && Time.time < this.removeTimer)
		{
			if (this.curSkill != null)
				this.curSkill.StopSkill();

			if (this.curGroundSkill != null)
				this.curGroundSkill.Remove();
		}
	}

	/// <summary>
	/// Unlike RemoveSkill, removes them regardless of timing.
	/// </summary>
	public void RemoveSkillForClear()
	{
		if (this.curSkill != null)
			this.curSkill.StopSkill();

		if (this.curGroundSkill != null)
			this.curGroundSkill.Remove();
	}

	/// <summary>
	/// The AI may act unless a skill or special attack is running.
	/// </summary>
	public bool IsAIEnable()
	{
		if (this.isSkilling || this.isSpecialAttacking)
			return false;
		else
			return true;
	}

	/// <summary>
	/// True only when idle of movement, attacks and skills.
	/// </summary>
	public bool MovePossible()
	{
		if (this.isMoving || this.isAttacking || this.isSkilling)
			return false;
		else
			return true;
	}

	public bool GetIsSpecialAtttacking() { return this.isSpecialAttacking; }
	public float GetSpecialAttackCooltime(int _number) { return this.specialAttackCooltime[_number]; }


	#region Special Attack

	/// <summary>
	/// Pattern: find target points, show circle warnings, then after warningTime spawn monsters
	/// there. The controller must be a MonsterController.
	/// </summary>
	private void SpecialAttack_MonsterCreate(int number, SpecialAttackInfo info)
	{
		List<Vector3> pointList = new List<Vector3>();
		this.FindPointList(info, pointList);
		this.InstantiateCircleWarning(info, pointList);
		this.StartCoroutine(this.C_SpecialAttack_MonsterCreate(number, info, pointList, (MonsterController)this.baseCont));

		if (this.cont.IsAnimatable())
			this.cont.GetAnim().PlayAnimation_Charge();
	}

	/// <summary>
	/// Each special attack coroutine waits warningTime, then gives up if the unit has died
	/// meanwhile.
	/// </summary>
	private IEnumerator C_SpecialAttack_MonsterCreate(int number, SpecialAttackInfo info, List<Vector3> pointList, MonsterController mc)
	{
		yield return new WaitForSeconds(info.warningTime);

		if(this.baseCont.IsDie)
			yield break;

		for(int i = 0; i < pointList.Count; ++i)
			NonCreateSingleton<MonsterGenerator>.Instance.CreateMonsterForSpecialAttack(info.monsterPrefabName, pointList[i],mc);

		if(this.cont.IsAnimatable())
			this.cont.GetAnim().PlayAnimation_SpecialAttack(number);
	}

	private void SpecialAttack_MoveEffect(int number, SpecialAttackInfo info)
	{
		List<Vector3> pointList = new List<Vector3>();
		this.FindPointList(info, pointList);
		this.InstantiateCircleWarning(info, pointList);
		this.StartCoroutine(this.C_SpecialAttack_MoveEffect(number, info, pointList));

		if (this.cont.IsAnimatable())
			this.cont.GetAnim().PlayAnimation_Charge();
	}

	private IEnumerator C_SpecialAttack_MoveEffect(int number, SpecialAttackInfo info, List<Vector3> pointList)
	{
		yield return new WaitForSeconds(info.warningTime);

		if(this.baseCont.IsDie)
			yield break;

		for(int i = 0; i < pointList.Count; ++i)
		{
			int skillIndex = (int)info.skillIndex;
			// The same skill is fetched on every iteration, so each point gets the same attack.
			SkillInfo skill = SkillDataManager.Instance.GetSkill(skillIndex, 1);

			if(skill.skillType == SkillType.Attack)
			{
				SkillDataHelper sdh = new SkillDataHelper();
				sdh.cont = this.baseCont;
				sdh.sourceTran = this.cachedTran;
				sdh.skillIndex = skill.index;

				SceneManager.Instance.InstantiateSkill_SpecialAttack(sdh, pointList[i]);
			}
		}

		if (this.cont.IsAnimatable())
			this.cont.GetAnim().PlayAnimation_SpecialAttack(number);
	}

	/// <summary>
	/// Warnings with arrows are drawn for every direction, but the unit only turns and dashes along
	/// the first; with no directions, nothing runs.
	/// </summary>
	private void SpecialAttack_Dash(int number, SpecialAttackInfo info)
	{
		List<Vector3> dirList = new List<Vector3>();
		this.FindDirectionList(info, dirList);
		this.InstantiateRectWarning(info, dirList, Globals.ON);

		if (dirList.Count > 0)
		{
			Vector3 dir = Quaternion.LookRotation(dirList[0]).eulerAngles;
			dir.x = 0f;
			this.cachedTran.rotation = Quaternion.Euler(dir);

			this.StartCoroutine(this.C_SpecialAttack_Dash(number, info,dirList[0]));

			if(this.cont.IsAnimatable())
				this.cont.GetAnim().PlayAnimation_Charge();
		}
	}

	private IEnumerator C_SpecialAttack_Dash(int number, SpecialAttackInfo info, Vector3 dir)
	{
		yield return new WaitForSeconds(info.warningTime);

		if(this.baseCont.IsDie)
			yield break;

		int skillIndex = (int)info.skillIndex;
		SkillInfo skill = SkillDataManager.Instance.GetSkill(skillIndex, 1);

		// The direction must be set before StartRush, because with special attack info the rush
		// uses rushDir as stored instead of aiming at the target.
		this.SetRushDir(dir);
		this.StartRush(skill,info);

		if (this.cont.IsAnimatable())
			this.cont.GetAnim().PlayAnimation_SpecialAttack(number);
	}

	private void SpecialAttack_Line(int number, SpecialAttackInfo info)
	{
		List<Vector3> dirList = new List<Vector3>();
		this.FindDirectionList(info, dirList);
		this.InstantiateRectWarning(info, dirList);

		if (dirList.Count > 0)
		{
			Vector3 lookDest = Quaternion.LookRotation(dirList[0]).eulerAngles;
			lookDest.x = 0f;
			this.cachedTran.rotation = Quaternion.Euler(lookDest);

			this.StartCoroutine(this.C_SpecialAttack_Line(number, info, dirList));

			if(this.cont.IsAnimatable())
				this.cont.GetAnim().PlayAnimation_Charge();
		}
	}

	private IEnumerator C_SpecialAttack_Line(int number, SpecialAttackInfo info, List<Vector3> dirList)
	{
		yield return new WaitForSeconds(info.warningTime);

		if(this.baseCont.IsDie)
			yield break;

		for (int i = 0; i < dirList.Count; ++i)
		{
			int skillIndex = (int)info.skillIndex;
			SkillInfo skill = SkillDataManager.Instance.GetSkill(skillIndex, 1);

			if (skill.skillType == SkillType.Attack)
			{
				SkillDataHelper sdh = new SkillDataHelper();
				sdh.cont = this.baseCont;
				sdh.sourceTran = this.cachedTran;
				sdh.skillIndex = skill.index;
				sdh.isBossLine = Globals.ON;
				sdh.bossLineDir = dirList[i];

				// Each line hit is placed skill.offset.z along its direction from the unit.
				Vector3 dir = dirList[i] * skill.offset.z;
				SceneManager.Instance.InstantiateSkill_SpecialAttack(sdh, this.cachedTran.position + dir);
			}
		}

		if(this.cont.IsAnimatable())
			this.cont.GetAnim().PlayAnimation_SpecialAttack(number);
	}

	private void SpecialAttack_Select(int number, SpecialAttackInfo info)
	{
		List<Vector3> pointList = new List<Vector3>();
		this.FindPointList(info, pointList);
		this.InstantiateCircleWarning(info, pointList);
		this.StartCoroutine(this.C_SpecialAttack_Select(number, info, pointList));

		if(this.cont.IsAnimatable())
			this.cont.GetAnim().PlayAnimation_Charge();
	}

	private IEnumerator C_SpecialAttack_Select(int number, SpecialAttackInfo info, List<Vector3> pointList)
	{
		yield return new WaitForSeconds(info.warningTime);

		if(this.baseCont.IsDie)
			yield break;

		for (int i = 0; i < pointList.Count; ++i)
		{
			int skillIndex = (int)info.skillIndex;
			SkillInfo skill = SkillDataManager.Instance.GetSkill(skillIndex, 1);

			if (skill.skillType == SkillType.Attack)
			{
				SkillDataHelper sdh = new SkillDataHelper();
				sdh.cont = this.baseCont;
				sdh.sourceTran = this.cachedTran;
				sdh.skillIndex = skill.index;

				// Hits land on each point raised by the skill's y offset only.
				Vector3 dir = Vector3.zero;
				dir.y = skill.offset.y;

				SceneManager.Instance.InstantiateSkill_SpecialAttack(sdh, pointList[i] + dir);
			}
		}

		if(this.cont.IsAnimatable())
			this.cont.GetAnim().PlayAnimation_SpecialAttack(number);
	}

	/// <summary>
	/// Random_Hero takes living heroes in list order until count is reached. Random_Land samples
	/// points in a square of half-width range around the unit and retries until the agent finds a
	/// path, adding the path's last corner.
	/// </summary>
	private void FindPointList(SpecialAttackInfo info, List<Vector3> pointList)
	{
		if(info.target == SpecialAttackTarget.Random_Hero)
		{
			int num = 0;
			for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
			{
				if (info.count <= num || i >= HeroManager.Instance.playerList.Count)
					break;

				PlayerController tmpCont = HeroManager.Instance.playerList[i];
				if (tmpCont.IsDie)
					continue;

				pointList.Add(tmpCont.cachedTran.position);
				++num;
			}
		}
		else if(info.target == SpecialAttackTarget.Random_Land)
		{
			bool isComplete = Globals.OFF;
			NavMeshPath navPath = new NavMeshPath();
			Vector3 point = Vector3.zero;

			for(int i = 0; i < info.count; ++i)
			{
				isComplete = Globals.OFF;

				while(isComplete == Globals.OFF)
				{
					point = Vector3.zero;

					point.x = UnityEngine.Random.Range(-(float)info.range, (float)info.range);
					point.z = UnityEngine.Random.Range(-(float)info.range, (float)info.range);
					point += this.cachedTran.position;

					if(this.navAgent.CalculatePath(point, navPath))
					{
						pointList.Add(navPath.corners[navPath.corners.Length - 1]);
						isComplete = Globals.ON;
					}
				}
			}
		}

	}

	/// <summary>
	/// Unit directions from this unit. For heroes only the first three list entries are checked;
	/// for land the direction points to the sampled point rather than the path end.
	/// </summary>
	private void FindDirectionList(SpecialAttackInfo info, List<Vector3> dirList)
	{
		if(info.target == SpecialAttackTarget.Random_Hero)
		{
			int num = 0;
			for (int i = 0; i < 3; ++i)
			{
				if (info.count <= num || i >= HeroManager.Instance.playerList.Count)
					break;

				PlayerController tmpCont = HeroManager.Instance.playerList[i];
				if (tmpCont.IsDie)
					continue;

				dirList.Add((tmpCont.cachedTran.position - this.cachedTran.position).normalized);
				++num;
			}
		}
		else if(info.target == SpecialAttackTarget.Random_Land)
		{
			bool isComplete = Globals.OFF;
			NavMeshPath navPath = new NavMeshPath();
			Vector3 point = Vector3.zero;

			for(int i = 0; i < info.count; ++i)
			{
				isComplete = Globals.OFF;

				while(isComplete == Globals.OFF)
				{
					point = Vector3.zero;

					point.x = UnityEngine.Random.Range(-(float)info.range, (float)info.range);
					point.z = UnityEngine.Random.Range(-(float)info.range, (float)info.range);
					point += this.cachedTran.position;
					
					if(this.navAgent.CalculatePath(point, navPath))
					{
						dirList.Add((point - this.cachedTran.position).normalized);
						isComplete = Globals.ON;
					}
				}
			}
		}
	}

	/// <summary>
	/// Each circle warning sits Y_EPSILON_OFFSET above its point, sized by radius and shown for
	/// warningTime.
	/// </summary>
	private void InstantiateCircleWarning(SpecialAttackInfo info, List<Vector3> pointList)
	{
		for (int i = 0; i < pointList.Count; ++i)
		{
			GameObject go = SceneManager.Instance.circleWarningPrefab.Spawn(pointList[i] + Globals.Y_EPSILON_OFFSET, Quaternion.identity);

			WarningHelper wh = go.GetComponent<WarningHelper>();
			wh.Resize_Circle((float)info.radius);
			wh.Play(info.warningTime);
		}
	}

	/// <summary>
	/// Each rect warning starts at this unit, uses range as length and radius as width, and is
	/// turned by its direction's angle from world x.
	/// </summary>
	private void InstantiateRectWarning(SpecialAttackInfo info, List<Vector3> dirList, bool useArrow = Globals.OFF)
	{
		for (int i = 0; i < dirList.Count; ++i)
		{
			GameObject go = SceneManager.Instance.rectWarningPrefab.Spawn(this.cachedTran.position + Globals.Y_EPSILON_OFFSET, Quaternion.identity);

			WarningHelper wh = go.GetComponent<WarningHelper>();
			wh.Resize_Rect((float)info.range, (float)info.radius);
			wh.Rotate_Rect(this.GetAngle(Vector3.right, dirList[i]));
			wh.Set_Rect(useArrow);
			wh.Play(info.warningTime);
		}
	}
	#endregion


	/// <summary>
	/// Signed angle in degrees between two unit vectors, with the sign from the y part of their
	/// cross product. Example: from (1,0,0) to (0,0,1) gives -90 and to (0,0,-1) gives +90.
	/// </summary>
	private float GetAngle(Vector3 vec1, Vector3 vec2)
	{
		float radAngle = Mathf.Acos(Vector3.Dot(vec1, vec2));
		if(vec1.z * vec2.x - vec1.x * vec2.z >= 0f)
		{
			return radAngle * this.radianOffset;
		}
		else
		{
			return -radAngle * this.radianOffset;
		}
	}


	/// <summary>
	/// Every assignment of false turns collider and navigation back on, whatever the previous
	/// value.
	/// </summary>
	public bool rushOn {
		get { return _rushOn; }
		set { 
			if(value == false) {
				cont.SetActiveColliderAndNavigation(true);
			}
			_rushOn = value; 
		}
	}


    #region MobRushScript
    /// <summary>
    /// Only Rush and BossRush skills start a rush; others are ignored.
    /// </summary>
    public void StartRush(SkillInfo skill, SpecialAttackInfo info = null)
	{
		if (skill.attackSkillType != AttackSkillType.Rush && skill.attackSkillType != AttackSkillType.BossRush)
			return;

		StartCoroutine(C_PlayRush(skill, info, Vector3.zero));
	}

	/// <summary>
	/// Waits effectDelay, then, outside multi dungeons, gives up without a target, outside battle
	/// or under a movement debuff. Moving time is rushDuration minus effectDelay; example: 1.5 and
	/// 0.5 at speed 8 give 1 second over 8 units.
	/// </summary>
	IEnumerator C_PlayRush(SkillInfo skill, SpecialAttackInfo info, Vector3 dir)
	{
		yield return new WaitForSeconds(skill.effectDelay);

		if (!Globals.IsMultiDungeon)
		{
			if (this.cont.GetTargetTran() == null || SceneManager.Instance.stageState != StageState.Battle || Globals.IsNotMoveDebuff(this.cont.GetCurrentDebuffType()))
				yield break;
		}

		if (skill.attackSkillType == AttackSkillType.BossRush)
		{
			SkillDataHelper sdh = new SkillDataHelper();
			sdh.cont = this.baseCont;
			sdh.sourceTran = this.cachedTran;
			sdh.targetTran = this.cont.GetTargetTran();
			sdh.skillIndex = skill.index;
			sdh.isSkill = Globals.ON;

			SceneManager.Instance.InstantiateSkill(sdh, this.cachedTran, skill.offset, Globals.ON, Globals.OFF);
		}

		this.rushOn = true;
		float timeOnMoving = skill.rushDuration - skill.effectDelay;

		this.rushTimer = 0f;
		this.invRushDuration = 1.0f / timeOnMoving;
		this.rushBeforePos = this.cachedTran.position;

		// Without special attack info the rush aims at the target, or along dir in a multi
		// dungeon; with info it goes range units along rushDir.
		if(info == null)
		{
			this.rushDir = Globals.IsMultiDungeon ? dir : (this.cont.GetTargetTran().position - this.cachedTran.position).normalized;

			this.rushDestPos = this.rushBeforePos + this.rushDir * skill.speed * timeOnMoving;
		}
		else
		{
			this.rushDestPos = this.rushBeforePos + this.rushDir * (float)info.range;
		}

		NavMeshHit navHit;
		// If the path is blocked on the NavMesh, the end point is pulled back from the hit by the
		// unit's radius.
		if (this.navAgent.Raycast(this.rushDestPos, out navHit))
		{
			Vector3 addPos = (navHit.position - this.cachedTran.position).normalized * this.baseCont.GetRadius();
			this.rushDestPos = navHit.position - addPos;
		}

		switch (skill.rushType)
		{
		// Pass rushes turn off collider and navigation until StopRush; Push rushes raise avoidance
		// priority instead.
		case RushType.Pass:
			if (this.rushOn)
				cont.SetActiveColliderAndNavigation(false);

			break;
			
		case RushType.Push:
			this.navAgent.avoidancePriority = Globals.NavigationPriority.RUSH;
			break;
		}

		yield return new WaitForSeconds(timeOnMoving);

	}

	/// <summary>
	/// Clearing rushOn restores collider and navigation; skill colliders are then deactivated.
	/// </summary>
	public void StopRush()
	{
		if (!this.rushOn)
			return;

		this.rushOn = false;

		baseCont.DeactiveSkillCollider();
	}

	/// <summary>
	/// Avoidance priority by type: heroes, bosses, and other monsters, which use IMMOVABLE in the
	/// open world.
	/// </summary>
	private void ResetPriority()
	{
		if (this.baseCont.contType == ControllerType.Player)
		{
			this.navAgent.avoidancePriority = Globals.NavigationPriority.HERO;
		}

		else if (this.baseCont.contType == ControllerType.Monster)
		{
			if(this.baseCont.IsBoss())
			{
				this.navAgent.avoidancePriority = Globals.NavigationPriority.BOSS;	
			}
			else
			{
				this.navAgent.avoidancePriority = Extensions.InGameType == E_InGameType.OpenWorld ? Globals.NavigationPriority.IMMOVABLE : Globals.NavigationPriority.MONSTER;
			}
		}
	}

	public void SetRushDir(Vector3 _dir)
	{
		this.rushDir = _dir;
	}

    //for ground monster
    public void InitMotion()
    {
        // Same flag reset as Clear, without touching the agent, animation or timers.
        this.StopRush();

        this.isMoving = false;

        this.isAttacking = false;
        this.isSkilling = false;
        this.isDamaging = false;
    }

    /// <summary>
    /// The agent is disabled during the jump so it does not pull the transform back to its old
    /// place, then enabled again at the new position.
    /// </summary>
    public void MoveInstantly(Vector3 dest)
    {
        this.navAgent.enabled = false;
        this.cachedTran.position = dest;
        this.moveDest = dest;
        this.navAgent.enabled = true;
    }

	#region In IngameScene -> do not touch..
	/// <summary>
	/// Remote monsters in a multi dungeon chase their assigned target while it is alive and out of
	/// range, and stop once within range.
	/// </summary>
	private void Update_MonsterTargetInMultiDungeon()
	{
		if (Globals.IsMultiDungeon && baseCont.contType == ControllerType.Monster && !baseCont.IsNetworkMine)
		{
			if (this.curMonsterTarget != null && !this.curMonsterTarget.IsDie)
			{
				float sqrDis = (this.curMonsterTarget.cachedTran.position - this.cachedTran.position).sqrMagnitude;
				if (sqrDis > this.curMonsterTargetRange * this.curMonsterTargetRange)
				{
					// Start_Move is called again every frame while out of range, so the
					// destination follows the moving target.
					this.Start_Move(this.curMonsterTarget.cachedTran.position, Globals.ON);
				}
				else
				{
					this.Stop_Move();
				}
			}
		}
	}
	#endregion
    #endregion

	#region MultiplayerManager call
	//Multi-target.
	public void ChangeTargetInMultiDungeon(BaseController target, float range)
	{
		// Read each frame by Update_MonsterTargetInMultiDungeon.
		this.curMonsterTarget = target;
		this.curMonsterTargetRange = range;
	}

	//Multi-assist.
	public void PlayAssistInMultiDungeon(AssistSkillInfo asi, List<BaseController> targetList)
	{
		// Dead units skip the assist; otherwise it is applied to the given targets after
		// colliderDelay.
		if (!this.baseCont.IsDie)
			this.StartCoroutine(this.C_PlayAssistInMultiDungeon(asi, targetList));
	}

	private IEnumerator C_PlayAssistInMultiDungeon(AssistSkillInfo asi, List<BaseController> targetList)
	{
		yield return new WaitForSeconds(asi.colliderDelay);

		if (BattleUIManager.Instance.stageClearWindow.show)
			yield break;

		for (int i = 0; i < targetList.Count; ++i)
		{
			if (targetList[i] != null) // 타겟이 앞에서 Destroy되버리는 상황 방지
				targetList[i].ApplyAssistSkill(cont.GetStatus(), asi);
		}
	}

	//Multi-rush.
	public void StartRushInMultiDungeon(BaseController bc, SkillInfo skill)
	{
		// Rushes along the sender's forward direction, since C_PlayRush uses dir in multi
		// dungeons.
		if (skill.attackSkillType != AttackSkillType.Rush && skill.attackSkillType != AttackSkillType.BossRush)
			return;

		// A coroutine can only be started on an active and enabled behaviour.
		if (this.isActiveAndEnabled)
		{
			this.StartCoroutine(this.C_PlayRush(skill, null, bc.cachedTran.forward));
		}
	}
	#endregion

	/// <summary>
	/// The owning client only renews the skill cooldown; other clients replay the skill or attack
	/// motion locally.
	/// </summary>
	public void PlayActionInMultiDungeon(int actionNumber, SkillInfo info, bool isSkill)
	{
		if (isSkill)
		{
			//Skill
			if (this.baseCont.IsNetworkMine)
				this.RenewSkillCooltime(actionNumber, info.cooltime);
		}

		if (!this.baseCont.IsNetworkMine)
		{
			if (isSkill)
					this.Play_SkillInMultiDungeon(actionNumber, info);
			else
					this.Play_AttackInMultiDungeon(actionNumber, info);
		}
	}

	/// <summary>
	/// Eases toward the received position by speed times deltaTime of the gap while the squared
	/// distance exceeds 0.05.
	/// </summary>
	public void StartMoveInMultiDungeon(Vector3 destPos)
	{
		float moveLen = (destPos - this.cachedTran.position).sqrMagnitude;
		if (moveLen > 0.05f)
		{
			this.cachedTran.position = Vector3.Lerp(this.cachedTran.position, destPos, this.navAgent.speed * Time.deltaTime);
		}
	}

	#region More private function (for multiDungeon packet)
	/// <summary>
	/// Replayed skills only show the line and hold the motion for holdTime; nothing spawns.
	/// </summary>
	private void Play_SkillInMultiDungeon(int skillNumber, SkillInfo info)
	{
		Stop_Move();

		if (isAttacking)
			Stop_Attack();

		//Voice
		this.cont.ShowSkillMent(skillNumber);

		//Behavior
		this.isSkilling = true;
		this.motionTimer = Time.time + info.holdTime;
	}

	/// <summary>
	/// Replayed attacks have no ready phase and end after the scaled cooldown, without the extra
	/// half second.
	/// </summary>
	private void Play_AttackInMultiDungeon(int attackNumber, SkillInfo info)
	{
		Stop_Move();

		this.isAttacking = true;

		float attackSpeed = this.GetAttackSpeed();
		float cooltime = info.cooltime * attackSpeed;
		this.motionTimer = Time.time + cooltime;
	}
	#endregion

	//Z
	public void Z_PlayCameraEffect(int cameraEffectId)
	{
		// Runs only outside battles and multi dungeons, for ally players.
		if (Globals.IsBattle() || Globals.IsMultiDungeon)
			return;

		if (baseCont.contType != ControllerType.Player)
			return;

		AllyType newAllyType = this.baseCont.GetAllyType();	
		if (newAllyType != AllyType.Ally)
			return;

		bool existFocus = false;

		// An id of 0 means no camera effect; Focus effects are also noted in existFocus.
		if (cameraEffectId != 0 && cont.IsCameraEffect())
		{
			CameraEffectInfo cameraInfo = CameraEffectData.Instance.GetCameraEffect(cameraEffectId);
			existFocus = cameraInfo.screenEffect == CameraScreenEffect.Focus;
							
			CameraManager.Instance.StartCameraEffect(cameraInfo, (this.baseCont as PlayerController));
							
			StartScreenEffect(cameraInfo);

			if(BattleUIManager.IsInatance)
				BattleUIManager.Instance.cameraEffectWindow.ShowEffect(BattleCameraEffectType.Focus);
		}
	}

	public void Z_PlaySound(string soundName)
	{
		// Sounds and voices differ only in the flags passed to SoundManager.
		if (this.audioTest)
			AudioTest.Instance.PlaySound(soundName);
		else
			NonCreateSingleton<SoundManager>.Instance.PlayEffect(soundName, 1f, true, false, false);
	}

	public void Z_PlayVoice(string voiceName)
	{
		if (this.audioTest)
			AudioTest.Instance.PlaySound(voiceName);
		else
			NonCreateSingleton<SoundManager>.Instance.PlayEffect(voiceName, 1f, false, false, true);
	}
}
