/*
 * A pooled effect rig that BuffController attaches to a character. It looks up named child
 * transforms once, then switches individual effect objects on and off. Recovery, protect,
 * anti-debuff, sacrifice and sandbag are toggled by a flag, while heal and cure are only ever
 * switched on here. Stat buffs map to four slots in the fixed order attack, defense, avoid, speed,
 * used by both the buff effect array and the duration effect array. SetAnchor runs Init, so it
 * must be called before the other methods.
 */
using UnityEngine;
using System.Collections;
using Script.Data.Enum;

public class BuffHelper : MonoBehaviour
{
    Transform healTran;
    Transform recoveryTran;
    Transform cureTran;
    Transform protectTran;
    Transform antiDebuffTran;
    Transform sacrificeTran;
    Transform sandbagTran;

    /// <summary>
    /// Index order 0 Atk, 1 Def, 2 Avoid, 3 Speed must match the switch cases below.
    /// </summary>
    Transform[] buffEffectTran = new Transform[4];
    Transform[] durationEffectTran = new Transform[4];


    /// <summary>
    /// Makes Init run once per instance, so a pooled object re-anchored later keeps its cached
    /// lookups.
    /// </summary>
    bool init = false;
    void Init()
    {
        if (init) return;
        init = true;

        Transform _tran = this.transform;
        healTran = _tran.Find("Heal");
       
        recoveryTran = _tran.Find("Recovery");
        protectTran = _tran.Find("Protect");
        antiDebuffTran = _tran.Find("AntiDebuff");
        sacrificeTran = _tran.Find("Sacrifice");
        sandbagTran = _tran.Find("Sandbag");
        cureTran = _tran.Find("Cure");

        buffEffectTran[0] = _tran.Find("Atk");
        buffEffectTran[1] = _tran.Find("Def");
        buffEffectTran[2] = _tran.Find("Avoid");
        buffEffectTran[3] = _tran.Find("Speed");
        // A slash path finds the named child under a nested "Duration" object.
        durationEffectTran[0] = _tran.Find("Duration/Atk");
        durationEffectTran[1] = _tran.Find("Duration/Def");
        durationEffectTran[2] = _tran.Find("Duration/Avoid");
        durationEffectTran[3] = _tran.Find("Duration/Speed");
    }

    public void SetAnchor(BaseController baseCont)
    {
        Init();
        Transform tr = this.transform;
        // Parenting to the character makes the effects follow it; resetting position and scale
        // clears anything left from a previous owner.
        tr.parent = baseCont.cachedTran;
		tr.localPosition = Vector3.zero;
        tr.localScale = Vector3.one;

        // Only these four effects are moved to the character's center anchor; the others keep
        // their prefab positions.
        protectTran.localPosition = baseCont.GetAnchor(AnchorPivot.Center).localPosition;
        antiDebuffTran.localPosition = baseCont.GetAnchor(AnchorPivot.Center).localPosition;
        sacrificeTran.localPosition = baseCont.GetAnchor(AnchorPivot.Center).localPosition;
        sandbagTran.localPosition = baseCont.GetAnchor(AnchorPivot.Center).localPosition;
    }
		
    public void PlayHeal()
    {
        // Neither heal nor cure is turned off anywhere in this class, including
        // DeactiveAllBuffEffect.
        healTran.gameObject.SetActive(true);
    }

    public void PlayCure()
    {
        cureTran.gameObject.SetActive(true);
    }

    public void SetActiveRecovery(bool active)
    {
        recoveryTran.gameObject.SetActive(active);
    }

    public void SetActiveProtect(bool active)
    {
        protectTran.gameObject.SetActive(active);
    }

    public void SetActiveAntiDebuff(bool active)
    {
        antiDebuffTran.gameObject.SetActive(active);
    }

    public void SetActiveSacrifice(bool active)
    {
        sacrificeTran.gameObject.SetActive(active);
    }

    public void SetActiveSandbag(bool active)
    {
        sandbagTran.gameObject.SetActive(active);
    }
  

    /// <summary>
    /// Leaves the buff effect slots and heal and cure as they are.
    /// </summary>
    public void DeactiveAllBuffEffect()
    {
        protectTran.gameObject.SetActive(false);
        recoveryTran.gameObject.SetActive(false);
        antiDebuffTran.gameObject.SetActive(false);
        sacrificeTran.gameObject.SetActive(false);
        sandbagTran.gameObject.SetActive(false);

        DeactiveDurationEffect();
    }

    public void DeactiveDurationEffect()
    {
        for (int i = 0; i < durationEffectTran.Length; ++i)
        {
            durationEffectTran[i].gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Dex uses the Def slot; types not listed leave every slot unchanged.
    /// </summary>
    public void DeactiveDurationEffect(E_StatType bst)
    {
        switch (bst)
        {
            case E_StatType.Att:
            case E_StatType.Element:
            case E_StatType.Hit:
            case E_StatType.SkillAttack:
                durationEffectTran[0].gameObject.SetActive(false);
                break;
            case E_StatType.Dex:
                durationEffectTran[1].gameObject.SetActive(false);
                break;
            case E_StatType.Avoid:
                durationEffectTran[2].gameObject.SetActive(false);
                break;
            case E_StatType.MoveSpeed:
            case E_StatType.Speed:
            case E_StatType.AttackSpeed:
                durationEffectTran[3].gameObject.SetActive(false);
                break;
        }
    }

    public void ActiveDurationEffect(E_StatType _bst)
    {
        // A coroutine cannot start on an inactive object, so the effect is skipped rather than
        // queued.
        if (isActiveAndEnabled)
        {
            StartCoroutine(C_ActiveDurationEffect(_bst));
        }
    }

    IEnumerator C_ActiveDurationEffect(E_StatType _bst)
    {
        // The duration slot turns on 1.7 seconds after the request, in scaled game time.
        yield return new WaitForSeconds(1.7f);

        switch (_bst)
        {
            case E_StatType.Att:
            case E_StatType.Element:
            case E_StatType.Hit:
            case E_StatType.SkillAttack:
                durationEffectTran[0].gameObject.SetActive(true);
                break;
            case E_StatType.Dex:
                durationEffectTran[1].gameObject.SetActive(true);
                break;
            case E_StatType.Avoid:
                durationEffectTran[2].gameObject.SetActive(true);
                break;
            case E_StatType.MoveSpeed:
            case E_StatType.Speed:
            case E_StatType.AttackSpeed:
                durationEffectTran[3].gameObject.SetActive(true);
                break;
        }
    }

    public void ActiveBuffEffect(E_StatType _bst)
    {
        switch (_bst)
        {
            case E_StatType.Att:
            case E_StatType.Element:
            case E_StatType.Hit:
            case E_StatType.SkillAttack:
                buffEffectTran[0].gameObject.SetActive(true);
                break;
            case E_StatType.Dex:
                buffEffectTran[1].gameObject.SetActive(true);
                break;
            case E_StatType.Avoid:
                buffEffectTran[2].gameObject.SetActive(true);
                break;
            case E_StatType.MoveSpeed:
            case E_StatType.Speed:
            case E_StatType.AttackSpeed:
                buffEffectTran[3].gameObject.SetActive(true);
                break;
        }
    }
}
