/*
 * Abstract base for combat units (players, monsters, pets and coins, told apart by contType) that
 * caches its own components, turns assist skills into effects, plays visual effects on a filtered
 * renderer list, and supplies the type checks and network identity values other systems read.
 * BaseAwake has to run first, because most members read cachedTran, navAgent, the anchors or
 * rendererList, which it fills. BaseInit resets state on spawn and BaseDie marks death.
 * ApplyAssistSkill sends each assist type either to abstract hooks or to Start* methods, which set
 * an active flag and an absolute expiry time. Update polls those times and calls the matching
 * Stop*, while Recovery runs as its own coroutine of heal ticks.
 */
using Script.Data;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

/// <summary>
/// Guarantees a NavMeshAgent exists, so the GetComponent in BaseAwake and the radius read by
/// GetRadius find one.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public abstract class BaseController : MonoBehaviour
{
	/// <summary>
	/// Collider found under the "Collider/Attack" child; it stays null when that child is absent.
	/// </summary>
	private BoxCollider attackCol;

	/// <summary>
	/// Set by BaseDie and cleared by BaseInit; exposed read-only through IsDie.
	/// </summary>
	private bool isDie;

	/// <summary> 이름을 출력할 때 번호를 추가해준다. </summary>
	protected int playerIndex;
	/// <summary> 아군여부 </summary>
	protected bool isFriend;
	/// <summary> PvP </summary>
	protected PlayerType playerType;
	/// <summary> pvpFriendly </summary>
	protected AllyType allyType;

	/// <summary>
	/// Slot 0 holds the "Collider/Skill1" collider and slot 1 holds "Collider/Skill2"; a slot stays
	/// null when its child is missing.
	/// </summary>
	private BoxCollider[] skillCol = new BoxCollider[2];

	protected BaseController()
	{
	}

	public Transform cachedTran { get; set; }
	public GameObject cachedObj { get; set; }
	public NavMeshAgent navAgent { get; set; }
	public BoxCollider cachedCol { get; set; }

	public bool IsDie { get { return isDie; } }

	public abstract void ApplyDamage(float damage, DamageType dt, bool createEffect);
	public abstract void CalculateDamage(DamageCollider dc, float invDivide);
	public abstract void ApplyHeal(float _amount, bool playEffect = true);
	public abstract Status GetStatus();

	public abstract void ApplyBuff(Status _status, AssistSkillInfo _skill);
	public abstract void ApplyCure();
	/// <summary>
	/// Amount-based cases scale curDamage by the caster's attack truncated to int. For example,
	/// curDamage 0.5 with FinalAtt 120.9 heals 0.5 * 120 = 60. Types with no case do nothing.
	/// </summary>
	public void ApplyAssistSkill(Status s, AssistSkillInfo asi)
	{
		switch (asi.assistSkillType)
		{
		case AssistSkillType.Heal:
			ApplyHeal(asi.curDamage * (int)s.FinalAtt, true);
			break;

		case AssistSkillType.Recovery:
			ApplyRecovery(s, asi);
			break;

		case AssistSkillType.Buff:
			// A buff with no element applies to anyone; otherwise the caster's element must match
			// the buff's element.
			if (asi.buffElement == Script.Data.Enum.E_ElementType.None || asi.buffElement == s.elementType)
				ApplyBuff(s, asi);
			break;

		case AssistSkillType.Cure:
			ApplyCure();
			break;

		case AssistSkillType.Cooltime:
			ApplyCooltimeRemove();
			break;

		case AssistSkillType.Protect:
			StartProtect(asi.curDamage * (int)s.FinalAtt, asi.curBuffDuration);
			break;

		case AssistSkillType.Sandbag:
			StartSandbag(asi.curBuffDuration);
			break;

		case AssistSkillType.Sacrifice:
			// Besides its timer, Sacrifice applies a second buff taken from a fixed skill
			// dictionary entry; the `as` cast gives null if that entry is not an AssistSkillInfo.
			StartSacrifice(asi.curBuffDuration);
			// 원본은 8자리와 7자리라 다를 수 있지만, 스킬 정보를 갱신 하기 귀찮아서 공격속도 부스터로 
			ApplyBuff(s, SkillDataManager.Instance.skillDic[32001] as AssistSkillInfo);
			break;

		case AssistSkillType.AntiDebuff:
			StartAntiDebuff(asi.curBuffDuration);
			break;
		default:
			break;

		}
	}

	public abstract void SetActiveAssistSkill(AssistSkillType ast, bool active);
	public abstract void ApplyCooltimeRemove();

	/// <summary>
	/// Each of the three colliders is optional, so each one is null-checked before it is disabled.
	/// </summary>
	public void DeactiveSkillCollider()
	{
		if (skillCol[0] != null)
			skillCol[0].enabled = false;
		if (skillCol[1] != null)
			skillCol[1].enabled = false;
		if (attackCol != null)
			attackCol.enabled = false;
	}

	/// <summary>
	/// The caches are filled first because Awake_Anchor, RenewRenderList and every later helper
	/// depend on cachedTran. Awake_Anchor needs an "Anchors" child to exist.
	/// </summary>
	protected void BaseAwake()
	{
		cachedTran = transform;
		cachedObj = gameObject;
		navAgent = GetComponent<NavMeshAgent>();
		// GetRadius multiplies this radius, so in open world it also reports the smaller value.
		if (Extensions.InGameType == E_InGameType.OpenWorld)
			navAgent.radius = 0.01f; // 유저간 겹침 발생해서 radius를 줄임 
		cachedCol = GetComponent<BoxCollider>();

		// Paths are relative to this unit's transform; Find returns null when a child is missing,
		// and that case is skipped.
		Transform t = cachedTran.Find("Collider/Skill1");
		if (t != null)
			skillCol[0] = t.GetComponent<BoxCollider>();

		t = cachedTran.Find("Collider/Skill2");
		if (t != null)
			skillCol[1] = t.GetComponent<BoxCollider>();

		t = cachedTran.Find("Collider/Attack");
		if (t != null)
			attackCol = t.GetComponent<BoxCollider>();

		Awake_Anchor();

		RenewRenderList();
	}

	/// <summary>
	/// Expiry is checked once per frame, so a timed assist ends on the first frame after its
	/// deadline.
	/// </summary>
	protected void Update()
	{
		Update_Assist();
	}
	
	public abstract int GetIndex();
	public abstract short GetNetworkIndex();

	/// <summary>
	/// Players get battleZoneIndex -1 until RenewBattleZoneIndex runs. Clearing isDamageFlash also
	/// releases a flash that was cut off mid-way, and ResetRenderer puts every listed material back
	/// to its resting black _MainColor.
	/// </summary>
	protected void BaseInit(float scale = 1.6F)
	{
		this.curScale = scale;
		isDie = false;
		isDamageFlash = false;
		if (contType == ControllerType.Player)
			battleZoneIndex = -1;

		ResetRenderer();
	}

	/// <summary>
	/// Clearing activeRecovery makes a running recovery loop stop at its next tick check. The other
	/// flags are set directly without calling Stop*, so Update_Assist no longer sees them as
	/// active.
	/// </summary>
	protected void BaseDie()
	{
		isDie = true;

		activeProtect = false;
		activeRecovery = false;
		activeSacrifice = false;
		activeSandbag = false;
		StopCoroutine("C_ApplyRecovery");
	}

	public ControllerType contType { get; set; }

	public ControllerType GetControllerType()
	{
		return contType;
	}
	/// <summary>
	/// Players can always use skills, monsters only when IsSkillBoss is true, and every other
	/// controller type never.
	/// </summary>
	public bool IsUseSkill()
	{
		if (contType == ControllerType.Player)
			return true;
		if (contType == ControllerType.Monster)
			return IsSkillBoss();

		return false;
	}

	/// <summary>
	/// Fixed capacities: 3 basic attacks and 7 skills, read by index through GetAttack and
	/// GetSkill. An index past these sizes throws, and slots that were never filled return null.
	/// </summary>
	protected SkillInfo[] attackArr = new SkillInfo[3];
	protected SkillInfo[] skillArr = new SkillInfo[7];

	/// <summary>
	/// Only skill-using units react, and only to debuff types that Globals reports as not-attack;
	/// those cancel every cached skill effect.
	/// </summary>
	public void StartDebuff(DebuffType dt)
	{
		if (IsUseSkill())
		{
			if (Globals.IsNotAttackDebuff(dt))
				InactiveAllEffect();
		}
	}

	public SkillInfo GetSkill(int _number)
	{
		return skillArr[_number];
	}
	public SkillInfo GetAttack(int _number)
	{
		return attackArr[_number];
	}

	/// <summary>
	/// Falls back to the neutral multiplier 1.0 when there is no motion controller.
	/// </summary>
	public float GetAttackSpeed()
	{
		MotionController mc = GetMotionCont();
		if (mc != null)
			return mc.GetAttackSpeed();

		return 1.0F;
	}


	#region Player
	public void SetPlayerType(PlayerType _pt)
	{
		playerType = _pt;
	}

	public void SetPlayerIndex(int _index)
	{
		playerIndex = _index;
	}
	public int GetPlayerIndex()
	{
		return playerIndex;
	}

	/// <summary>
	/// isFriend is only ever set to true here. It is separate from the IsFriend property, which
	/// derives from playerType, so the two can disagree.
	/// </summary>
	public void SetFriend()
	{
		isFriend = true;
	}

	public bool IsFriend { get { return playerType == PlayerType.Friend || playerType == PlayerType.SiegeFriend; } }

	public bool GetIsFriend()
	{
		return isFriend;
	}

	public PlayerType GetPlayerType()
	{
		return playerType;
	}

	/// <summary>
	/// Returns the lazily resolved team slot of this hero; it stays -1 when the hero's NetID is not
	/// in the active team list.
	/// </summary>
	public int GetPlayerID()
	{
		return playerId;
	}

	public void SetAllyType(AllyType _as)
	{
		allyType = _as;
	}

	public AllyType GetAllyType()
	{
		return allyType;
	}

	#endregion

	#region MonsterData

	public abstract AnimationController GetAnimationCont();
	public abstract MotionController GetMotionCont();
	public abstract DamageController GetDamageCont();
	public abstract HUDController GetHUDCont();
	public abstract void Die(BaseController attacker = null, bool openWorldInit = false);

	public abstract bool IsDebuffable();
	public abstract BuffController GetBuffCont();
	public abstract DebuffController GetDebuffCont();
	public abstract BaseController GetCurrentTarget();

	/// <summary>
	/// CheckAssistSkill passes monsterIndex and monsterGroupIndex to the monster generator's heal
	/// and cure checks.
	/// </summary>
	public int monsterWaveIndex { get; set; }
	public int monsterIndex { get; set; }
	public int monsterGroupIndex { get; set; }
	#endregion

	public bool IsDrawMinimap()
	{
		return (monsterType == MonsterType.EliteMonster || monsterType == MonsterType.OpenWorldBoss);
	}

	/// <summary>
	/// Any type outside Monster, NPC and EliteMonster counts as a boss, which includes Gate.
	/// </summary>
	public bool IsBoss()
	{
		return !(monsterType == MonsterType.Monster || monsterType == MonsterType.NPC || monsterType == MonsterType.EliteMonster);
	}

	public bool IsNormalHpBar()
	{
		return (monsterType == MonsterType.Monster || monsterType == MonsterType.NPC || monsterType == MonsterType.EliteMonster || monsterType == MonsterType.Gate);
	}

	public bool IsTopHpBar()
	{
		return (monsterType == MonsterType.EliteBoss ||monsterType == MonsterType.StageBoss || monsterType == MonsterType.WorldBoss || monsterType == MonsterType.ChapterBoss || monsterType == MonsterType.StageBoss);
	}

	/// <summary>
	/// Always false, so no unit uses a side HP bar.
	/// </summary>
	public bool IsSideHpBar()
	{
		return false;
	}

	public bool IsSkillBoss()
	{
		return monsterType == MonsterType.EliteMonster || monsterType == MonsterType.ChapterBoss || monsterType == MonsterType.StageBoss || monsterType == MonsterType.OpenWorldBoss;
	}

	public bool IsSpecialAttackBoss()
	{
		return monsterType == MonsterType.EliteMonster || monsterType == MonsterType.EliteBoss || monsterType == MonsterType.WorldBoss || monsterType == MonsterType.OpenWorldBoss;
	}

	public bool IsUndebuffBoss()
	{
		return monsterType == MonsterType.WorldBoss || monsterType == MonsterType.EliteBoss || monsterType == MonsterType.OpenWorldBoss;
	}

	public bool IsSemiUndebuffBoss()
	{
		return monsterType == MonsterType.ChapterBoss || monsterType == MonsterType.StageBoss;
	}

	public bool IsStageClearBoss()
	{
		return monsterType == MonsterType.EliteBoss || monsterType == MonsterType.StageBoss || monsterType == MonsterType.ChapterBoss;
	}

	public bool IsUnmentBoss()
	{
		return monsterType == MonsterType.StageBoss || monsterType == MonsterType.ChapterBoss;
	}

	/// <summary>
	/// This set differs from IsDrawMinimap: it includes StageBoss and leaves out nothing else that
	/// IsDrawMinimap covers.
	/// </summary>
	public bool IsOpenWorldBoss
	{
		get
		{
			return monsterType == MonsterType.StageBoss || monsterType == MonsterType.OpenWorldBoss || monsterType == MonsterType.EliteMonster;
		}
	}

	/// <summary>
	/// StageBoss gives 2, ChapterBoss 3 and OpenWorldBoss 7 (the full skillArr length). Every other
	/// type falls back to 2.
	/// </summary>
	public int GetSkillCountOfBoss()
	{
		switch (monsterType)
		{
			case MonsterType.StageBoss:
				{
					return 2;
				}
			case MonsterType.ChapterBoss:
				{
					return 3;
				}
            case MonsterType.OpenWorldBoss:
                {
                    return 7;
                }
			default:
				{
					return 2;
				}
		}
	}

	/// <summary>
	/// Public and defaults to Monster, so every type check above treats an unset unit as a plain
	/// monster.
	/// </summary>
	public MonsterType monsterType = MonsterType.Monster;
	private Transform hudAnchor;
	private Transform centerAnchor;
	private Transform bottomAnchor;

	/// <summary>
	/// The "Anchors" child is required, since trans is used without a null check. A missing HUD,
	/// Center or Bottom child just leaves that anchor null.
	/// </summary>
	private void Awake_Anchor()
	{
		Transform trans = cachedTran.Find("Anchors");

		hudAnchor = trans.Find("HUD");
		centerAnchor = trans.Find("Center");
		bottomAnchor = trans.Find("Bottom");
	}

	/// <summary>
	/// Returns null for an anchor that was not found and for any pivot without a case.
	/// </summary>
	public Transform GetAnchor(AnchorPivot pivot)
	{
		switch (pivot)
		{
			case AnchorPivot.HUD:
				return hudAnchor;
			case AnchorPivot.Center:
				return centerAnchor;
			case AnchorPivot.Bottom:
				return bottomAnchor;
		}

		return null;
	}

	/// <summary>
	/// Unlike the focus-layer switch, this covers every renderer, including inactive and banned
	/// ones, and moves each renderer's own GameObject.
	/// </summary>
	public void ChangeRendererLayer(int layer)
	{
		Renderer[] r = gameObject.GetComponentsInChildren<Renderer>(true);
		
		for (int i = 0; i < r.Length; i++)
		{
			r[i].gameObject.layer = layer;
		}
	}

	/// <summary>
	/// Names are matched exactly and case-sensitively against the whole GameObject name.
	/// </summary>
	private List<Renderer> rendererList = new List<Renderer>();
	private string[] rendererBanArr = { "Circle", "Select", "Shadow", "Dust" };

	/// <summary>
	/// Keeps only mesh and skinned mesh renderers, so particles and other renderer kinds are
	/// excluded. It appends to the list without clearing it first.
	/// </summary>
	protected void RenewRenderList()
	{
		Renderer[] r = gameObject.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < r.Length; i++)
		{
			if (r[i] is MeshRenderer || r[i] is SkinnedMeshRenderer)
			{
				string name = r[i].gameObject.name;
				bool ban = false;
				for (int j = 0; j < rendererBanArr.Length; j++)
				{
					if (name.Equals(rendererBanArr[j]))
					{
						ban = true;
						break;
					}
				}
				if (!ban)
				{
					rendererList.Add(r[i]);
				}
			}
		}
	}
	
	bool isDamageFlash;
	IEnumerator flashIenum;

	/// <summary>
	/// Hits that arrive while a flash is running are ignored rather than restarting it. On an
	/// inactive object no coroutine is started, because Unity cannot start one there.
	/// </summary>
	public void PlayDamageFlash()
	{
		if (isDamageFlash)
			return;

		if (flashIenum != null)
			StopCoroutine(flashIenum);

		if (isActiveAndEnabled)
		{
			flashIenum = C_PlayDamageFlash();
			StartCoroutine(flashIenum);
		}
	}

	/// <summary>
	/// The timeline is: wait 0.1 s, turn white, wait 0.05 s, turn red, wait 0.09 s, then return to
	/// black, about 0.24 s in all. If the coroutine is cut off, isDamageFlash stays true until
	/// BaseInit runs.
	/// </summary>
	IEnumerator C_PlayDamageFlash()
	{
		isDamageFlash = true;
		float t = 0.1F;

		yield return new WaitForSeconds(0.1F);
		
		for (int i = 0; i < rendererList.Count; i++)
		{
			// Reading Renderer.materials gives this renderer its own material instances, so the
			// colour change affects only this unit.
			for (int j = 0; j < rendererList[i].materials.Length; j++)
			{
				rendererList[i].materials[j].SetColor("_MainColor", Color.white);
			}
		}

		t = 0.05F;

		yield return new WaitForSeconds(t);

		for (int i = 0; i < rendererList.Count; i++)
		{
			for (int j = 0; j < rendererList[i].materials.Length; j++)
			{
				rendererList[i].materials[j].SetColor("_MainColor", Color.red);
			}
		}

		t = 0.09F;

		yield return new WaitForSeconds(t);

		for (int i = 0; i < rendererList.Count; i++)
		{
			for (int j = 0; j < rendererList[i].materials.Length; j++)
			{
				rendererList[i].materials[j].SetColor("_MainColor", Color.black);
			}
		}

		isDamageFlash = false;
	}

	public void ResetRenderer()
	{
		for (int i = 0; i < rendererList.Count; i++)
		{
			for (int j = 0; j < rendererList[i].materials.Length; j++)
			{
				rendererList[i].materials[j].SetColor("_MainColor", Color.black);
			}
		}
	}

	public void ChangeShader(Shader _shader)
	{
		for (int i = 0; i < rendererList.Count; i++)
		{
			for (int j = 0; j < rendererList[i].materials.Length; j++)
			{
				rendererList[i].materials[j].shader = _shader;
			}
		}
	}

	/// <summary>
	/// Reads only the first listed renderer's material, so an empty list throws.
	/// </summary>
	public Shader GetShader()
	{
		return rendererList[0].material.shader;
	}

	public void ChangeTexture(string _path, Texture _tex)
	{
		for (int i = 0; i < rendererList.Count; i++)
		{
			for (int j = 0; j < rendererList[i].materials.Length; j++)
			{
				rendererList[i].materials[j].SetTexture(_path, _tex);
			}
		}
	}

	/// <summary>
	/// Only renderers in rendererList switch between FOCUS and DEFAULT; banned renderers such as
	/// the shadow keep their layer.
	/// </summary>
	public void ChangeFocusLayer(bool _focus)
	{
		if (_focus)
		{
			// Camera Tex
			for (int i = 0; i < rendererList.Count; i++)
				rendererList[i].gameObject.layer = Globals.Layer.FOCUS;
		}

		else
		{
			// Camera Tex
			for (int i = 0; i < rendererList.Count; i++)
				rendererList[i].gameObject.layer = Globals.Layer.DEFAULT;
		}
	}

	public void ChangeOutlineDistance(float amount)
	{
		for (int i = 0; i < rendererList.Count; i++)
		{
			for (int j = 0; j < rendererList[i].materials.Length; j++)
			{
				rendererList[i].materials[j].SetFloat("_OutlineDistance", amount);
			}
		}
	}

	public void ChangeOutlineWidth(float amount)
	{
		for (int i = 0; i < rendererList.Count; i++)
		{
			for (int j = 0; j < rendererList[i].materials.Length; j++)
			{
				rendererList[i].materials[j].SetFloat("_Outline", amount);
			}
		}
	}

	public void ChangeOutlineColor(Color c)
	{
		for (int i = 0; i < rendererList.Count; i++)
		{
			for (int j = 0; j < rendererList[i].materials.Length; j++)
			{
				rendererList[i].materials[j].SetColor("_OutlineColor", c);
			}
		}
	}

	/// <summary>
	/// Bosses, as defined by IsBoss, get a red outline and everything else gets black.
	/// </summary>
	public void ChangeOutlineColorOfMonster()
	{
		ChangeOutlineColor((IsBoss()) ? Color.red : Color.black);
	}
	
	/// <summary>
	/// Heal, Recovery and Cure ask the monster generator or hero manager whether a use is
	/// worthwhile, identified by this unit's indices. The other listed types always pass, and
	/// unknown types never do.
	/// </summary>
	public bool CheckAssistSkill(SkillInfo skill, bool isMonster = false)
	{
		switch (skill.assistSkillType)
		{
			case AssistSkillType.Heal:
			case AssistSkillType.Recovery:
				if (isMonster)
				{
					return NonCreateSingleton<MonsterGenerator>.Instance.CheckHealUse(skill, monsterIndex, monsterGroupIndex);
				}
				else
				{
					return NonCreateSingleton<HeroManager>.Instance.CheckHealUse(skill, playerIndex, allyType, cachedTran);
				}
			case AssistSkillType.Buff:
			case AssistSkillType.Cooltime:
			case AssistSkillType.Protect:
			case AssistSkillType.Sacrifice:
			case AssistSkillType.Sandbag:
			case AssistSkillType.AntiDebuff:
				return true;
			case AssistSkillType.Cure:
				if (isMonster)
				{
					return NonCreateSingleton<MonsterGenerator>.Instance.CheckCureUse(skill, monsterIndex, monsterGroupIndex);
				}
				else
				{
					   return NonCreateSingleton<HeroManager>.Instance.CheckCureUse(skill, playerIndex, allyType, cachedTran);
				}
			default:
				return false;
		}
	}

	/// <summary>
	/// Requires the subclass to return a non-null HUD controller, because every Start* and Stop*
	/// method calls this.
	/// </summary>
	void InvalidateBuffIcon()
	{
		GetHUDCont().Invalidate_Buff();
	}

	/// <summary>
	/// Timers hold absolute Time.time deadlines and are compared strictly. For example,
	/// StartProtect at 10.0 with a duration of 5 ends on the first frame after 15.0. Recovery is
	/// not polled here.
	/// </summary>
	void Update_Assist()
	{
		if (activeProtect)
		{
			if ( Time.time > protectTimer)
				StopProtect();
		}

		if (activeSandbag)
		{
			if( Time.time > sandbagTimer )
				StopSandbag();
		}

		if (activeSacrifice)
		{
			if (Time.time > sacrificeTimer)
				StopSacrifice();
		}

		if (activeAntiDebuff)
		{
			if (Time.time > antiDuffTimer)
				StopAntiDebuff();
		}
	}

	public bool activeRecovery { get; set; }

	/// <summary>
	/// Each tick heals curDamage * (int)FinalAtt, and the duration is truncated to a tick count:
	/// 3.7 gives 3 ticks.
	/// </summary>
	void ApplyRecovery(Status _status, AssistSkillInfo _skill)
	{
		float rHp = _skill.curDamage * (int)_status.FinalAtt;
		int rCount = (int)_skill.curBuffDuration;

		if (isActiveAndEnabled)
		{
			StartCoroutine(C_ApplyRecovery(rHp, rCount));
		}
	}

	/// <summary>
	/// Heals land at 0.9 s, 1.9 s, 2.9 s and so on. In a multi-dungeon the ticks still run but
	/// apply no heal. Overlapping recoveries share one flag, so the first one to finish ends the
	/// rest.
	/// </summary>
	IEnumerator C_ApplyRecovery(float _amount, int _count)
	{
		activeRecovery = true;
		InvalidateBuffIcon();
		SetActiveAssistSkill(AssistSkillType.Recovery, true);
		yield return new WaitForSeconds(0.9F);
		int cnt = 0;
		while (cnt < _count)
		{
			if (activeRecovery == false)
				break;

			if (Globals.IsMultiDungeon == false)
				ApplyHeal(_amount, false);

			++cnt;
			yield return new WaitForSeconds(1f);
		}

		activeRecovery = false;
		InvalidateBuffIcon();
		SetActiveAssistSkill(AssistSkillType.Recovery, false);
	}

	public void StopRecovery()
	{
		activeRecovery = false;
		InvalidateBuffIcon();
		SetActiveAssistSkill(AssistSkillType.Recovery, false);
	}

	public bool activeProtect { get; set; }

	/// <summary>
	/// Stored as an anti-cheat obscured float so the shield amount is not held in plain form in
	/// memory.
	/// </summary>
	public ObscuredFloat curProtectHp { get; set; }

	public void StartProtect(float _amount, float _duration)
	{
		SetActiveAssistSkill(AssistSkillType.Protect, true);
		activeProtect = true;
		curProtectHp = _amount;
		protectTimer = Time.time + _duration;
		InvalidateBuffIcon();
	}

	public void StopProtect()
	{
		SetActiveAssistSkill(AssistSkillType.Protect, false);
		activeProtect = false;
		// Recycles the shield effect object only when one is present.
		if (protectObj != null)
			protectObj.Recycle();
		InvalidateBuffIcon();
	}

	public bool activeSandbag { get; set; }

	/// <summary>
	/// Stops movement first, and needs a non-null motion controller here, unlike GetAttackSpeed.
	/// </summary>
	public void StartSandbag(float duration)
	{
		GetMotionCont().Stop_Move();
		SetActiveAssistSkill(AssistSkillType.Sandbag, true);
		activeSandbag = true;
		sandbagTimer = Time.time + duration;
		InvalidateBuffIcon();
	}

	public void StopSandbag()
	{
        SetActiveAssistSkill(AssistSkillType.Sandbag, false);
        activeSandbag = false;
		InvalidateBuffIcon();
	}

	public bool activeSacrifice { get; set; }

	public void StartSacrifice(float duration)
	{
		SetActiveAssistSkill(AssistSkillType.Sacrifice, true);
		activeSacrifice = true;
		sacrificeTimer = Time.time + duration;
		InvalidateBuffIcon();
	}

	public void StopSacrifice()
	{
		SetActiveAssistSkill(AssistSkillType.Sacrifice, false);
		activeSacrifice = false;
		InvalidateBuffIcon();
	}

	public bool activeAntiDebuff { get; set; }

	public void StartAntiDebuff(float duration)
	{
        SetActiveAssistSkill(AssistSkillType.AntiDebuff, true);
        activeAntiDebuff = true;
		antiDuffTimer = Time.time + duration;
		InvalidateBuffIcon();
	}

	public void StopAntiDebuff()
	{
        SetActiveAssistSkill(AssistSkillType.AntiDebuff, false);
        activeAntiDebuff = false;
		InvalidateBuffIcon();
	}

	/// <summary>
	/// Each timer is an absolute Time.time deadline set by its Start* method.
	/// </summary>
	GameObject protectObj;
	float protectTimer;
	float sandbagTimer;
	float sacrificeTimer;
	float antiDuffTimer;

	#region Targeting

	GameObject targetingObj;
	bool isTarget;

	/// <summary>
	/// The arrow is loaded and instantiated once, placed at the HUD anchor and parented to this
	/// unit; later calls only hide it and clear the flag.
	/// </summary>
	public void InitTarget()
	{
		if (targetingObj == null)
		{
			GameObject targetingPref = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>("effect.unity3d", "Arrow");
			targetingObj = Object.Instantiate(targetingPref, this.GetAnchor(AnchorPivot.HUD).position, Quaternion.identity);
			targetingObj.transform.parent = cachedTran;
		}

		targetingObj.SetActive(false);
		isTarget = false;
	}

	/// <summary>
	/// Whatever SceneManager is holding is released before this unit registers, so the scene keeps
	/// a single current target. InitTarget must have run first.
	/// </summary>
	public void StartTarget()
	{
		if (isTarget)
			return;

		isTarget = true;
		SceneManager.Instance.ReleaseTarget();
		SceneManager.Instance.curTargetCont = this;
		targetingObj.SetActive(true);
	}

	public void StopTarget()
	{
		if (!isTarget)
			return;

		isTarget = false;
		SceneManager.Instance.curTargetCont = null;
		targetingObj.SetActive(false);
		if(Extensions.InGameType == E_InGameType.OpenWorld)
			BattleUIManager.Instance.battleWindow.openWorldSlot.SetActive_Target(false, null);
	}
	/// <summary>
	/// Only monsters can be targeted.
	/// </summary>
	public bool IsTargetable { get { return contType == ControllerType.Monster; } }
	#endregion

	#region EffectCallBack
	ParticlePortalDeactive[] skillEffectList;

	/// <summary>
	/// This is a one-time snapshot that includes inactive children. Effects added later are not
	/// part of the list, and before this call InactiveAllEffect does nothing.
	/// </summary>
	public void InitSkillEffect()
	{
		skillEffectList = gameObject.GetComponentsInChildren<ParticlePortalDeactive>(true);
	}

	public void InactiveAllEffect()
	{
		if (skillEffectList == null)
			return;

		for (int i = 0; i < skillEffectList.Length; i++)
			skillEffectList[i].Inactive();
	}

	#endregion

	/// <summary>
	/// With instantly set, the same vector is also applied directly as Euler angles to the
	/// rotation.
	/// </summary>
	public void SetLookDest(Vector3 lookDest, bool instantly = true)
	{
		MotionController mc = GetMotionCont();
		if (mc != null)
		{
			mc.SetLookDest(lookDest);

			if (instantly)
			{
				cachedTran.rotation = Quaternion.Euler(lookDest);
			}
		}
	}

	/// <summary>
	/// -1 marks a unit with no resolved battle zone.
	/// </summary>
	private int battleZoneIndex = -1;
	public int BattleZoneIndex
	{
		get
		{
			return battleZoneIndex;
		}
	}

	public bool RenewBattleZoneIndexWhenMoving
	{
		get
		{
			if (contType == ControllerType.Player)
				return true;
			return false;
		}
	}

	/// <summary>
	/// Looks up the zone from the current position and stores whatever the lookup returns,
	/// including -1.
	/// </summary>
	public void RenewBattleZoneIndex()
	{
		int value = DungeonMonsterSpawnDataHelper.Instance.GetBattleZoneIndexFromPosition(cachedTran.position);
		battleZoneIndex = value;
	}

	/// <summary>
	/// Caches the last saved start zone, so a zone the unit is already in is not re-sent.
	/// </summary>
	private short startZoneIndex = -1;
	public bool RenewStartZoneIndexWhenMoving
	{
		get
		{
			if (contType == ControllerType.Player && IsNetworkMine)
				return true;
			return false;
		}
	}

	/// <summary>
	/// Only the locally owned unit runs this, and a result of -1 (no zone) is ignored. When the
	/// per-dungeon PlayerPrefs value differs, the new value is saved, sent as a short under key
	/// "1", and a localized notice is shown. If the stored value already matches, the cache is not
	/// updated, so the check repeats on each call.
	/// </summary>
	public void RenewStartZoneIndex()
	{
		if (IsNetworkMine == false)
			return;

		short value = DungeonMonsterSpawnDataHelper.Instance.GetStartZoneIndexFromPosition(cachedTran.position);
		if (value != -1 && startZoneIndex != value)
		{
			if (PlayerPrefs.GetInt(string.Format("OPENWORLD_START_SPAWN_{0}", Globals.openWorldDungeonIndex)) != value)
			{
				PlayerPrefs.SetInt(string.Format("OPENWORLD_START_SPAWN_{0}", Globals.openWorldDungeonIndex), value);
				SFSObject sfsObject = SFSObject.NewInstance();
				sfsObject.PutShort("1", value);
				Protocol.DungeonRoomChangeHeroSpawn.Send(sfsObject, 0);

				string message = string.Format(LocalizationData.Instance.GetWord(85336), Extensions.GetOpenworldName());
				BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(message);

				startZoneIndex = value;
			}
		}
	}

	/// <summary>
	/// Set by BaseInit, defaulting to 1.6.
	/// </summary>
	private float curScale = 1.60F;

	public virtual ComboInfo GetComboInfo()
	{
		return null;
	}

	/// <summary>
	/// Checks direct children only and recycles each one that carries a SkillHelper.
	/// </summary>
	public void RemoveOnChildEffect()
	{
		SkillHelper sHelper = null;
		for (int i = 0; i < cachedTran.childCount; i++)
		{
			sHelper = cachedTran.GetChild(i).GetComponent<SkillHelper>();
			if(sHelper != null)
			{
				sHelper.gameObject.Recycle();
			}
		}
	}

	/// <summary>
	/// Scales the agent radius by the x scale. For example, 0.5 * 1.6 gives 0.8, and in open world
	/// 0.01 * 1.6 gives 0.016.
	/// </summary>
	public float GetRadius()
	{
		return navAgent.radius * cachedTran.localScale.x;
	}

	public bool IsNetworkMine { get; set; }
	public bool AttackCancel { get; set; }
	public bool IsMultiDungeonAction { get; private set; }

	/// <summary>
	/// Sets ownership only for the combinations listed below; any other dungeon type leaves
	/// IsNetworkMine unchanged. In Siege and open world, players must be PlayerControllers, because
	/// the cast result is used directly.
	/// </summary>
	protected void Init_MultiDungeon()
	{
		// 아군인지 판단
		E_InGameType type = NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType;
		if (contType == ControllerType.Player)
		{
			if (type == E_InGameType.PVPFriendly)
			{
				IsNetworkMine = (allyType == AllyType.Ally);
			}

			if (type == E_InGameType.Siege)
			{
				PlayerController pc = this as PlayerController;
				IsNetworkMine = (pc.hero.isNetworkMine);
			}

			if(type == E_InGameType.OpenWorld)
			{
				PlayerController pc = this as PlayerController;
				IsNetworkMine = (pc.hero.isNetworkMine);
			}
		}
		else if (contType == ControllerType.Monster)
		{
			if (type == E_InGameType.Siege)
			{
				IsNetworkMine = false;
			}
		}
	}

	/// <summary>
	/// Type 0 means heal; every other value is applied as normal damage without an effect.
	/// </summary>
	public void ApplyDotDamageInMultiDungeon(byte type, int damage)
	{
		// 0 : Heal
		if (type == 0)
		{
			ApplyHeal(damage, false);
		}
		else
		{
			GetDamageCont().ApplyDamage(damage, DamageType.Nomal, false, null);
		}
	}
	
	public void ApplyAssitSkillInMultiDungeon(Status s, AssistSkillInfo asi)
	{
		if (isActiveAndEnabled)
		{
			StartCoroutine(C_ApplyAssistSkillInMultiDungeon(s, asi));
		}
	}

	/// <summary>
	/// Waits the skill's collider delay so the effect lines up with the hit timing, then uses the
	/// same dispatch as local skills.
	/// </summary>
	IEnumerator C_ApplyAssistSkillInMultiDungeon(Status s, AssistSkillInfo asi)
	{
		yield return new WaitForSeconds(asi.colliderDelay);

		ApplyAssistSkill(s, asi);
	}

	/// <summary>
	/// Always false in a multi-dungeon. Elsewhere, monsters are always checked, players only when
	/// they are enemies, and other types never.
	/// </summary>
	public bool IsDamageCheck
	{
		get
		{
			if (Globals.IsMultiDungeon)
				return false;
			if (contType == ControllerType.Monster)
				return true;
			else if (contType == ControllerType.Player)
			{
				return allyType == AllyType.Enemy;
			}
			return false;
		}
	}

	/// <summary>
	/// Resolved on first read and cached; types other than monster and coin resolve to 0.
	/// </summary>
	private int monsterId
	{
		get
		{
			if (_monsterId == -1)
			{
				if (contType == ControllerType.Monster || contType == ControllerType.Coin)
				{
					MonsterController m = this as MonsterController;
					_monsterId = m.monster.index;
				}
				else
				{
					_monsterId = 0;
				}
			}
			return _monsterId;
		}
	}

	// 멀티던전에서 M_ReqDamageCheck protocol 보내기 위함
	private int playerId
	{
		// The team list is chosen by the first matching setting flag, and the hero's NetID is
		// looked up in it. For example, the list {10, 42, 7} with NetID 42 gives 1. If there is no
		// match, the value stays -1 and the scan repeats on each read.
		get
		{
			if (_playerId == -1)
			{
				int[] eliteSet;

				if (Extensions.IsBattleHeroSetting)
					eliteSet = GameDataManager.Instance.userInfo.GetTeamInfo(2).EquipHeroList;
				else if (Extensions.IsFiveHeroSetting)
					eliteSet = GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList;
				else if (Extensions.IsOccupationSetting)
					eliteSet = HeroOccupationDataHelper.Instance.GetCurHeroOccupationSet().heros;
				else
					eliteSet = GameDataManager.Instance.userInfo.GetTeamInfo().EquipHeroList;

				PlayerController pc = (this as PlayerController);
				int netId = (int)pc.hero.NetID;
				for (int i = 0; i < eliteSet.Length; i++)
				{
					if (netId == eliteSet[i])
					{
						_playerId = i;
						break;
					}
				}
			}
			return _playerId;
		}
	}
	/// <summary>
	/// Monsters and coins report their monster index, players their team slot, and any other type
	/// 0.
	/// </summary>
	public int DamageCheckId
	{
		get
		{
			if (contType == ControllerType.Monster || contType == ControllerType.Coin)
				return monsterId;
			
			if (contType == ControllerType.Pet)
				return 5; // pet 일 경우 영웅 id도 몬스터 id도 아니므로 직접 서버 protocol key 값을 넣어줌 

			if (contType == ControllerType.Player)
				return playerId;
			return 0;
		}
	}

	/// <summary>
	/// -1 means not yet resolved and triggers the lazy lookups above.
	/// </summary>
	private int _playerId = -1;
	private int _monsterId = -1;

	/// <summary>
	/// Truncates the monster's FinalHp to int; it is 0 for non-monster types.
	/// </summary>
	public int monsterMaxHp
	{
		get
		{
			if (contType == ControllerType.Monster || contType == ControllerType.Coin)
			{
				MonsterController m = this as MonsterController;
				return (int)m.monster.FinalHp;
			}
			return 0;
		}
	}
}
