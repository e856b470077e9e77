/*
 * Drives the hit box of one attack. It records the attacker and skill, picks a physics layer by
 * owner, and enables its BoxCollider in short pulses timed from the skill data. InitDamageInfo
 * must run first because it caches the transform and collider and fills info. PlayDamageCollider
 * then waits colliderDelay scaled by speed and pulses, repeating by count or until the duration
 * ends. CollisionCallback spawns the chained next skill at most once per init or renew, then fires
 * the optional callback.
 */
using Script.Data;
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class DamageInfo
{
    public Status status;
    public BaseController baseCont;
    public AttackSkillInfo attackInfo;
}

public class DamageCollider : MonoBehaviour
{
    DamageInfo info = new DamageInfo();
    Transform cachedTran;
    BoxCollider cachedCol;
    Action collisionEvent;
    
    /// <summary>
    /// Ensures the chained skill spawns once even if many collisions occur; reset by InitDamageInfo
    /// and RenewSkillInfo.
    /// </summary>
    bool createNext;

    float attackSpeed = 1.0f;
    IEnumerator damageIenum;

    public AttackSkillInfo AttackInfo
    {
        get { return info.attackInfo; }
    }

    public Status Stat
    {
        get { return info.status; }
    }

    public BaseController BaseCont
    {
        get { return info.baseCont; }
    }

    public Vector3 Position
    {
        get
        {
            return cachedTran.position;
        }
    }

    public int HeroIndex
    {
        get { return info.baseCont.GetPlayerIndex(); }
    }

    public bool IsSkill
    {
        get { return info.attackInfo.isSkill; }
    }

    public void InitDamageInfo(BaseController _bc, AttackSkillInfo _asi, Action _ce = null)
    {
        // 다음 스킬이 있는가?
        createNext = false;
        cachedTran = transform;
        cachedCol = GetComponent<BoxCollider>();

        info.baseCont = _bc;
        info.status = _bc.GetStatus();
        info.attackInfo = _asi;

        // A null argument keeps the previous callback, so a reused collider initialised without
        // one still fires its old callback.
        if (_ce != null)
        {
            collisionEvent = _ce;
        }

        InitLayer();
    }

    public void RenewSkillInfo(AttackSkillInfo asi)
    {
        createNext = false;
        info.attackInfo = asi;
    }

    public void CollisionCallback()
    {
        // A nextSkillIndex of 0 means no chained skill.
        if (info != null && info.attackInfo.nextSkillIndex != 0 && !createNext)
        {
            createNext = true;
            AttackSkillInfo nextSkill = SkillDataManager.Instance.GetSkill(this.info.attackInfo.nextSkillIndex, 1) as AttackSkillInfo;
            GameObject skillEffectPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>("effect.unity3d", nextSkill.prefabName);
            if (skillEffectPrefab != null)
            {
                GameObject go = skillEffectPrefab.Spawn(cachedTran.position);
                // The spawned effect is placed under this collider's grandparent.
                go.transform.parent = cachedTran.parent.parent;
                go.GetComponent<NextSkillHelper>().PlayNextSkill(BaseCont, nextSkill);
            }
        }
        if (collisionEvent != null)
        {
            collisionEvent();
        }
    }

    public void PlayDamageCollider(float speed = 1.0f)
    {
        // Only the initial delay is scaled: colliderDelay 0.5 with speed 0.8 waits 0.4 seconds;
        // repeat intervals are not scaled.
        attackSpeed = speed;
        damageIenum = C_PlayDamageCollider();
        StartCoroutine(damageIenum);
    }

    public void StopDamageCollider()
    {
        if (damageIenum != null)
        {
            StopCoroutine(damageIenum);
        }
        // Disabling here keeps a pulse cut off mid-wait from leaving the collider on.
        cachedCol.enabled = false;
    }

    void InitLayer()
    {
        ControllerType ct = info.baseCont.GetControllerType();
        AllyType at = info.baseCont.GetAllyType();
        if (ct == ControllerType.Hero || ct == ControllerType.Pet)
        {
            // Allied heroes and pets hit on the player attack layer and others on the monster
            // layer; controller types not listed keep their current layer.
            cachedTran.gameObject.layer = (at == AllyType.Ally) ? Globals.Layer.PLAYER_ATTACK : Globals.Layer.MONSTER_ATTACK;
        }
        else if (ct == ControllerType.Monster || ct == ControllerType.Siege)
        {
            cachedTran.gameObject.layer = Globals.Layer.MONSTER_ATTACK;
        }
    }

    public void SetActiveCollider(bool b)
    {
        cachedCol.enabled = b;
    }

    IEnumerator C_PlayDamageCollider()
    {

        // 끝나는 타임.
        float timer = Time.time + info.attackInfo.duration;


        // 콜라이더 딜레이 기다리기.
        yield return new WaitForSeconds(info.attackInfo.colliderDelay * attackSpeed);

        AttackSkillType ast = info.attackInfo.attackSkillType;
        // These types pulse for 0.04 seconds, projectiles stay enabled, and any other type is not
        // enabled here.
        if (ast == AttackSkillType.Border || ast == AttackSkillType.Target || ast == AttackSkillType.Pet || ast == AttackSkillType.Spawn)
        {
            cachedCol.enabled = true;
            yield return new WaitForSeconds(0.04f);
            cachedCol.enabled = false;
        }
        else if (ast == AttackSkillType.Projectile)
        {
            cachedCol.enabled = true;
        }

        // 필요시 반복 시작.
        if (info.attackInfo.repeatType == RepeatType.Repeat)
        {
            // 무한.
            if (info.attackInfo.repeatCount == 0)
            {
                // The end time counts from the coroutine's start, delay included, and is checked
                // before each wait, so one last pulse can land just after it.
                while (Time.time < timer)
                {
                    yield return new WaitForSeconds(info.attackInfo.repeatInterval[0]);
                    cachedCol.enabled = true;
                    yield return new WaitForSeconds(0.04f);
                    cachedCol.enabled = false;
                }
            }
            // 횟수.
            else
            {
                // Starts at 1 because the first hit already happened: repeatCount 3 gives two more
                // pulses.
                int cnt = 1;
                while (cnt < info.attackInfo.repeatCount)
                {
                    // With several entries the intervals are running totals: {0.3, 0.5} waits 0.3
                    // and then 0.2 seconds.
                    if (info.attackInfo.repeatInterval.Length == 1)
                    {
                        yield return new WaitForSeconds(info.attackInfo.repeatInterval[0]);
                    }
                    else
                    {
                        if (cnt == 1)
                        {
                            yield return new WaitForSeconds(info.attackInfo.repeatInterval[cnt - 1]);
                        }
                        else
                        {
                            yield return new WaitForSeconds(info.attackInfo.repeatInterval[cnt - 1] - info.attackInfo.repeatInterval[cnt - 2]);
                        }
                    }

                    ++cnt;
                    cachedCol.enabled = true;
                    yield return new WaitForSeconds(0.04f);
                    cachedCol.enabled = false;
                }
            }
        }

    }
}
