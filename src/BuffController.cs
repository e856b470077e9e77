/*
 * Tracks timed stat buffs and curses on the object it is attached to. Each one's value is added to
 * the Status when it starts and subtracted when it stops, then final stats and move speed are
 * recomputed. StartBuff and StartCurse first stop any entry with the same skill index, so a recast
 * replaces the old entry instead of stacking, then append a new BuffInfo. Update stops entries
 * whose end time has passed, then removes inactive entries and refreshes the HUD icons. Effects go
 * through a lazily spawned BuffHelper. InitBuff must run first because it caches cont and
 * baseCont.
 */
using Script.Data;
using UnityEngine;
using System.Collections.Generic;
using Script.Data.Enum;
	
public class BuffController : MonoBehaviour
{
    /// <summary>
    /// Holds active entries plus stopped ones that wait for the next Update to remove them, so
    /// readers may see entries with buffActive false.
    /// </summary>
    public List<BuffInfo> buffList = new List<BuffInfo>(); // 스킬, 아이템의 버프리스트

	IBuffable cont;
    BaseController baseCont;
    BuffHelper helper;
    private enum BuffAttribute
    {
        Att = 0,
        Def,
        Avoid,
        Speed
    }

    /// <summary>
    /// Resets by zeroing the delta fields directly rather than subtracting each entry's value, then
    /// clears the list, so it must not be followed by StopBuff on the old entries.
    /// </summary>
    public void InitBuff()
    {
        cont = GetComponent<IBuffable>();
        baseCont = GetComponent<BaseController>();
        Status stat = cont.GetStatus();
        buffList.Clear();

        stat.deltaAtt = 0;
        stat.deltaAvoid = 0;
        stat.deltaDex = 0;
        stat.deltaHit = 0;
        stat.deltaHp = 0;
        stat.deltaSpeed = 0;
        stat.RenewFinalStat(HeroSettingType.None);
        DeactiveDurationEffect();
    }

    /// <summary>
    /// Spawns one helper from the scene's buff prefab on first need and anchors it under this
    /// character; later calls reuse the same instance.
    /// </summary>
    void CreateHelper()
    {
        if (helper == null)
        {
            GameObject go = SceneManager.Instance.buffPrefab.Spawn(Vector3.zero);
            helper = go.GetComponent<BuffHelper>();
            helper.SetAnchor(baseCont);
        }
    }

    void RemoveHelper()
    {
        if (helper != null)
        {
            // Returns the helper to its pool; nulling the field lets a later CreateHelper spawn a
            // fresh one.
            helper.gameObject.Recycle();
            helper = null;
        }
    }

    /// <summary>
    /// Leaves buffList and the stat deltas untouched; only the visual side is cleared.
    /// </summary>
    public void Die()
    {
        DeactiveAllBuffEffect();
        RemoveHelper();
    }

    public void StartBuff(Status _stat, AssistSkillInfo _skill)
    {
        CreateHelper();

		// 스킬버프의 경우 
		// 버프리스트에 있으면 갱신, 없다면 추가
		for (int i = 0; i < buffList.Count; ++i)
        {
            if (_skill.index == buffList[i].skillIndex)
            {
                // Subtracts the old value and marks it inactive; the old entry stays in the list
                // until Update removes it, so briefly both entries coexist.
                StopBuff(buffList[i]);
                break;
            }
        }
            
        
		BuffInfo bi = new BuffInfo();
        bi.skillIndex = _skill.index;
        bi.buffType = _skill.buffType;
        // Stored as an absolute end time: at Time.time 10 with a 5-second duration it is 15, and
        // Update stops the entry in the first frame after 15.
        bi.buffCooltime = Time.time + _skill.curBuffDuration;
        bi.isBuff = true;
        bi.IconIndex = GetBuffIcon(bi.buffType, true);
        
        // Computed once from the caster's Status and stored, so the same amount is later
        // subtracted even if the caster's stats change meanwhile.
        bi.buffValue = _stat.CalculateBuffValue(_skill.buffType, _skill.curDamage);
        bi.buffActive = true;

        ApplyBuff(bi, true);
        buffList.Add(bi);
        ActiveBuffEffect(bi.buffType);
        // With active true this schedules the duration effect for this buff's stat group.
        InvalidateBuffEffect(bi, true);
		InvalidateBuffIcon();
    }

    public void StartCurse(Status _stat, AttackSkillInfo _skill)
	{
        CreateHelper();

        // 공격스킬의 경우
		// 버프리스트에 있으면 갱신, 없다면 추가
		for (int i = 0; i < buffList.Count; ++i)
        {
            if (_skill.index == buffList[i].skillIndex)
            {
                StopBuff(buffList[i]);
                break;
            }
        }

        BuffInfo bi = new BuffInfo();
        bi.skillIndex = _skill.index;
        bi.buffType = _skill.buffType;
        bi.buffCooltime = Time.time + _skill.curBuffDuration;
        // Curses get no buff or duration effect, only an icon.
        bi.isBuff = false;
        bi.IconIndex = GetBuffIcon(bi.buffType, false);
        
        bi.buffValue = _stat.CalculateBuffValue(_skill.buffType, _skill.curseDamage);
        bi.buffActive = true;

        ApplyBuff(bi, true);
        buffList.Add(bi);
        InvalidateBuffIcon();
    }

    public void StopBuff(BuffInfo _buff)
    {
        _buff.buffActive = false;
        ApplyBuff(_buff, false);
    }

    /// <summary>
    /// Entries stay in the list until the next Update removes them; each end check sees later
    /// entries still active, so a shared effect goes off only when the last one of that type is
    /// stopped.
    /// </summary>
    public void StopAllBuff()
    {
        for (int i = 0; i < buffList.Count; ++i)
        {
            StopBuff(buffList[i]);
            InvalidateBuffEffect(buffList[i], false);
        }
    }

