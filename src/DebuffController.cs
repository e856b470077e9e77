/*
 * Runs the one active debuff on a unit: starting it, driving its per-frame movement or damage, and
 * ending it. InitDebuff must run first to cache the sibling components. StartDebuff records the
 * debuff, computes its end time and halts skills, animation, AI and navigation as the type needs;
 * Update then calls PlayDebuff each frame until the end time passes, when StopDebuff restores what
 * was halted and resets the type to None. Starting a debuff overwrites the current one without
 * running its stop logic. A lazily spawned helper object shows the type's visuals and is recycled
 * on Die.
 */
using Script.Data;
using UnityEngine;
using System.Collections;

public class DebuffController : MonoBehaviour
{
    IDebuffable cont;
    BaseController baseCont;

    Debuff curDebuff;
    /// <summary>
    /// None means no debuff; Update and StopDebuff return early on it.
    /// </summary>
    DebuffType curDebuffType;

    float debuffTimer = 0.0f;
    /// <summary>
    /// Progress counter reset in StartDebuff: a 0-to-1 lerp factor for knockback, and elapsed
    /// seconds or seconds toward the next tick for the other types.
    /// </summary>
    float dotDamageTimer = 0.0f;

    /// <summary>
    /// Per-second tick damage for bleeding, burn and poison; the raw debuff value for knockback and
    /// pull.
    /// </summary>
    float debuffValue = 0.0f;
    /// <summary>
    /// Target position for knockback and air bind; velocity per second for pull.
    /// </summary>
    Vector3 debuffVec = Vector3.zero;
    Vector3 initPos = Vector3.zero;

    DebuffHelper helper;

    /// <summary>
    /// Nothing runs in town or with no debuff. Past the end time a knockback waits 0.2 seconds more
    /// before stopping, and PlayDebuff is not called in that gap, so the unit stays where the lerp
    /// left it.
    /// </summary>
    void Update()
    {
        if (Globals.isTown == true)
            return;

        if (curDebuffType == DebuffType.None)
            return;

        if (Time.time > debuffTimer)
        {
            if (curDebuffType == DebuffType.KnockBack)
            {
                if (Time.time > debuffTimer + 0.2f)
                {
                    StopDebuff();
                }
            }
            else
            {
                StopDebuff();
            }
        }
        else
        {
            PlayDebuff();
        }
    }

    public DebuffType GetCurrentDebuffType()
    {
        return curDebuffType;
    }

    #region Action

    /// <summary>
    /// Ends the debuff and returns the helper; a later StartDebuff or SetActiveDebuffObject spawns
    /// a new one.
    /// </summary>
    public void Die()
    {
        StopDebuff();
        RemoveHelper();
    }

    #endregion
    /// <summary>
    /// Without a SceneManager instance it returns before caching, leaving both component fields
    /// unset.
    /// </summary>
    public void InitDebuff()
    {
        if (SceneManager.Instance == null)
            return;
        cont = GetComponent<IDebuffable>();
        baseCont = GetComponent<BaseController>();
    }

    /// <summary>
    /// Spawns the helper once and anchors it to this unit; without a debuff prefab the helper stays
    /// null and callers skip visuals.
    /// </summary>
    void CreateHelper()
    {
        if (helper == null)
        {
            if (SceneManager.Instance.debuffPrefab == null)
                return;

            GameObject go = SceneManager.Instance.debuffPrefab.Spawn(Vector3.zero);
            helper = go.GetComponent<DebuffHelper>();
            helper.SetAnchor(baseCont);
        }
    }

    void RemoveHelper()
    {
        if (helper != null)
        {
            helper.gameObject.Recycle();
            helper = null;
        }
    }

