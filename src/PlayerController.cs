/*
 * Drives one hero character by wiring its sibling components (animation, debuff, buff, damage,
 * HUD, motion, AI and multiplayer) and forwarding most interface calls to them. Awake caches those
 * components and the selection and dust child objects. InitHero, or InitHeroForLobby for
 * display-only heroes, then binds a Hero record and loads skills, stats, speed, HP and effects
 * from it. During battle it keeps per-opponent aggro scores, and Die tears the hero down,
 * refreshes the battle UI and runs the win, lose or fail check for the current mode. Revive brings
 * an open-world hero back. Town interactions, the guild buff gauge, fishing, beds, the
 * single-dungeon control indicator and auto-move each run on their own coroutines and flags.
 */
using Script.Data;
using UnityEngine;
using System;
using System.Collections;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

[RequireComponent(typeof(AnimationController), typeof(DebuffController), typeof(MotionController))]
[RequireComponent(typeof(BuffController), typeof(DamageController), typeof(HUDController))]
[RequireComponent(typeof(PlayerAI))]
public class PlayerController : BaseController, IAnimatable, IDebuffable, 
    IBuffable, IDamagable, IMotionable, IHUD
{
	/// <summary>
	/// Slot 0 holds the fixed passive and slot 1 the extra unlockable passive; a slot stays null
	/// when its condition fails or when the loaded skill is not a PassiveSkillInfo.
	/// </summary>
	private PassiveSkillInfo[] passiveSkillArr = new PassiveSkillInfo[2];
	
	/// <summary>
	/// Set to the same object as hero in both init methods, and returned by GetStatus.
	/// </summary>
	private Status status;
    
    public AnimationController animCont { get; set; }
    public DebuffController debuffCont { get; set; }
	public BuffController buffCont { get; set; }
	public DamageController damageCont { get; set; }
	public HUDController hudCont { get; set; }
	public MotionController motionCont { get; set; }
    public PlayerAI playerAi { get; set; }
    public MultiController multiCont { get; set; }
    public bool isMainHero { get; set; } //사용자 명령으로 메인 대상이 된 플레이어

    #region DustEffect and SelectCircle
    private GameObject circleObj;
    private GameObject greenRingObj;
    private GameObject dustObj;
	#endregion
    
    /// <summary>
    /// BaseAwake runs first so base-class state exists before the components and child objects are
    /// cached.
    /// </summary>
    private void Awake()
    {
		BaseAwake();
        
        animCont = GetComponent<AnimationController>();
		debuffCont = GetComponent<DebuffController>();
		buffCont = GetComponent<BuffController>();
		damageCont = GetComponent<DamageController>();
		hudCont = GetComponent<HUDController>();
		motionCont = GetComponent<MotionController>();
        playerAi = GetComponent<PlayerAI>();
        // MultiController is not among the required components, so this is null on objects without
        // one.
        multiCont = GetComponent<MultiController>();

        // AwakeDust needs children named Select, GreenRing and Dust on the prefab, because
        // Transform.Find returns null for a missing child and reading .gameObject from it throws.
        AwakeDust();
        // Every aggro slot starts at 1, which leaves the hero's aggro ratio unchanged in
        // GetAggroHeroIndex.
        InitAggro();
	}

	public Hero hero { get; set; }

    /// <summary>
    /// 말풍선 대사
    /// </summary>
    /// <returns>The ment.</returns>
    /// <param name="mt">Mt.</param>
    public string GetMent(MentType mt)
    {
        // Each speech type maps to a localization key stored in the hero data, so hero must
        // already be set; any other MentType gives an empty string.
        switch (mt)
        {
            case MentType.Die:
                return LocalizationData.Instance.GetString(hero.Data.mentDie);
            case MentType.FirstSkill:
                return LocalizationData.Instance.GetString(hero.Data.mentFirstSkill);
            case MentType.SecondSkill:
                return LocalizationData.Instance.GetString(hero.Data.mentSecondSkill);
            default:
                return string.Empty;
        }
    }

    //한 개의 영웅을 넣어준다.// 콜라이더 셋팅 취소
	public void InitHeroForLobby(Hero _hero)
    {
        // Lobby setup loads only the two active skills at level 1 and applies transcend effects;
        // it skips BaseInit, stats, HP, HUD and AI.
        hero = _hero;
        status = hero;

        // The lobby model's BoxCollider is turned off.
        GetComponent<BoxCollider>().enabled = false;

        //스킬 정보 초기화
        skillArr[0] = SkillDataManager.Instance.GetSkill((int)_hero.Data.firstSkill, 1);
        skillArr[1] = SkillDataManager.Instance.GetSkill((int)_hero.Data.secondSkill, 1);

        SetTranscend();
	}

	//한 개의 영웅을 넣어준다.
	public void InitHero(Hero _hero)
    {
        hero = _hero;
        
        //장비 효과 적용
        hero.networkUserInfo = _hero.networkUserInfo;
        status = hero;

        // BaseInit takes the hero's data scale here, while Revive passes a fixed 1.6.
        BaseInit(hero.Data.scale);
        // In open world the glow grade comes straight from the hero's equipEffect and is always
        // on; elsewhere it is derived from equipment slot 2.
        if (Extensions.InGameType == E_InGameType.OpenWorld)
            RenewEquipEffect((int)_hero.equipEffect);
        else
            RenewEquipEffect();

        // Only allies are given the local user's info.
        if (GetAllyType() == AllyType.Ally)
            hero.userInfo = GameDataManager.Instance.userInfo;

		// Outside town, stats are rebuilt in this order: deltas, then basic stats, then final
		// stats for the current hero setting type.
		if (!Globals.isTown) {
			hero.InitDelta(); //각성 등등으로 더해지는 체력, 공격력 등등
			hero.RenewBasicStat();
			hero.RenewFinalStat(GameDataManager.Instance.GetHeroSettingType());
		}

        contType = ControllerType.Hero;

        //스킬 정보 초기화
        skillArr[0] = SkillDataManager.Instance.GetSkill((int)hero.Data.firstSkill, (int)hero.skill1Level);
        skillArr[1] = SkillDataManager.Instance.GetSkill((int)hero.Data.secondSkill, (int)hero.skill2Level);

        // A fixed passive index of 0 means the hero has none.
        if (hero.Data.fixPassiveSKill != 0)
        {
            passiveSkillArr[0] = SkillDataManager.Instance.GetSkill((int)hero.Data.fixPassiveSKill, 1) as PassiveSkillInfo;
        }

        if (hero.isAddPassiveOpen)
        {
            passiveSkillArr[1] = SkillDataManager.Instance.GetSkill((int)hero.addPassiveSkill, 1) as PassiveSkillInfo;
        }

        // Exactly three basic attacks, indexes 0 to 2, each at level 1; GetCurrentAttack chooses
        // among them.
        for (int i = 0; i < 3; i++)
        {
            attackArr[i] = SkillDataManager.Instance.GetSkill((int)hero.Data.attackIndex[i], 1);
        }

		// In town the agent speed is not set here.
		if (!Globals.isTown)
			SetMoveSpeed();

		// Max HP is FinalHp cut to an int, so 1520.9 becomes 1520.
		damageCont.Init((int)hero.FinalHp);

        // The HUD is created only in game scenes.
        if (Globals.isInGame)
            hudCont.CreateHUD(true);

		if (!Globals.isTown) {
			debuffCont.InitDebuff();
			buffCont.InitBuff();
		}
		motionCont.Init();

		InitSkillEffect();

        // Heroes get the hero avoidance priority, so the NavMeshAgent steers around lower-priority
        // agents.
        navAgent.avoidancePriority = Globals.NavigationPriority.HERO;

        SetTranscend();

        Init_MultiDungeon();
        // Builds the hidden remote-control indicator; it does nothing outside game scenes.
        Init_SingleControl();
    }

    public void SetTranscend()
    {
        // Transcend effects apply only to heroes whose original grade is six and whose transcend
        // level is above 0.
        if (hero.isOriginGradeSix == false) return;
        if (hero.curTranscend == 0) return;

        // The true argument includes inactive children, so effect objects that start disabled are
        // still found.
        var eftArr = GetComponentsInChildren<Transform>(true);
        var tag = string.Format("Trans{0}", hero.curTranscend);

        // Switches on every child tagged for the current level; transcend level 2, for example,
        // activates all children tagged "Trans2". Nothing is switched off here.
        for (int i = 0; i < eftArr.Length; i++)
        {
            if (eftArr[i].CompareTag(tag))
                eftArr[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 발사체 화살 개수 등에 관한 정보얻기
    /// </summary>
    /// <returns>The current attack.</returns>
    public SkillInfo GetCurrentAttack()
    {
        // The motion controller's selected attack number must be 0 to 2 to fit attackArr.
        return attackArr[motionCont.GetSelectedAttackNumber()];
    }

	public void SetActiveEffectObj(bool active) {
		// Needs a direct child named "Effect".
		transform.Find("Effect").gameObject.SetActive(active);
	}

	public void SetActiveSelectCircle(bool b)
    {
        // Skipped while the hero object is inactive; otherwise showing the circle hides the green
        // ring and hiding it shows the ring.
        if (cachedObj == null || !cachedObj.activeSelf) return;
        circleObj.SetActive(b);
        if (greenRingObj != null)
            greenRingObj.SetActive(!b);
	}

    public void SetActiveGreenRing(bool b)
    {
        // The dust follows the ring and is toggled only when the ring exists.
        if (greenRingObj != null)
        {
            greenRingObj.SetActive(b);
            dustObj.SetActive(b);
        }
    }

	public void SetActiveDust(bool active)
    {
        dustObj.SetActive(active);
    }

    private void AwakeDust()
    {
        var ttrans = transform;
        circleObj = ttrans.Find("Select").gameObject;
        greenRingObj = ttrans.Find("GreenRing").gameObject;
        dustObj = ttrans.Find("Dust").gameObject;
    }
    
    #region Aggro
    /// <summary>
    /// One score per hero position in the opposing list; five slots, each 1 by default.
    /// </summary>
    private float[] aggroPointArr = new float[5];

    private void InitAggro()
    {
        for (int i = 0; i < aggroPointArr.Length; i++) aggroPointArr[i] = 1f;
    }

    public void InitHeroAggro(int heroIndex)
    {
        // Puts one opponent's score back to the neutral 1.
        aggroPointArr[heroIndex] = 1f;
    }

    public float GetAggroRatio()
    {
        return hero.Data.aggroRatio;
    }

	/// <summary>
	/// 내가 해당 컨트롤러를 공격했을 때(주로 스킬) 상대 어그로 상태를 바꿔준다
	/// </summary>
    public void AddAggroPoint(int index, float point)
    {
		// Adds to the existing score without any limit.
		aggroPointArr[index] += point;
	}

	/// <summary>
	/// 내 스킬을 받았을 때 상대의 어그로 상태를 바꾼다.
	/// </summary>
    public void SetAggroPoint(int index, float point)
    {
		// Every other score goes back to 1 and the given slot takes the new value, so with point 5
		// at index 2 the array becomes [1,1,5,1,1].
		hudCont.PlayAggroAnimation();
        for (int i = 0; i < aggroPointArr.Length; i++) aggroPointArr[i] = 1f;
        aggroPointArr[index] = point;
	}

	// 어그로를 정말 최고인 영웅의 인덱스를 반환
	// ( 적 입장에서 보는 아군이나, 아군 입장에서 보는 적 )
	// ( 단 죽은 사람은 제외 )
	public int GetAggroHeroIndex()
    {
        // An ally ranks the enemy list; any other side ranks the player list.
        List<PlayerController> heroList = allyType == AllyType.Ally ? NonCreateSingleton<HeroManager>.Instance.enemyList : NonCreateSingleton<HeroManager>.Instance.playerList;

        int index = -1;
        float maxValue = float.NegativeInfinity;

        // Array slot i is paired with list position i, so the list order must match how the
        // indexes were given out.
        for (int i = 0; i < heroList.Count; i++)
        {
            var temp = heroList[i];

            if (temp == null || temp.IsDie)
                continue;
            
            // The score is point times aggro ratio. Point 1 with ratio 1.5 gives 1.5, which beats
            // point 2 with ratio 0.5, giving 1.0. The strict > keeps the earlier index on a tie.
            var val = aggroPointArr[i] * temp.GetAggroRatio();

            if (val > maxValue)
            {
                index = i;
                maxValue = val;
            }
        }

        // Gives -1 when the list is empty or every entry is null or dead.
        return index;
    }
	#endregion

    public override ComboInfo GetComboInfo()
    {
        return ComboDataHelper.Instance.comboDic[hero.Data.comboSkill];
    }

	public override BaseController GetCurrentTarget ()
	{
		return playerAi.target;
	}

	public override BuffController GetBuffCont ()
	{
		return buffCont;
	}

	public override bool IsDebuffable ()
	{
		return true;
	}

	public override HUDController GetHUDCont ()
	{
		return hudCont;
	}

	public override DebuffController GetDebuffCont ()
	{
		return debuffCont;
	}

	public override AnimationController GetAnimationCont ()
	{
		return animCont;
	}

	public override MotionController GetMotionCont ()
	{
		return motionCont;
	}

	public override DamageController GetDamageCont ()
	{
		return damageCont;
	}

    public override short GetNetworkIndex()
    {
        // The dungeon-local hero index serves as this hero's network identifier.
        return hero.userHeroDungeonIndex;
    }

    /// <summary>
    /// 멀티 던전에서는 네트워크 통신 이용
    /// </summary>
    /// <param name="_damage">Damage.</param>
    /// <param name="_type">Type.</param>
    /// <param name="_hitEffect">If set to <c>true</c> hit effect.</param>
    public override void ApplyDamage(float _damage, DamageType _type, bool _hitEffect)
    {
        damageCont.ApplyDamage(_damage, _type, _hitEffect);
    }

	/// <summary>
	/// 멀티 던전에서는 사용이 불가능한 함수
	/// </summary>
	/// <param name="dc">Dc.</param>
	/// <param name="invDivide">Inv divide.</param>
	public override void CalculateDamage(DamageCollider dc, float invDivide)
    {
        damageCont.CalculateDamage(dc, invDivide);
    }

    public override void ApplyHeal(float _amount, bool playEffect)
    {
        // Heals on a dead hero are ignored, which also skips the effect and the number pop-up.
        if (IsDie) return;

        damageCont.Recover(_amount);

        if (playEffect)
            buffCont.PlayHeal();

        // In open world only the local player's own hero refreshes its slot.
        if (Extensions.InGameType == E_InGameType.OpenWorld && IsNetworkMine)
            BattleUIManager.Instance.battleWindow.openWorldSlot.heroSlot.Invalidate_Mine();

        // The pop-up shows the amount passed in, whatever Recover actually applied.
        HUDManager.instance.InstantiateDamageFont(_amount, hudCont.GetHUDTran(), DamageFontType.None, DamageType.recovery);
    }

	public override Status GetStatus ()
	{
		return status;
	}

	//버프로 인한 일시적 스테이터스 변화를 적용시킨다.
	public override void ApplyBuff (Status _status, AssistSkillInfo _skill)
	{
		// The HUD animation starts before the buff itself.
		hudCont.PlayBuffAnimation(_skill.buffType);
		buffCont.StartBuff(_status, _skill);	
	}

	/// <summary>
	/// 저주 상태를 시작한다
	/// </summary>
	/// <param name="_status">Status.</param>
	/// <param name="_asi">Skill.</param>
    public void StartCurse(Status _status, AttackSkillInfo _asi)
	{
		hudCont.PlayCurseAnimation(_asi.buffType);
		buffCont.StartCurse(_status, _asi);
	}

	public override void ApplyCure()
	{
		debuffCont.ApplyCure();
		buffCont.PlayCure();
	}

	public override void SetActiveAssistSkill (AssistSkillType ast, bool active)
	{
		if (ast == AssistSkillType.Recovery) {
			buffCont.SetActiveRecovery(active);
		}
		else if (ast == AssistSkillType.Protect) {
			buffCont.SetActiveProtect(active);
		}
		else if (ast == AssistSkillType.Sandbag) {
            // Sandbag also freezes the animation while active and returns to idle once it ends;
            // other types only toggle their buff state.
            buffCont.SetActiveSandbag(active);
            if (active)
                animCont.PlayAnimation_Stop();
            else
                animCont.PlayAnimation_Idle(false);
		}
		else if (ast == AssistSkillType.Sacrifice) {
			buffCont.SetActiveSacrifice(active);
		}
		else if( ast == AssistSkillType.AntiDebuff ) {
			// Any other assist type does nothing.
			buffCont.SetActiveAntiDebuff(active);
		}
	}

	/// <summary>
	/// 모든 스킬 쿨타임을 초기화한다. (강자의 신 효과)
	/// </summary>
	public override void ApplyCooltimeRemove ()
	{
        // Both the battle UI cooldown display and the motion controller's cooldowns are reset for
        // this player's slot.
        BattleUIManager.Instance.battleWindow.SkillCooltimeRemove(playerIndex);
        motionCont.SkillCooltimeRemove();
    }

    /// <summary>
    /// 영웅 고유 인덱스
    /// </summary>
    /// <returns>The index.</returns>
    public override int GetIndex()
    {
        return hero.Data.index;
    }

	public BaseController GetTargetBaseCont ()
	{
		return playerAi.target;
	}
    
    public void PlayMent(int index)
    {
        
    }

    public AnimationController GetAnim()
    {
        return animCont;
    }

    public Transform GetTargetTran()
    {
        if (playerAi.target != null)
            return playerAi.target.cachedTran;

        return null;
    }
    
    public UnityEngine.AI.NavMeshAgent GetNavAgent()
    {
        return navAgent;
    }

	/// <summary>
	/// 현재 걸려있는 디버프 타입을 알려준다
	/// </summary>
	/// <returns>The current debuff type.</returns>
	public DebuffType GetCurrentDebuffType() {
		return debuffCont.GetCurrentDebuffType();
	}

	public void SetNavigationPriority(int priority)
    {
        navAgent.avoidancePriority = priority;
    }

	public void StartFSM()
    {
        playerAi.StartFSM();
    }

	public void StopFSM()
    {
        playerAi.StopFSM();
    }

    public void SetActiveColliderAndNavigation(bool _active)
    {
        cachedCol.enabled = _active;
        SetActiveNavAgent(_active);
    }

    /// <summary>
    /// 소속 스테이지의 상태 (이전 웨이브, 다음 웨이브 등 )과 인게임 타입에 따른 이동속도 조절 메소드
    /// </summary>
    public void SetMoveSpeed()
    {
        // While the stage is in its Move state between waves, every hero moves at one fixed speed:
        // 5 in open world and the common constant elsewhere.
        if (SceneManager.Instance != null && SceneManager.Instance.stageState == StageState.Move)
        {
            if (Extensions.InGameType == E_InGameType.OpenWorld)
            {
                navAgent.speed = 5;
            }
            else
            {
                navAgent.speed = Globals.COMMON_MOVE_SPEED;
            }
        }
        else
        {
            // Otherwise the speed is FinalMoveSpeed plus FinalSpeed cut to an int times a
            // configured factor; with FinalMoveSpeed 3, FinalSpeed 20.7 and a factor of 0.05, that
            // is 3 + 20 × 0.05 = 4.
            navAgent.speed = hero.FinalMoveSpeed + ((int)hero.FinalSpeed * Script.Data.Enum.CalcParamType.MoveSpeedValue1.GetFloat());
        }
    }

    public void BoostMoveSpeed()
    {
        // Sets a fixed speed of 10 that lasts until SetMoveSpeed is called again.
        navAgent.speed = 10f;
    }

	/// <summary>
	/// 디버프를 영웅이 받는 함수 (함정, 광역 디버프 몬스터, 멀티 요청 등)
	/// </summary>
	public void StartDebuff(Debuff debuff, Status attacker, DamageCollider _dc)
	{
		// An immune hero gets neither the HUD animation nor the debuff.
		if(hero.IsImmune(debuff.type))
			return;

		hudCont.PlayDebuffAnimation(debuff.type);
		debuffCont.StartDebuff(debuff, attacker, _dc);
	}

	public void StopDebuff()
    {
		debuffCont.StopDebuff();
	}
    #region IBuffable
    public bool IsBuffable()
	{
		return true;
	}
	#endregion

	#region IHUD
	public void InvalidateHPBar(float _ratio)
	{
		// The overhead bar always updates; the battle window updates outside open world, or in
		// open world only for the local player's hero.
		hudCont.helper.RenewDestHpRatio(_ratio);

        if (Extensions.InGameType != E_InGameType.OpenWorld || IsNetworkMine)
            BattleUIManager.Instance.battleWindow.InvalidateHeroHp(this);
	}

	public Transform GetHUDTran()
	{
		return hudCont.GetHUDTran();
	}
	#endregion

	#region IAnimatable
	public bool IsAnimatable()
	{
		return true;
	}

	public bool IsCameraEffect()
	{
		return NonCreateSingleton<GameManager>.Instance.isSkillCamera;
	}
    #endregion

	#region Interface Implement
	public override void Die (BaseController attacker = null, bool openWorldInit = false) {
		// Teardown comes first: base death, damage, HUD fade, debuff and buff stop, the death
		// animation and dropping the target.
		BaseDie();
		
		damageCont.Die();
		hudCont.helper.RemoveHUDGradually();

		debuffCont.Die();
		buffCont.Die();

		animCont.PlayAnimation_Die();

		StopTarget();

        if (Extensions.InGameType == E_InGameType.OpenWorld && IsNetworkMine == true)
            ApplyCooltimeRemove();

        // With the collider and agent off and the AI stopped, the body can no longer be hit, moved
        // or driven.
        SetActiveColliderAndNavigation(false);
		playerAi.StopFSM();
		motionCont.StopScreenEvent();

		// A friend hero only leaves the player list and returns early, skipping UI updates, the
		// removal coroutine and the outcome checks.
		if(playerType == PlayerType.Friend) {
			NonCreateSingleton<HeroManager>.Instance.playerList.Remove(this);
			return;
		}
		else {
			if(IsRenewBattleUI) {
				BattleUIManager.Instance.battleWindow.InvalidateDebuff(this, DebuffType.Die, false);

				// A dead ally has its reserved skill cancelled, and outside multi dungeons its
				// cooldowns are cleared as well.
				if(GetAllyType() == AllyType.Ally) {
                    BattleUIManager.Instance.battleWindow.ReserveSkillCancelForDie(playerIndex);
                    if (Globals.IsMultiDungeon == false)
                        ApplyCooltimeRemove();
                }
			}

			// If the user had picked this hero as main, that role moves to another hero of the
			// same side; this never happens in open world.
			if(IsGiveMainWhenDie) {
				isMainHero = false;
				SetActiveSelectCircle(false);
				NonCreateSingleton<HeroManager>.Instance.ChangeDieMainHero(allyType);
			}
                
			// An inactive object cannot start a coroutine, and the openWorldInit path handles
			// removal itself.
			if(isActiveAndEnabled && !openWorldInit)
				StartCoroutine(C_Die());
		}

        if (Extensions.InGameType == E_InGameType.OpenWorld && IsNetworkMine == true)
        {
            BattleUIManager.Instance.battleWindow.openWorldSlot.StopHitAnimation();
            CameraManager.Instance.StopComboCameraEffect();
        }

        //승리/패배 조건( 캐릭터가 죽는 경우에만 체크한다. )
        if (Globals.IsBattle()) {
            if (Globals.IsOccupation()) {
                if (allyType == AllyType.Ally) {
                    NonCreateSingleton<HeroManager>.Instance.CheckOccupationLose();
                }
                else if (allyType == AllyType.Enemy) {
                    NonCreateSingleton<HeroManager>.Instance.CheckOccupationWin();
                }
            }
            else {
                if (allyType == AllyType.Ally) {
                    NonCreateSingleton<HeroManager>.Instance.CheckBattleLose();
                }
                else if (allyType == AllyType.Enemy) {
                    NonCreateSingleton<HeroManager>.Instance.CheckBattleWin();
                }
            }
        }
        else if (Extensions.InGameType == E_InGameType.OpenWorld)
        {
            if(IsNetworkMine && !openWorldInit)
                BattleUIManager.Instance.battleWindow.openWorldSlot.reviveSlot.StartRevive();
        }
        else {
			NonCreateSingleton<HeroManager>.Instance.CheckStageFail();
		}
	}

	/// <summary>
	/// 마을에서 빈사 → 기사단 길드전 → 마을이동으로 완전히 멀리 이동했음에도 되살아 나야 해서 만들어짐. (기존 Revive 함수는 경로가 너무 뒤섞임)
	/// </summary>
    public void Revive()
    {
        // The hero reappears at its last sent position; the collider, agent and object are
        // re-enabled before reinitialising.
        cachedTran.position = hero.lastSendPos;
        SetActiveColliderAndNavigation(true);
        cachedObj.SetActive(true);

        // Uses a fixed scale of 1.6 instead of the hero data scale that InitHero uses.
        BaseInit(1.6f);
		damageCont.FullRecover();
        hudCont.CreateHUD(true);

        debuffCont.InitDebuff();
        buffCont.InitBuff();

        animCont.PlayAnimation_Idle(false);
        // The battle zone is recomputed at the new position, so the check below can drop a
        // selected target that now lies in another zone.
        RenewBattleZoneIndex();

        if (SceneManager.Instance.curTargetCont != null && IsNetworkMine == true && SceneManager.Instance.curTargetCont.BattleZoneIndex != BattleZoneIndex)
        {
            SceneManager.Instance.ReleaseTarget();
            playerAi.target = null;
        }

        // Only the local player's hero restarts its AI, clears the debuff UI, shows full HP as
        // (max, max, 1.0), stops the revive countdown and resumes auto targeting if auto is on.
        if (IsNetworkMine)
        {
            playerAi.StartFSM();
            BattleUIManager.Instance.battleWindow.InvalidateDebuff(this, DebuffType.None, true);
            BattleUIManager.Instance.battleWindow.openWorldSlot.heroSlot.myHero.Invalidate_Hp(damageCont.MaxHp, damageCont.MaxHp, 1.0f);
            BattleUIManager.Instance.battleWindow.openWorldSlot.reviveSlot.StopRevive();

            if (Globals.onOpenWorldAuto)
                playerAi.SearchTargetInOpenWorld();
        }
    }
	#endregion

    public void ShowSkillMent(int number)
    {
        // 0 means the first skill and 1 the second; other numbers show nothing.
        if (number == 0)
            hudCont.ShowMent(GetMent(MentType.FirstSkill));
        else if (number == 1)
            hudCont.ShowMent(GetMent(MentType.SecondSkill));
    }

	public SpecialAttackInfo GetSpecialAttack(int _number) {
		return null;
	}

	public void RemoveSkill()
    {
        motionCont.Stop_Skill();
	}
	//사용자의 스킬 사용 정지 및 모든 스킬 정보 삭제
	public void RemoveSkillForNextWave()
	{
		// The running skill stops before the skill data is cleared.
		RemoveSkill();
		motionCont.RemoveSkillForClear();
	}

	#region IMotionable
	public bool IsMotionable()
	{
		return true;
	}

	public void StopMove()
    {
        motionCont.Stop_Move();
	}

	public void MoveDestination(Vector3 dest) 
    {
        playerAi.MoveDestination(dest);
	}

	public void AttackTarget(Transform tar) 
    {
        playerAi.AttackTarget(tar);
	}

	public void UseSkill(int number) 
    {
        playerAi.UseSkill(number);
	}
    #endregion
    
    public void SetActiveNavAgent(bool b)
    {
        if (navAgent != null)
            navAgent.enabled = b;
	}

	public float GetCurrentHp()
	{
		return damageCont.CurHp;
	}

	public float GetHpRatio()
	{
		return damageCont.CurHpRatio;
	}

	public Hero GetHero () {
		return hero;
	}

    #region IEnumerator

    private IEnumerator C_Die()
    {
        // Outside open world the body stays for DEAD_DURATION seconds before it is removed.
        if(Extensions.InGameType != E_InGameType.OpenWorld)
            yield return new WaitForSeconds(Globals.DEAD_DURATION);

        animCont.StopAnimation();

        // In open world the object is only deactivated, because Revive reactivates the same
        // object; elsewhere it is recycled.
        if(Extensions.InGameType == E_InGameType.OpenWorld)
            cachedObj.SetActive(false);
        else
            gameObject.Recycle();
    }
    #endregion

    /// <summary>
    /// 자동 실행을 파괴
    /// </summary>
    /// <param name="_active">If set to <c>true</c> active.</param>
    public void SetActiveAI(bool _active)
    {
        if (_active)
        {
            playerAi.StartFSM();
        }
        else
        {
            playerAi.StopFSM();
        }
    }

    #region MultiDungeon 관련

    public bool IsSkillUsable
    {
        // Skills are blocked only while the current debuff is Paralyze.
        get { return debuffCont.GetCurrentDebuffType() != DebuffType.Paralyze; }
    }

    public bool IsComboUsable
    {
        get { return true; }
    }

    public float DeltaSqrDist()
    {
        // Squared distance between the last sent position and the current one, to be compared with
        // squared thresholds.
        return (hero.lastSendPos - cachedTran.position).sqrMagnitude;
    }

    public void MoveInMultiDungeon(Vector3 dest)
    {
        // In open world, commands for a hero in another scene are ignored.
        if (Extensions.InGameType == E_InGameType.OpenWorld && OpenWorldGateHelper.curMoveSceneNo != hero.sceneNo)
            return;

        // Moves that are within the squared epsilon are dropped, so tiny position updates do not
        // restart the movement.
        if ((dest - cachedTran.position).sqrMagnitude > Globals.MULTIDUGEON_POS_EPSILON)
        {
            motionCont.Start_Move(dest, true);
        }
    }

    public void PlayAttackAnimationInMultiDungeon(int number)
    {
        if (Extensions.InGameType == E_InGameType.OpenWorld && OpenWorldGateHelper.curMoveSceneNo != hero.sceneNo)
            return;

        // The animation argument is the reciprocal of attack speed; attack speed 2 gives 0.5.
        animCont.PlayAnimation_Attack(number, 1f / motionCont.GetAttackSpeed());
    }

    ///// <summary>
    ///// DB에 저장된 영웅의 수대로 미리 영웅들을 생성해놨는데 이를 나중에 사용하지 않아 지우는 작업
    ///// </summary>
    public void ExitHeroInMultiDungeon()
    {
        // openWorldInit true stops Die from starting the removal coroutine, because the object is
        // destroyed right here after it leaves both managers.
        Die(null, true);
        NonCreateSingleton<MultiManager>.Instance.RemoveDungeonHero(hero.userHeroDungeonIndex);
        NonCreateSingleton<HeroManager>.Instance.RemoveHero(this);
        GameObject.Destroy(this.gameObject);
    }

    IEnumerator C_Destroy()
    {
        // Waits two frames before destroying the object.
        yield return null;
        yield return null;
        GameObject.Destroy(this.gameObject);
    }
    
    #endregion

    #region TownZone

    [HideInInspector] public TownHUDController townhudCont;

    public void TouchHero()
    {
        // Needs a MultiCharacter, and onTouch blocks a second start while one is running.
        if (mc == null) return;
        if (onTouch) return;
        
        onTouch = true;
        // The enumerator is kept so StopHero can stop this exact coroutine.
        TouchHeroEnum = C_TouchHero();
        StartCoroutine(TouchHeroEnum);
    }

    public void StopHero()
    {
        // Has no effect when no touch is in progress.
        if (!onTouch) return;
        
        onTouch = false;
        if (TouchHeroEnum != null)
        {
            StopCoroutine(TouchHeroEnum);
            TouchHeroEnum = null;
        }
    }

    public byte buffId;
    IEnumerator buffIenum;

    public void StartBuff()
    {
        // Needs a guild and a town HUD; a running gauge is stopped and started again from zero.
        if (!GuildData.Instance.hasGuild)
            return;

        if (townhudCont == null)
            return;
        
        if (buffIenum != null)
            StopCoroutine(buffIenum);

        buffIenum = C_StartBuff();
        StartCoroutine(buffIenum);
    }

    IEnumerator C_StartBuff()
    {
        // time is the gauge sound's length divided by the wait time, which is the share of the
        // gauge that one play of the sound covers.
        float time = NonCreateSingleton<SoundManager>.Instance.PlayEffectTime("Sound_LobbyBuff_gage") / Script.Data.Enum.BasisType.GUILD_BUFF_WAIT_TIME.GetInt(-1);
        int idx = 1;
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_LobbyBuff_gage");

        townhudCont.ActiveGage(true);

        var t = 0f;

        while (t < 1f)
        {
            // The sound restarts each time t passes the next multiple of time; with a 1-second
            // clip and a 3-second wait, time is about 0.333 and the sound repeats about every
            // second. The time > 0 check skips this when the clip length is zero or less.
            if (time > 0 && idx * time > t && idx * time <= t + Time.deltaTime / Script.Data.Enum.BasisType.GUILD_BUFF_WAIT_TIME.GetInt(-1))
            {
                idx++;
                NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_LobbyBuff_gage");
            }

            // t grows by deltaTime divided by the wait time, so the gauge goes from 0 to 1 over
            // GUILD_BUFF_WAIT_TIME seconds.
            t += Time.deltaTime / Script.Data.Enum.BasisType.GUILD_BUFF_WAIT_TIME.GetInt(-1);
            townhudCont.SetGage(t);

            yield return null;
        }
        
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_LobbyBuff");
        townhudCont.ActiveGage(false);

        // The request sends the buff id under key "1"; on success the reply carries the buff id
        // under "1" and the end time under "2", which is converted to a DateTime.
        var sfs = SFSObject.NewInstance();
        sfs.PutByte("1", buffId);

        Protocol.SetGuildBuff.Send(sfs, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                var _buffId = sfsObject.GetInt("1");

                //서버 시간으로 결정함
                GuildData.Instance.guildBuffInfo = GuildBuffDataHelper.Instance.guildBuffDic[_buffId];
                GuildData.Instance.guildBuff.endureTime = sfsObject.GetLong("2").ToDateTime();

                TownUIManager.Instance.topMenuWindow.ShowBuffPopup();
            }
            else
                LocalizationData.Instance.GetSeverErrorToString(code, result);
        });
    }

    public void StopBuff()
    {
        // townhudCont must be set, because the gauge is hidden even when no coroutine is running.
        if (buffIenum != null)
            StopCoroutine(buffIenum);
        townhudCont.ActiveGage(false);
    }

    IEnumerator TouchHeroEnum;

    IEnumerator C_TouchHero()
    {
        // The local player's hero walks to this hero, and the move is sent over the network.
        var myHero = GuildTownInit.Instance.myHeroCont;

        myHero.MoveDestination(cachedTran.position);
        NonCreateSingleton<MultiManager>.Instance.SendMoveData(cachedTran.position);

        var dist = Mathf.Infinity;
        // dist is a squared distance but is compared with radius directly, so a radius of 4 means
        // within 2 units.
        while (dist > radius)
        {
            yield return null;
            dist = (myHero.cachedTran.position - cachedTran.position).sqrMagnitude;
        }

        // Moving to its own position stops the local player's hero, and StopHero clears the touch
        // flag.
        myHero.MoveDestination(myHero.cachedTran.position);
        NonCreateSingleton<MultiManager>.Instance.SendMoveData(cachedTran.position);

        StopHero();
    }

	private FishingLodHelper fishingStick;

    public MultiCharacter mc;

    //길드마스터와 상호작용을 할수 있는 범위
    public float radius;

    //조건에 따라 상호작용이 가능함
    private bool onTouch;

    public void SetFishingStick()
    {
        // The hero turns to face +X, then the fishing rod prefab is added as a child; only human
        // heroes play the casting animation.
        motionCont.LookAt(transform.position + Vector3.right, true);
        fishingStick = NGUITools.AddChild(this.gameObject, NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>("effect.unity3d", "FishStick")).GetComponent<FishingLodHelper>();
        fishingStick.PlayAnimation_Start();
        if (hero.Data.IsHuman)
            animCont.PlayAnimation_FishingStart();
    }

    public void EndFishing()
    {
        // fishingStick must come from SetFishingStick first.
        fishingStick.PlayAnimation_End();
        if (hero.Data.IsHuman)
            animCont.PlayAnimation_FishingEnd();
    }
    public void RemoveFishingStick()
    {
        animCont.PlayAnimation_Idle(false);

        // The hero goes back to idle even if no rod exists.
        if (fishingStick != null)
            GameObject.Destroy(fishingStick.gameObject);
    }

    public void SetBed(int bedIndex)
    {
        if(hero.Data.IsHuman)
        {
            animCont.PlayAnimation_TownSleep();
            // A bed index below 1 loads "bed_1"; the bed is detached to the scene root so it stays
            // put on its own.
            bedObj = NGUITools.AddChild(this.gameObject, NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>("bed.unity3d", string.Format("bed_{0}", Mathf.Max(1, bedIndex))));
            bedObj.transform.parent = null;

            // The agent is disabled before the hero is placed on the bed's SleepPoint so it does
            // not override the placement.
            navAgent.enabled = false;
            transform.parent = bedObj.transform.Find("SleepPoint");
            transform.localPosition = Vector3.zero;
        }
        else
        {
            // Non-human heroes sleep where they stand, showing the Sleep debuff visual instead of
            // a bed.
            animCont.PlayAnimation_Sleep();
            debuffCont.InitDebuff();
            SceneManager.Instance.AwakeDebuffPrefab();
            debuffCont.SetActiveDebuffObject(DebuffType.Sleep, true);
        }
    }

    public void RemoveBed()
    {
        if(hero.Data.IsHuman)
        {
            // Reverses SetBed: the hero is detached, the agent re-enabled and the bed destroyed.
            transform.parent = null;
            navAgent.enabled = true;
            animCont.PlayAnimation_Idle(true);
            GameObject.Destroy(bedObj);
        }
        else
        {
            animCont.PlayAnimation_Idle(true);
            debuffCont.SetActiveDebuffObject(DebuffType.Sleep, false);
        }
    }

    private GameObject bedObj;
    #endregion

    #region 싱글 던전 원격 조종
    /// <summary>
    /// 원격조종 관련
    /// </summary>

    Transform singleControlTran;
    /// <summary>
    /// Scale stretches the aim line, Circle marks its end, and the two materials tint them.
    /// </summary>
    Transform singleControlScaleTran;
    Transform singleControlCircleTran;
    Material singleControlCircleMat;
    Material singleControlLineMat;

    private void Init_SingleControl()
    {
        // Created only in game scenes, and only once per hero; later calls just hide it again.
        if (!Globals.isInGame) return;

        if (singleControlTran == null)
        {
            var go = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>("effect.unity3d", "SingleControl");
            singleControlTran = GameObject.Instantiate(go, GetAnchor(AnchorPivot.Bottom).position, Quaternion.identity).transform;
            singleControlTran.parent = cachedTran;
            singleControlTran.localScale = Vector3.one;
            singleControlScaleTran = singleControlTran.Find("Scale");
            singleControlCircleTran = singleControlTran.Find("Circle");
            // Renderer.material gives this instance its own material copy, so tinting one hero's
            // indicator leaves others unchanged.
            singleControlCircleMat = singleControlCircleTran.GetComponent<MeshRenderer>().material;
            singleControlLineMat = singleControlTran.Find("Scale/Line").GetComponent<MeshRenderer>().material;
        }

        singleControlTran.gameObject.SetActive(false);
    }

    public void SetActiveSingleControl(bool active)
    {
        singleControlTran.gameObject.SetActive(active);
    }

    public void LookSingleControl(Vector3 pos)
    {
        // Aiming at the indicator's own height keeps the rotation horizontal.
        pos.y = singleControlTran.position.y;
        singleControlTran.LookAt(pos);
    }

    public void ScaleSingleControl(float scale, bool isMonster)
    {
        var circlePos = singleControlCircleTran.localPosition;
        var scaleScale = Vector3.one;
        var textureScale = Vector2.one;

        // The length is scale / 5, the circle sits at 3.2 times that and the line texture tiles 10
        // times that; scale 10 gives 2, 6.4 and 20.
        scaleScale.z = scale / 5f;
        circlePos.z = scaleScale.z * 3.2f;
        textureScale.y = scaleScale.z * 10;

        singleControlScaleTran.localScale = scaleScale;
        singleControlCircleTran.localPosition = circlePos;
        singleControlLineMat.SetTextureScale("_MainTex", textureScale);

        // Red when aiming at a monster, green otherwise.
        singleControlLineMat.SetColor("_TintColor", isMonster ? Color.red : Color.green);
        singleControlCircleMat.SetColor("_TintColor", isMonster ? Color.red : Color.green);
    }
    #endregion

    public void RenewHUD()
    {
        // The owner's title comes from the local user's reputation, another player's from its
        // MultiCharacter; nothing changes when that is null.
        if (multiCont.IsMine())
        {
            townhudCont.SetTitle((int)GameDataManager.Instance.userInfo.ReputationID);
        }
        else
        {
            if (mc != null)
                townhudCont.SetTitle(mc.titleId);
        }
    }

    public void InitTargetingInOpenWorld()
    {
        // Turns off open-world auto mode and releases the current target in both the scene and the
        // AI.
        Globals.onOpenWorldAuto = false;
        BattleUIManager.Instance.battleWindow.heroSlot.Invalidate_OpenWorld();
        SceneManager.Instance.ReleaseTarget();
        playerAi.target = null;
    }

    public bool IsRenewBattleUI
    {
        get
        {
            // Battle UI refreshes are skipped for other players' heroes in open world and for
            // friend heroes.
            if (Extensions.InGameType == E_InGameType.OpenWorld && !IsNetworkMine) return false;
            if (IsFriend) return false;
            return true;
        }
    }

    public bool IsGiveMainWhenDie
    {
        get
        {
            // In open world the main-hero role is never handed on at death.
            if (Extensions.InGameType == E_InGameType.OpenWorld) return false;
            return isMainHero;
        }
    }

    public void ChangeUpgradeEffect(bool on, int grade)
    {
        // Includes inactive children, so hidden particle helpers are updated too.
        var effects = this.gameObject.GetComponentsInChildren<EquipParticleHelper>(true);

        for (int i = 0; i < effects.Length; i++)
            effects[i].Renew(on, grade);
    }

    public void RenewEquipEffect()
    {
        var isOn = false;
        int grade = 0;

        // The glow comes from equipment slot 2 and is on only at strength exactly 5; strength 4
        // with grade 3 gives Renew(false, 3). A missing item leaves it off with grade 0.
        if (hero.equipment != null && hero.equipment.Length > 2 && hero.equipment[2] != null)
        {
            isOn = (int)hero.equipment[2].curStrength == 5;

            if (hero.equipment[2].Data != null)
                grade = hero.equipment[2].Data.grade;
        }
        
        ChangeUpgradeEffect(isOn, grade);
    }

    public void RenewEquipEffect(int grade)
    {
        // Open-world form: always on with the given grade.
        ChangeUpgradeEffect(true, grade);
    }

    #region 공통 GoAuto 구현
    public bool onAutoMove { get; private set; }
    private IEnumerator autoMoveIenum;

    public void StartAutoMove(Vector3 dest, float epsilon)
    {
        // Any earlier auto-move is stopped first, so only one arrival check runs at a time.
        StopAutoMove();
        playerAi.MoveDestination(dest, 2);
        onAutoMove = true;
        autoMoveIenum = C_AutoMove(dest, epsilon);
        StartCoroutine(autoMoveIenum);
    }

    public void StopAutoMove()
    {
        playerAi.StopMove();
        onAutoMove = false;
        if (autoMoveIenum != null)
            StopCoroutine(autoMoveIenum);
    }

    private IEnumerator C_AutoMove(Vector3 dest, float epsilon)
    {
        // Squared so it can be compared with sqrMagnitude; epsilon 1.5 becomes 2.25.
        epsilon *= epsilon;

        while (true)
        {
            var sqrDist = (dest - cachedTran.position).sqrMagnitude;

            // On arrival it triggers the auto button click and ends; there is no timeout, so the
            // loop runs until arrival or StopAutoMove.
            if (sqrDist < epsilon)
            {
                BattleUIManager.Instance.battleWindow.heroSlot.AutoButtonClick();
                break;
            }

            yield return null;
        }
    }
    #endregion
}