    public void PlayHeal()
    {
        CreateHelper();
        helper.PlayHeal();
    }

    public void PlayCure()
    {
        CreateHelper();
        helper.PlayCure();
    }

    public void SetActiveRecovery(bool active)
    {
        CreateHelper();
        helper.SetActiveRecovery(active);
    }

    public void SetActiveProtect(bool active)
    {
        CreateHelper();
        helper.SetActiveProtect(active);
    }

    public void SetActiveAntiDebuff(bool active)
    {
        CreateHelper();
        helper.SetActiveAntiDebuff(active);
    }

    public void SetActiveSacrifice(bool active)
    {
        CreateHelper();
        helper.SetActiveSacrifice(active);
    }

    public void SetActiveSandbag(bool active)
    {
        CreateHelper();
        helper.SetActiveSandbag(active);
    }

    /// <summary>
    /// Maps stat types into attack, defense, avoid and speed icons; for example a Dex curse gives
    /// DEF_DEBUFF, and any unlisted type in either branch gives ATK_BUFF.
    /// </summary>
    int GetBuffIcon(E_StatType _bst, bool isBuff)
    {
        if (isBuff) // 버프인가
        {
            switch (_bst)
            {
                case E_StatType.Att:
                case E_StatType.Element:
                case E_StatType.Hit:
                case E_StatType.SkillAttack:
                    return Globals.BuffIconIndex.ATK_BUFF;
                case E_StatType.Dex:
                    return Globals.BuffIconIndex.DEF_BUFF;
                case E_StatType.MoveSpeed:
                case E_StatType.Speed:
                case E_StatType.AttackSpeed:
                    return Globals.BuffIconIndex.SPEED_BUFF;
                case E_StatType.Avoid:
                    return Globals.BuffIconIndex.AVOID_BUFF;
                default:
                    return Globals.BuffIconIndex.ATK_BUFF;
            }
        }

        else // 디버프 (저주)
        {
            switch (_bst)
            {
                case E_StatType.Att:
                case E_StatType.Element:
                case E_StatType.Hit:
                case E_StatType.SkillAttack:
                    return Globals.BuffIconIndex.ATK_DEBUFF;
                case E_StatType.Dex:
                    return Globals.BuffIconIndex.DEF_DEBUFF;
                case E_StatType.MoveSpeed:
                case E_StatType.Speed:
                case E_StatType.AttackSpeed:
                    return Globals.BuffIconIndex.SPEED_DEBUFF;
                case E_StatType.Avoid:
                    return Globals.BuffIconIndex.AVOID_DEBUFF;
                default:
                    return Globals.BuffIconIndex.ATK_BUFF;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // 버프리스트를 체크하면서 지속시간을 넘어선 버프는 삭제
        for (int i = 0; i < buffList.Count; ++i)
        {
            if (buffList[i].buffActive && Time.time > buffList[i].buffCooltime )
            {
                StopBuff(buffList[i]);
                InvalidateBuffEffect(buffList[i], false);
            }
        }
        bool buffUpdate = false;
        // Runs backwards so RemoveAt does not shift the next unchecked element into an index
        // already passed.
        for (int i = buffList.Count - 1; i >= 0; --i)
        {
            if (!buffList[i].buffActive)
            {
                buffList.RemoveAt(i);
                buffUpdate = true;
            }
        }
        if (buffUpdate) InvalidateBuffIcon();
    }

    void ApplyBuff(BuffInfo _buff, bool _start)
    {
        Status stat = cont.GetStatus();
        // A start adds the value and a stop adds its negation, so a value of 20 goes +20 then -20
        // and the delta returns to where it was.
        stat.AddBuffStat(_buff.buffType, _start ? _buff.buffValue : -_buff.buffValue);
        // 버프가 적용된 마지막 스탯으로 새로 갱신
        stat.RenewFinalStat(HeroSettingType.None);
        // Called after RenewFinalStat so move speed reads the recomputed stats.
        cont.SetMoveSpeed();
    }

	private void InvalidateBuffIcon()
    {
        baseCont.GetHUDCont().Invalidate_Buff();
    }

    // 버프상태모두에 대해서 이펙트 갱신
    private void InvalidateBuffEffect(BuffInfo bi, bool active)
    {
        if (active) // 발동시
        {
            if (bi.isBuff)
            {
                ActiveDurationEffect(bi.buffType);
            }
        }
        else // 끝날시
        {
            // Counts any still-active entry of the same exact type, curses included, as a reason
            // to keep the duration effect on.
            bool exist = false;
            for (int i = 0; i < buffList.Count; ++i)
            {
                BuffInfo buff = buffList[i];
                if (buff.buffActive && buff.buffType == bi.buffType)
                {
                    exist = true;
                }
            }
            if (!exist)
            {
                DeactiveDurationEffect(bi.buffType);
            }
        }
    }

    void DeactiveAllBuffEffect()
    {
        // These wrappers skip the call when no helper exists, as before CreateHelper or after Die.
        if (helper != null)
        {
            helper.DeactiveAllBuffEffect();
        }
    }

    void DeactiveDurationEffect()
    {
        if (helper != null)
        {
            helper.DeactiveDurationEffect();
        }
    }

    void DeactiveDurationEffect(E_StatType bst)
    {
        if (helper != null)
        {
            helper.DeactiveDurationEffect(bst);
        }
    }

    void ActiveDurationEffect(E_StatType bst)
    {
        if (helper != null)
        {
            helper.ActiveDurationEffect(bst);
        }
    }

    void ActiveBuffEffect(E_StatType bst)
    {
        if (helper != null)
        {
            helper.ActiveBuffEffect(bst);
        }
    }
}