    /// <summary>
    /// 디버프 시작하기
    /// </summary>
    /// <param name="d">어떤 디버프인지</param>
    /// <param name="attacker">공격자 정보</param>
    public void StartDebuff(Debuff d,Status attacker, DamageCollider dc, Vector3 colliderPos = default(Vector3))
    {
        // Dead units ignore debuffs; the running skill is removed and all effects inactivated as
        // the new type is recorded.
        if (baseCont.IsDie)
            return;

        CreateHelper();

        cont.RemoveSkill();

        curDebuff = d;
        curDebuffType = d.type;

        SetActiveDebuffObject(curDebuffType, true);

        PlayDebuffAnimation(curDebuffType);
        baseCont.InactiveAllEffect();

        Status c = baseCont.GetStatus();
        float time = curDebuff.time;

        if (curDebuffType != DebuffType.KnockBack && curDebuffType != DebuffType.Jump && curDebuffType != DebuffType.Pull)
        {
            // Except for knockback, jump and pull, duration shrinks by truncated FinalAvoid times
            // a parameter times FinalDebuffReduction, floored at 0: e.g. 3 seconds, avoid 50,
            // parameter 0.02 and reduction 1 give 3 - 1 = 2 seconds.
            time = Mathf.Max(0, curDebuff.time - (int)c.FinalAvoid * (Script.Data.Enum.CalcParamType.DebuffTimeValue1.GetFloat() * c.FinalDebuffReduction));
        }
        
        debuffTimer = Time.time + time;


        

        dotDamageTimer = 0;

        if (baseCont.GetControllerType() == ControllerType.Hero)
        {
            BattleUIManager.Instance.battleWindow.InvalidateDebuff((baseCont as PlayerController), DebuffType.None);
        }

        baseCont.StartDebuff(curDebuffType);

        



        switch (curDebuffType)
        {
            // Knockback distance is value times time along the direction from the hit point to the
            // unit, flattened to the ground; in a multi dungeon colliderPos replaces the collider,
            // which is null there.
            case DebuffType.KnockBack:
                {
                    cont.StopFSM();
                    cont.StopMove();

                    debuffValue = curDebuff.value;
                    initPos = baseCont.cachedTran.position;

                    if (Globals.IsMultiDungeon)
                    {
                        debuffVec = (baseCont.cachedTran.position - colliderPos).normalized * curDebuff.value * curDebuff.time;
                    }
                    else
                    {
                        debuffVec = (baseCont.cachedTran.position - dc.Position).normalized * curDebuff.value * curDebuff.time;
                    }

                    debuffVec.y = 0;
                    debuffVec = baseCont.cachedTran.position + debuffVec;

                    UnityEngine.AI.NavMeshHit _navHit;
                    // When the ray stops early, the target is pulled back from the stop point by
                    // the unit's radius so it ends inside the mesh.
                    if (baseCont.navAgent.Raycast(debuffVec, out _navHit)) // true가 반환되면 NavMesh 경계에 막혔다는 뜻
                    {
                        Vector3 dir = (_navHit.position - baseCont.cachedTran.position).normalized * baseCont.GetRadius();
                        debuffVec = _navHit.position - dir;
                    }


                    // The agent is disabled so PlayDebuff can move the transform directly;
                    // StopDebuff enables it again.
                    baseCont.navAgent.enabled = false;
                    ChangeNavigationPriority(true);
                }
                break;
            case DebuffType.Pull:
                {
                    baseCont.navAgent.enabled = false;
                    ChangeNavigationPriority(true);

                    cont.StopFSM();
                    cont.StopMove();

                    debuffValue = curDebuff.value;


                    if (Globals.IsMultiDungeon)
                    {
                        // Velocity that covers the distance to the hit point in the debuff time,
                        // e.g. 6 units over 2 seconds moves 3 units per second.
                        debuffVec = (colliderPos - baseCont.cachedTran.position) / curDebuff.time;
                    }
                    else
                    {
                        debuffVec = (dc.Position - baseCont.cachedTran.position) / curDebuff.time;
                    }
                    debuffVec.y = 0;
                }
                break;
            case DebuffType.Jump:
                {
                    baseCont.navAgent.enabled = false;
                    ChangeNavigationPriority(true);

                    cont.StopFSM();
                    cont.StopMove();

                    // Coroutines cannot start on an inactive object, so the jump only plays while
                    // this component is active and enabled.
                    if (this.isActiveAndEnabled)
                    {
                        StartCoroutine(C_PlayJump());
                    }
                }
                break;
            case DebuffType.IceBind:
            case DebuffType.Petrification:
            case DebuffType.Sleep:
            case DebuffType.Stun:
                {
                    ChangeNavigationPriority(true);

                    cont.StopFSM();
                    cont.StopMove();
                }
                break;
            case DebuffType.AirBind:
                {
                    // Target is one unit above the start position; PlayDebuff eases toward it
                    // while spinning the unit.
                    debuffVec = baseCont.cachedTran.position + new Vector3(0, 1, 0);

                    ChangeNavigationPriority(true);

                    cont.StopFSM();
                    cont.StopMove();
                }
                break;
            case DebuffType.Bleeding:
            case DebuffType.Burn:
            case DebuffType.Poison:
                {
                    // Tick damage is fixed at start as value times the source's truncated
                    // FinalAtt, e.g. 0.1 of 250 gives 25 per tick.
                    debuffValue = curDebuff.value * (int)attacker.FinalAtt;
                }
                break;
            case DebuffType.LandBind:
                {
                    ChangeNavigationPriority(true);

                    cont.StopMove();
                }
                break;
            // Clears all buffs and every special state on this unit, but does not stop movement or
            // AI.
            case DebuffType.AntiBuff:
                {
                    BuffController buffCont = baseCont.GetBuffCont();

                    if (buffCont != null)
                    {
                        buffCont.StopAllBuff();
                    }

                    baseCont.StopProtect();
                    baseCont.StopSacrifice();
                    baseCont.StopAntiDebuff();
                    baseCont.StopSandbag();
                    baseCont.StopRecovery();
                }
                break;
        }

        InvalidateBuffIcon();
    }

