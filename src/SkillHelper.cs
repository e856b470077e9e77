/*
 * Runs one pooled skill instance. PlaySkill stores a SkillDataHelper, looks up the skill, sets up
 * movement and the damage collider for attack skills, and then starts two coroutines. One shows
 * the effect after effectDelay; the other stops the skill after duration. Update moves the object
 * only while the effect is shown. Projectiles travel at a fixed velocity, while move-attacks glide
 * toward a random nearby point that is rerolled about every second. StopSkill halts both
 * coroutines, hides the effect, resets its layers and returns the component to the object pool, so
 * the same instance can later be played again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Script.Data;

public class SkillHelper : MonoBehaviour {

	private SkillInfo skill;
	private AttackSkillInfo attackSkill;
	private AssistSkillInfo assistSkill;

	private SkillDataHelper sdh;
	private Transform cachedTran;

	private GameObject effectObj;

	private DamageCollider damageCol;

	private Vector3 velocity = Vector3.zero;
	
	private bool isShow;

	private Vector3 moveAttackDest = Vector3.zero;
	private float moveAttackTimer;

	private IEnumerator showEffectIenum;
	private IEnumerator removeEffectIenum;

	private void Awake() {
		cachedTran = transform;
		// A child named EffectObject must exist. If Find returns null, dereferencing gameObject
		// throws.
		effectObj = cachedTran.Find("EffectObject").gameObject;
	}

	private void Update() {
		if (isShow == false)
			return;

		// The projectile velocity comes from InitAttackSkill and is fixed for the life of the
		// cast.
		if (skill.skillType == SkillType.Attack || skill.skillType == SkillType.Combo) {
			if (attackSkill.attackSkillType == AttackSkillType.Projectile && attackSkill.speed > 0)
				cachedTran.position += velocity * Time.deltaTime;
		}

		// After more than one second of gliding, the destination is rerolled and the timer is
		// reset. Otherwise the Lerp covers deltaTime*speed of the remaining gap each frame; for
		// example, speed 2 at 60 fps covers about 3.3%.
		if (skill.skillType == SkillType.Attack && attackSkill.attackSkillType == AttackSkillType.MoveAttack && attackSkill.speed > 0) {
			if (moveAttackTimer > 1)
				SetMoveAttackDestination();
			else {
				moveAttackTimer += Time.deltaTime;
				cachedTran.position = Vector3.Lerp(cachedTran.position, moveAttackDest, Time.deltaTime * attackSkill.speed);
			}
		}
	}

	/// <summary>
	/// Picks a point up to 10 units away on x and z from the current position, keeping the same
	/// height.
	/// </summary>
	private void SetMoveAttackDestination() {
		moveAttackTimer = 0;

		Vector3 range = Vector3.zero;
		range.x = Random.Range(-10f, 10f);
		range.z = Random.Range(-10f, 10f);

		moveAttackDest = cachedTran.position + range; 
	}

	public int GetHeroIndex() {
		return sdh.cont.GetPlayerIndex();
	}

	public SkillInfo GetSkill() {
		return this.skill;
	}

	public bool IsSkill {
		get { return sdh.isSkill; }
	}

	public AttackSkillInfo GetAttackSkill() {
		return attackSkill;
	}

	public AssistSkillInfo GetAssistSkill() {
		return assistSkill;
	}

	public void PlaySkill(SkillDataHelper sdh) {
		this.sdh = sdh;

		skill = SkillDataManager.Instance.GetSkill(sdh.skillIndex, 1);

		InitSkill();

		// The enumerators are kept so that StopSkill can stop these two coroutines specifically.
		showEffectIenum = ShowEffect();
		removeEffectIenum = RemoveSkill();

		StartCoroutine(showEffectIenum);
		StartCoroutine(removeEffectIenum);

		// In a multi dungeon, only projectiles start the damage collider, at rate 1. Elsewhere,
		// skills and projectiles use rate 1 and plain attacks use the caster's attack speed.
		// damageCol is set only for Attack and Combo skills.
		if (skill.skillType == SkillType.Attack || skill.skillType == SkillType.Combo) {
			if (Globals.IsMultiDungeon) {
				if (skill.attackSkillType == AttackSkillType.Projectile)
					damageCol.PlayDamageCollider(1);
			} else {
				if (sdh.isSkill || skill.attackSkillType == AttackSkillType.Projectile)
					damageCol.PlayDamageCollider(1);
				else
					damageCol.PlayDamageCollider(sdh.attackSpeed);	
			}
        }
	}

    private void OnDestroy() {
        StopAllCoroutines();
    }

    public void StopSkill() {
		// StopSkill can be reached from RemoveSkill, from CollisionCallback or from outside. It
		// stops both coroutines, including the one that may be calling it.
		if (showEffectIenum != null)
			StopCoroutine(showEffectIenum);

		if (removeEffectIenum != null)
			StopCoroutine(removeEffectIenum);

		// skill is dereferenced here, so StopSkill needs a prior PlaySkill.
		if (skill.skillType == SkillType.Attack || skill.skillType == SkillType.Combo) {
			damageCol.StopDamageCollider();
		}

		this.isShow = false;
		ChangeEffectLayer(false);
        if (effectObj != null)
            effectObj.SetActive(false);

		// The instance is recycled only after it is hidden and its layers are reset, so a reused
		// instance starts invisible.
		ObjectPoolExtensions.Recycle<SkillHelper>(this);
	}

	public void CollisionCallback() {
		// A non-repeating projectile ends on its first hit. Other attacks keep running until the
		// duration timer in RemoveSkill fires.
		if (attackSkill.attackSkillType == AttackSkillType.Projectile && attackSkill.repeatType != RepeatType.Repeat) {
			StopSkill();
		}
	}

	private IEnumerator ShowEffect() {
		// Until this delay ends, isShow stays false, so Update neither moves the object nor
		// changes its state.
		yield return new WaitForSeconds(skill.effectDelay);
		this.isShow = true;
        if (effectObj != null) {
            effectObj.SetActive(true);

            Transform tran = effectObj.transform;
            for (int i = 0; i < tran.childCount; ++i) {
                // Each direct child that has an EffectDeactive has its Init called every time the
                // effect is shown.
                EffectDeactive ed = tran.GetChild(i).GetComponent<EffectDeactive>();
                if (ed != null)
                    ed.Init();
            }
        }
    }

	private IEnumerator RemoveSkill() {
		yield return new WaitForSeconds(skill.duration);
		StopSkill();
	}

	private void InitSkill() {
		// Attack and Combo share the same setup. Any other type leaves attackSkill and assistSkill
		// holding whatever they had before.
		switch (skill.skillType) {
			case SkillType.Attack:
				this.attackSkill = skill as AttackSkillInfo;
				InitAttackSkill();
				break;

			case SkillType.Combo:
				this.attackSkill = skill as AttackSkillInfo;
				InitAttackSkill();				
				break;
			
			case SkillType.Assist:
				this.assistSkill = skill as AssistSkillInfo;
				InitAssistSkill();
				break;
		}
	}

	private void InitAttackSkill() {
		// A child named DamageCollider must exist on this instance.
		damageCol = cachedTran.Find("DamageCollider").GetComponent<DamageCollider>();

		if (attackSkill.attackSkillType == AttackSkillType.Projectile) {
			// Boss-line projectiles fly along the supplied direction. All others fly along the
			// source transform's forward vector as it is at cast time.
			if (sdh.isBossLine)
                velocity = sdh.bossLineDir * attackSkill.speed;
			else
				velocity = sdh.sourceTran.forward * attackSkill.speed;
		} else if (attackSkill.attackSkillType == AttackSkillType.MoveAttack) {
			SetMoveAttackDestination();
		}

		// CollisionCallback is handed to the collider so that a hit can end a projectile early.
		damageCol.InitDamageInfo(GetCont(), GetAttackSkill(), CollisionCallback);
	}

	private void InitAssistSkill() {

	}

	public void ChangeEffectLayer(bool isFocus) {
		if (effectObj != null)
			ChangeEffectLayer2(effectObj.transform, isFocus);
	}

	/// <summary>
	/// Recursively sets the layer on this transform and every descendant: FOCUS when isFocus is
	/// true, DEFAULT otherwise.
	/// </summary>
	private void ChangeEffectLayer2(Transform tran, bool isFocus) {
		if (isFocus)
			tran.gameObject.layer = Globals.Layer.FOCUS;
		else
			tran.gameObject.layer = Globals.Layer.DEFAULT;

		for (int i = 0; i < tran.childCount; ++i) {
			ChangeEffectLayer2(tran.GetChild(i), isFocus);
		}
	}

    public Transform GetSourceTran() {
        return sdh.sourceTran;
    }

	public Status GetStatus() {
		return sdh.cont.GetStatus();
	}

	public BaseController GetCont() {
		return sdh.cont;
	}
}
