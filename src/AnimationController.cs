/*
 * Drives the legacy Animation component for a character. It turns requests such as idle, run,
 * damage, attack, skill, clear and fishing into cross-fades or plays of named clips from
 * Globals.Animation. Awake caches the sibling IAnimatable, Animation and BaseController, whose
 * death, debuff, controller-type and sandbag state gate most requests. Each request stores its
 * clip type in curAnimType through AnimationChange. Idle, run, die, damage, sleep, town sleep,
 * stop, charge and fishing idle skip a repeat of the same type, while attacks, skills and clear
 * replay regardless. Several coroutines wait one clip length before returning to idle or looping,
 * and FishingEnd stops all of them first.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animation))]
public class AnimationController : MonoBehaviour
{
	/// <summary>
	/// Supplies the debuff state and controller type read by the gates below.
	/// </summary>
	IAnimatable cont;
	Animation anim;
	BaseController baseCont;

	/// <summary>
	/// Last requested clip type. It is the only record used to skip repeats, and IsClearAni and the
	/// fishing coroutines read it.
	/// </summary>
	AnimationClipType curAnimType;

	bool clearMark = false;

	void Awake()
	{
		cont = GetComponent<IAnimatable>();
		anim = GetComponent<Animation>();
		baseCont = GetComponent<BaseController>();
	}
	#region AnimationChange
	/// <summary>
	/// Returns false and leaves the state alone when nextType equals curAnimType; otherwise it
	/// stores nextType and returns true. Callers that ignore the result still overwrite the state.
	/// </summary>
	bool AnimationChange(AnimationClipType nextType)
	{
		// 현재 내가 가진 타입과 바꾸고자 하는 타입이 동일하다
		// 애니메이션 전환 필요없다
		if (curAnimType == nextType)
			return false;

		// 현재 타입 저장
		curAnimType = nextType;
		return true;
	}
	#endregion

	public void PlayAnimation_Idle(bool instantly = false)
	{
		// Dead, debuffed or clear-marked characters keep their current clip, and curAnimType is
		// left unchanged.
		if (baseCont.IsDie || cont.GetCurrentDebuffType() != DebuffType.None || clearMark)
			return;

		// Sandbags return before AnimationChange, so the recorded type does not become Idle.
		if (baseCont.activeSandbag)
		{
			return;
		}

		// For example, after two Idle calls in a row only the first cross-fades. A later
		// instantly=true call also returns here while the type is still Idle.
		if (!AnimationChange(AnimationClipType.Idle))
			return;

		if (instantly)
		{
			anim.CrossFade(Globals.Animation.IDLE_ANIM_NAME, 0.0f);
		}
		else
		{
			anim.CrossFade(Globals.Animation.IDLE_ANIM_NAME, 0.3f);
		}
		// Leaving any action for idle switches the skill collider off; run does the same.
		baseCont.DeactiveSkillCollider();
	}

	public void PlayAnimation_Run()
	{
		if (baseCont.IsDie || clearMark)
			return;

		if (baseCont.activeSandbag)
		{
			return;
		}

		if (!AnimationChange(AnimationClipType.Run))
			return;

		anim.CrossFade(Globals.Animation.RUN_ANIM_NAME, 0.0f);
		baseCont.DeactiveSkillCollider();

	}

	public void PlayAnimation_Die()
	{
		// Coins never record or play a death.
		if (cont.GetControllerType() == ControllerType.Coin)
		{
			return;
		}

		if (!AnimationChange(AnimationClipType.Die))
			return;

		// Die has no dead check and uses Play, which snaps to the clip without blending.
		anim.Play(Globals.Animation.DIE_ANIM_NAME);
	}

	public void PlayAnimation_Damage()
	{
		if (baseCont.IsDie || cont.GetCurrentDebuffType() != DebuffType.None)
			return;

		// Players, coins and bosses for which IsUndebuffBoss is true never enter the damage state.
		if (cont.GetControllerType() == ControllerType.Player || cont.GetControllerType() == ControllerType.Coin)
			return;

		if (baseCont.IsUndebuffBoss())
			return;

		if (!AnimationChange(AnimationClipType.Damage))
			return;

		// The second damage clip is optional. When it is present, the int overload Random.Range(0,
		// 2) returns 0 or 1, giving each clip an equal chance.
		if (anim.GetClip(Globals.Animation.DAMAGE_ANIM_NAME2) != null)
		{
			switch (Random.Range(0, 2))
			{
				case 0:
					anim.CrossFade(Globals.Animation.DAMAGE_ANIM_NAME, 0.0f);
					break;
				case 1:
					anim.CrossFade(Globals.Animation.DAMAGE_ANIM_NAME2, 0.0f);
					break;
			}
		}
		else
		{
			anim.CrossFade(Globals.Animation.DAMAGE_ANIM_NAME, 0.0f);
		}

	}

	/// <summary>
	/// Returns the clip length in seconds at normal speed, ignoring any speed set on the state.
	/// </summary>
	public float GetClearAnimationDuration()
	{
		return anim[Globals.Animation.CLEAR_ANIM_NAME].clip.length;
	}

	/// <summary>
	/// Unscaled length, so a speed written by PlayAnimation_Attack or
	/// ChangeAttackAnimationSpeedType does not shorten the Attack3 wait.
	/// </summary>
	public float GetAttack3AnimationDuration()
	{
		return  anim[Globals.Animation.ATTACK3_ANIM_NAME].clip.length;
	}

	public bool IsClearAni()
	{
		return curAnimType == AnimationClipType.Clear;
	}


    /// <summary>
    /// Records Clear even when it is already recorded, then plays regardless. With _clearMark the
    /// clear-then-idle cycle repeats in CPlayAnimation_Clear; otherwise Clear plays once with a 0.3
    /// s blend.
    /// </summary>
    public void PlayAnimation_Clear(bool _clearMark = true, bool isIdleBack= false)
    {
        if (baseCont.IsDie)
            return;

        AnimationChange(AnimationClipType.Clear);

        if (_clearMark)
        {
            StartCoroutine(CPlayAnimation_Clear());
        }
        else
        {
            anim[Globals.Animation.CLEAR_ANIM_NAME].wrapMode = WrapMode.Once;
            anim.CrossFade(Globals.Animation.CLEAR_ANIM_NAME, 0.3f);
        }	    
	    // Idle is queued behind clear. One clear length later PlayAnimation_Idle runs so the
	    // recorded type becomes Idle, subject to Idle's own gates.
	    if(isIdleBack)
	    {
	        anim.CrossFadeQueued(Globals.Animation.IDLE_ANIM_NAME, 0.3f);
            StartCoroutine(C_PlayAnimation_Clear_IdleBack());
        }

    }

    /// <summary>
    /// Bypasses the dead check and records the Attack3 state; idle is restored after one clip length through
    /// Idle(true).
    /// </summary>
    public void PlayAnimation_Attack3()
    {
        AnimationChange(AnimationClipType.Attack3);
        anim.CrossFade(Globals.Animation.ATTACK3_ANIM_NAME, 0f);
        StartCoroutine(C_PlayAnimation_Attack3());
    }

    IEnumerator C_PlayAnimation_Attack3()
    {
        yield return new WaitForSeconds(GetAttack3AnimationDuration());
        // instantly=true snaps to idle, but a dead or debuffed character stays on its clip because
        // Idle's gates still apply.
        PlayAnimation_Idle(true);
    }
    
    IEnumerator C_PlayAnimation_Clear_IdleBack()
    {
        yield return new WaitForSeconds(GetClearAnimationDuration());
        PlayAnimation_Idle();
    }


    /// <summary>
    /// Repeats until StopAllCoroutines runs, as in PlayAnimation_FishingEnd. Each pass waits a
    /// frame, fades to Clear, queues Idle, then waits one clear length plus one idle length. For
    /// example, a 2 s clear and a 1 s idle restart every 3 s plus a frame.
    /// </summary>
    IEnumerator CPlayAnimation_Clear()
    {
        // Once lets the clear stop so the queued idle can take over.
        anim[Globals.Animation.CLEAR_ANIM_NAME].wrapMode = WrapMode.Once;
        var clearTime = anim.GetClip(Globals.Animation.CLEAR_ANIM_NAME).length;
        var idleTime = anim.GetClip(Globals.Animation.IDLE_ANIM_NAME).length;

        while (true)
        {
            yield return null;
            anim.CrossFade(Globals.Animation.CLEAR_ANIM_NAME, 0.3f);
            anim.CrossFadeQueued(Globals.Animation.IDLE_ANIM_NAME, 0.3f);
            yield return new WaitForSeconds(clearTime);
            yield return new WaitForSeconds(idleTime);
        }
    }
    
	public void PlayAnimation_Sleep()
	{
		if (baseCont.IsDie)
			return;

		if (!AnimationChange(AnimationClipType.Sleep))
			return;

		anim.CrossFade(Globals.Animation.SLEEP_ANIM_NAME, 0.0f);
	}

	/// <summary>
	/// Unlike Sleep, there is no dead check here.
	/// </summary>
	public void PlayAnimation_TownSleep()
	{
		if (!AnimationChange(AnimationClipType.TownSleep))
			return;

		anim.CrossFade(Globals.Animation.TOWN_SLEEP_ANIM_NAME, 0.0f);
	}

	public void PlayAnimation_Stop()
	{
		if (baseCont.IsDie)
			return;

		// Playback halts before the repeat check, so a repeated Stop request still freezes the
		// character but does not replay the stop clip.
		anim.Stop();

		if (!AnimationChange(AnimationClipType.Stop))
			return;

		anim.CrossFade(Globals.Animation.STOP_ANIM_NAME, 0.0f);
	}

	public void PlayAnimation_Charge()
	{
		if (baseCont.IsDie)
			return;

		if (!AnimationChange(AnimationClipType.Charge))
			return;

		// The charge clip is optional; without it the type is still recorded as Charge but nothing
		// plays.
		if (anim.GetClip(Globals.Animation.CHARGE_ANIM_NAME) != null)
		{
			anim.CrossFade(Globals.Animation.CHARGE_ANIM_NAME, 0.2f);
		}
	}


	/// <summary>
	/// _number is zero-based, with 0 to 2 mapping to attacks 1 to 3. Other values only stop
	/// playback. The speed stays on the state, replacing any ratio from
	/// ChangeAttackAnimationSpeedType without updating its cached type.
	/// </summary>
	public void PlayAnimation_Attack(int _number, float speed = 1f)
	{
		if (baseCont.IsDie)
			return;

		anim.Stop();


		switch (_number)
		{
			case 0:
				{
					var _type = AnimationClipType.Attack1;
					AnimationChange(_type);
					anim[Globals.Animation.ATTACK1_ANIM_NAME].speed = speed;
					anim.CrossFade(Globals.Animation.ATTACK1_ANIM_NAME, 0.2f);

				}
				break;
			case 1:
				{
					var _type = AnimationClipType.Attack2;
					AnimationChange(_type);
					anim[Globals.Animation.ATTACK2_ANIM_NAME].speed = speed;
					anim.CrossFade(Globals.Animation.ATTACK2_ANIM_NAME, 0.2f);

				}
				break;
			case 2:
				{
					var _type = AnimationClipType.Attack3;
					AnimationChange(_type);
					anim[Globals.Animation.ATTACK3_ANIM_NAME].speed = speed;
					anim.CrossFade(Globals.Animation.ATTACK3_ANIM_NAME, 0.2f);

				}
				break;
		}


	}

	public void PlayAnimation_Combo(ComboInfo info)
	{
		if (baseCont.IsDie)
		{
			return;
		}

		StartCoroutine(C_PlayAnimation_Combo(info));
	}

	/// <summary>
	/// Indices here are one-based, unlike PlayAnimation_Attack; any value other than 1 to 3 yields
	/// an empty string.
	/// </summary>
	private string GetComboName(int type)
	{
		switch (type)
		{
			case 1: return Globals.Animation.ATTACK1_ANIM_NAME;
			case 2: return Globals.Animation.ATTACK2_ANIM_NAME;
			case 3: return Globals.Animation.ATTACK3_ANIM_NAME;
		}
		return string.Empty;
	}

	/// <summary>
	/// Cycles attack clips 1, 2, 3, 1, ... per input. Speeds are applied as given, fractions
	/// included. Example: a 1.2 s clip at speed 2
	/// waits 0.6 s.
	/// </summary>
	IEnumerator C_PlayAnimation_Combo(ComboInfo info)
	{
		// info.speeds needs at least as many entries as info.inputs, because both are indexed by
		// i.
		for (int i = 0; i < info.inputs.Length; i++)
		{
			float inv = 1f / info.speeds[i];
			int index = (i % 3) + 1;
			AnimationState state = anim[GetComboName(index)];
			state.speed = info.speeds[i];
			// Stop then Play restarts each clip from its start with no blend. Combos never update
			// curAnimType.
			anim.Stop();
			anim.Play(state.name);
			yield return new WaitForSeconds(state.length * inv);
		}
	}

	/// <summary>
	/// bossSkill takes priority over _number. Skills 0 to 6 are zero-based and other numbers do
	/// nothing. The type is recorded and replayed even when it is unchanged.
	/// </summary>
	public void PlayAnimation_Skill(int _number, bool bossSkill = false)
	{
		if (baseCont.IsDie)
			return;

		if (bossSkill)
		{
			var _type = AnimationClipType.BossSkill;
			AnimationChange(_type);
			anim.CrossFade(Globals.Animation.BOSSSKILL_ANIM_NAME, 0.2f);
			return;
		}


		switch (_number)
		{
			case 0:
				{
					var _type = AnimationClipType.Skill1;
					AnimationChange(_type);
					anim.CrossFade(Globals.Animation.SKILL1_ANIM_NAME, 0.2f);

				}
				break;
			case 1:
				{
					var _type = AnimationClipType.Skill2;
					AnimationChange(_type);
					anim.CrossFade(Globals.Animation.SKILL2_ANIM_NAME, 0.2f);

				}
				break;
			case 2:
				{
					var _type = AnimationClipType.Skill3;
					AnimationChange(_type);
					anim.CrossFade(Globals.Animation.SKILL3_ANIM_NAME, 0.2f);

				}
				break;
			case 3:
				{
					var _type = AnimationClipType.Skill4;
					AnimationChange(_type);
					anim.CrossFade(Globals.Animation.SKILL4_ANIM_NAME, 0.2f);

				}
				break;
			case 4:
				{
					var _type = AnimationClipType.Skill5;
					AnimationChange(_type);
					anim.CrossFade(Globals.Animation.SKILL5_ANIM_NAME, 0.2f);

				}
				break;
			case 5:
				{
					var _type = AnimationClipType.Skill6;
					AnimationChange(_type);
					anim.CrossFade(Globals.Animation.SKILL6_ANIM_NAME, 0.2f);

				}
				break;
			case 6:
				{
					var _type = AnimationClipType.Skill7;
					AnimationChange(_type);
					anim.CrossFade(Globals.Animation.SKILL7_ANIM_NAME, 0.2f);
				}
				break;
		}




	}

	/// <summary>
	/// Specials 0 to 3 are zero-based; other numbers do nothing.
	/// </summary>
	public void PlayAnimation_SpecialAttack(int _number)
	{
		if (baseCont.IsDie)
			return;

		switch (_number)
		{
			case 0:
				{
					var _type = AnimationClipType.Special1;
					AnimationChange(_type);
					anim.CrossFade(Globals.Animation.SPECIAL1_ANIM_NAME, 0.2f);

				}
				break;
			case 1:
				{
					var _type = AnimationClipType.Special2;
					AnimationChange(_type);
					anim.CrossFade(Globals.Animation.SPECIAL2_ANIM_NAME, 0.2f);

				}
				break;
			case 2:
				{
					var _type = AnimationClipType.Special3;
					AnimationChange(_type);
					anim.CrossFade(Globals.Animation.SPECIAL3_ANIM_NAME, 0.2f);

				}
				break;
			case 3:
				{
					var _type = AnimationClipType.Special4;
					AnimationChange(_type);
					anim.CrossFade(Globals.Animation.SPECIAL4_ANIM_NAME, 0.2f);
				}
				break;
		}

	}

	/// <summary>
	/// curAnimType is kept, so a following request of the same gated type is still skipped and
	/// nothing replays.
	/// </summary>
	public void StopAnimation()
	{
		anim.Stop();
	}

	/// <summary>
	/// Starts at the enum's default value, so a first call with that value returns early without
	/// writing any speed.
	/// </summary>
	AttackAnimationSpeedType currentAttackAnimationSpeedType;
	public void ChangeAttackAnimationSpeedType(AttackAnimationSpeedType _type)
	{
		if (currentAttackAnimationSpeedType == _type)
			return;

		currentAttackAnimationSpeedType = _type;

		// Normal and unknown values give 1.0 and Half gives 0.5, shared by all three attack
		// states. For example, Half makes a 1.2 s attack take 2.4 s.
		var ratio = GetRatioForAttackAnimationSpeedType(_type);
		anim[Globals.Animation.ATTACK1_ANIM_NAME].speed = ratio;
		anim[Globals.Animation.ATTACK2_ANIM_NAME].speed = ratio;
		anim[Globals.Animation.ATTACK3_ANIM_NAME].speed = ratio;
	}

	float GetRatioForAttackAnimationSpeedType(AttackAnimationSpeedType _type)
	{
		switch (_type)
		{
			case AttackAnimationSpeedType.Normal: return 1.0f;
			case AttackAnimationSpeedType.Half: return 0.5f;
			default: return 1.0f;
		}
	}

	public void PlayAnimation_FishingIdle()
	{
		if (!AnimationChange(AnimationClipType.FishingIdle))
			return;

		anim.CrossFade(Globals.Animation.FISHING_IDLE_ANIM_NAME, 0.0f);
	}

	/// <summary>
	/// Runs without a repeat check: the coroutine records FishingStart and plays it every time.
	/// </summary>
	public void PlayAnimation_FishingStart()
	{
		StartCoroutine(C_FishingStart());
	}

	IEnumerator C_FishingStart()
	{
		var clearTime = anim.GetClip(Globals.Animation.FISHING_START_ANIM_NAME).length;
		AnimationChange(AnimationClipType.FishingStart);
		anim.CrossFade(Globals.Animation.FISHING_START_ANIM_NAME, 0.0f);

		yield return new WaitForSeconds(clearTime);

		// Moves on to fishing idle only if no other request changed the recorded type during the
		// wait.
		if (curAnimType == AnimationClipType.FishingStart)
		{
			AnimationChange(AnimationClipType.FishingIdle);
			anim.CrossFade(Globals.Animation.FISHING_IDLE_ANIM_NAME, 0.2f);
		}
	}

	public void PlayAnimation_FishingEnd()
	{
		// Cancels every coroutine on this component, including the clear loop, the pending idle
		// returns and any fishing start still waiting.
		StopAllCoroutines();
		StartCoroutine(C_FishingEnd());
	}

	IEnumerator C_FishingEnd()
	{
		var clearTime = anim.GetClip(Globals.Animation.FISHING_END_ANIM_NAME).length;
		AnimationChange(AnimationClipType.FishingEnd);
		anim.CrossFade(Globals.Animation.FISHING_END_ANIM_NAME, 0.0f);

		yield return new WaitForSeconds(clearTime);

		// Unless another request intervened, the end clip leads back into the start sequence and
		// then to fishing idle.
		if (curAnimType == AnimationClipType.FishingEnd)
		{
			StartCoroutine(C_FishingStart());
		}
	}

	/// <summary>
	/// Appear plays once with idle queued behind it, without touching curAnimType or any gate.
	/// </summary>
	public void PlayAnimation_Appear()
	{
		anim.Play(Globals.Animation.APPEAR_ANIM_NAME);
		anim.PlayQueued(Globals.Animation.IDLE_ANIM_NAME);
	}
}