    /// <summary>
    /// 디버프 종료
    /// </summary>
    public void StopDebuff()
    {
        // Returns at once with no debuff, so repeated calls do nothing. Displaced types re-enable
        // the agent and AI, holds restart AI, land bind restores navigation priority only, and
        // damage over time and AntiBuff need no restore.
        if (curDebuffType == DebuffType.None)
            return;

        switch (curDebuffType)
        {
            case DebuffType.Jump:
            case DebuffType.KnockBack:
            case DebuffType.Pull:
                {
                    baseCont.navAgent.enabled = true;
                    cont.StartFSM();
                    ChangeNavigationPriority(false);
                }
                break;
            case DebuffType.AirBind:
            case DebuffType.IceBind:

            case DebuffType.Petrification:
            case DebuffType.Sleep:
            case DebuffType.Stun:
                {

                    cont.StartFSM();
                    ChangeNavigationPriority(false);

                }
                break;
            case DebuffType.LandBind:
                {
                    ChangeNavigationPriority(false);
                }
                break;
        }

        SetActiveDebuffObject(curDebuffType, false);
        curDebuffType = DebuffType.None;

        if (baseCont.GetControllerType() == ControllerType.Hero)
        {
            BattleUIManager.Instance.battleWindow.InvalidateDebuff((baseCont as PlayerController), DebuffType.None);
        }


        AnimationController animCont = baseCont.GetAnimationCont();
        if (animCont != null)
        {
            animCont.PlayAnimation_Idle(false);
        }



        InvalidateBuffIcon();
    }

    void PlayDebuff()
    {
        if (curDebuffType == DebuffType.KnockBack)
        {
            // Knockback advances as a fraction of the debuff time, so the lerp reaches its target
            // when the time is used up: time 0.5 gains 2 per second.
            dotDamageTimer += Time.deltaTime / curDebuff.time;
        }
        else
        {
            dotDamageTimer += Time.deltaTime;
        }

        switch (curDebuffType)
        {
            case DebuffType.KnockBack:
                {
                    baseCont.cachedTran.position = Vector3.Lerp(initPos, debuffVec, dotDamageTimer);
                }
                break;
            case DebuffType.Pull:
                {
                    baseCont.cachedTran.position += debuffVec * Time.deltaTime;
                }
                break;
            case DebuffType.Bleeding:
            case DebuffType.Burn:
            case DebuffType.Poison:
                {
                    // Ticks once per accumulated second and keeps the remainder; in a multi
                    // dungeon ticks pass without applying damage.
                    if (dotDamageTimer >= 1)
                    {
                        dotDamageTimer -= 1;

                        if (!Globals.IsMultiDungeon)
                        {
                            cont.ApplyDamage(debuffValue, DamageType.Nomal, false);
                        }
                    }
                }
                break;
            case DebuffType.AirBind:
                {
                    // Lerping from the current position with a growing factor eases the rise; the
                    // factor clamps at 1, so after one second the unit sits on the target.
                    baseCont.cachedTran.position = Vector3.Lerp(baseCont.cachedTran.position, debuffVec, dotDamageTimer);

                    baseCont.cachedTran.Rotate(Vector3.up * Time.deltaTime * 100);
                }
                break;
        }
    }

    /// <summary>
    /// Held units get the immovable priority; on release heroes and monsters get their own priority
    /// back, and other controller types keep immovable.
    /// </summary>
    void ChangeNavigationPriority(bool _immovable)
    {
        if (_immovable)
        {
            cont.SetNavigationPriority(Globals.NavigationPriority.IMMOVABLE);
        }
        else
        {
            switch (cont.GetControllerType())
            {
                case ControllerType.Hero:
                    {
                        cont.SetNavigationPriority(Globals.NavigationPriority.HERO);
                    }
                    break;
                case ControllerType.Monster:
                    {
                        cont.SetNavigationPriority(Globals.NavigationPriority.MONSTER);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 디버프 특수 오브젝트 출력(Active true/false)
    /// </summary>
    public void SetActiveDebuffObject(DebuffType type, bool active)
    {
        CreateHelper();
        if (helper != null)
        {
            helper.SetActiveDebuffObject(type, active);
        }
    }

    void PlayDebuffAnimation(DebuffType _type)
    {
        switch (_type)
        {
            case DebuffType.AirBind:
            case DebuffType.IceBind:
            case DebuffType.Petrification:
                {
                    cont.GetAnim().PlayAnimation_Stop();
                }
                break;
            case DebuffType.Sleep:
            case DebuffType.Stun:
                {
                    cont.GetAnim().PlayAnimation_Sleep();
                }
                break;
        }
    }

    /// <summary>
    /// Offsets height from the start position by the convex curve at the normalised timer times
    /// value, over half the debuff time: a time of 1 gives 0.5 seconds. The loop leaves the last
    /// offset in place.
    /// </summary>
    IEnumerator C_PlayJump()
    {
        float timer = 0;

        Vector3 pos = baseCont.cachedTran.position;
        Vector3 up = Vector3.zero;

        float halfTime = curDebuff.time * 0.5f;
        float invHalfTime = 1.0f / halfTime;
        float resolvedPower = 0.0f;

        while (timer < 1)
        {
            yield return null;

            timer += Time.deltaTime * invHalfTime;

            resolvedPower = (CurveManager.Instance.convex.Evaluate(timer)) * curDebuff.value;

            up.y = resolvedPower;

            baseCont.cachedTran.position = pos + up;
        }
    }

    #region Icon

    /// <summary>
    /// Types with no case, including None, KnockBack, Jump, Pull and AntiBuff, map to 0.
    /// </summary>
    public int GetCurrentDebuffIconIndex()
    {
        switch (curDebuffType)
        {
            case DebuffType.Stun:
                return Globals.BuffIconIndex.STUN;
            case DebuffType.AirBind:
                return Globals.BuffIconIndex.AIRBIND;
            case DebuffType.Paralyze:
                return Globals.BuffIconIndex.PARALYZE;
            case DebuffType.Petrification:
                return Globals.BuffIconIndex.PETRIFICATION;
            case DebuffType.LandBind:
                return Globals.BuffIconIndex.LANDBIND;
            case DebuffType.Sleep:
                return Globals.BuffIconIndex.SLEEP;
            case DebuffType.Shock:
                return Globals.BuffIconIndex.SHOCK;
            case DebuffType.IceBind:
                return Globals.BuffIconIndex.ICEBINE;
            case DebuffType.Poison:
                return Globals.BuffIconIndex.POISON;
            case DebuffType.Bleeding:
                return Globals.BuffIconIndex.BLEEDING;
            case DebuffType.Burn:
                return Globals.BuffIconIndex.BURN;
            default:
                return 0;
        }
    }
    void InvalidateBuffIcon()
    {
        baseCont.GetHUDCont().Invalidate_Buff();
    }

    #endregion

    /// <summary>
    /// KnockBack, Jump, Pull, AntiBuff and None are not curable.
    /// </summary>
    public bool IsCurable()
    {
        switch (curDebuffType)
        {
            case DebuffType.AirBind:
            case DebuffType.Bleeding:
            case DebuffType.Burn:
            case DebuffType.IceBind:
            case DebuffType.LandBind:
            case DebuffType.Paralyze:
            case DebuffType.Petrification:
            case DebuffType.Poison:
            case DebuffType.Shock:
            case DebuffType.Sleep:
            case DebuffType.Stun:
                return true;
        }

        return false;
    }

    public void ApplyCure()
    {
        if (IsCurable())
        {
            StopDebuff();
        }
    }

    /// <summary>
    /// Ends any running debuff first, then starts the skill's debuff with a null collider, so
    /// knockback and pull use colliderPos; no chance roll or immunity check is made here.
    /// </summary>
    public void StartDebuffInMultiDungeon(SkillInfo si, Status attacker, Vector3 colliderPos)
    {
        AttackSkillInfo asi = si as AttackSkillInfo;
        Debuff d = DebuffDataHelper.Instance.GetDebuff(asi.debuffIndex);
        StopDebuff();
        StartDebuff(d, attacker, null, colliderPos);
    }
}
