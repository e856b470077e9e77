/*
 * Plays the monster's named clips on the legacy Animation component by cross-fading. Idle, attack,
 * skill, charge and special-attack clips blend over 0.2 seconds; run, die, damage, clear, sleep
 * and stop switch instantly. ChangeAttackAnimationSpeed applies one speed ratio to all three
 * attack clips and skips the work when the requested type is already set.
 */
using UnityEngine;

public class MonsterAnimation : MonoBehaviour
{
    MonsterController monsterCont;
    Animation anim;
    /// <summary>
    /// Starts at the enum's default value, so a first request for that value changes no clip speed.
    /// </summary>
    AttackAnimationSpeedType curAttackAnimationSpeed;

    void Awake()
    {
        monsterCont = GetComponent<MonsterController>();
        anim = GetComponent<Animation>();
    }

    public void PlayAnimation_Idle()
    {
        anim.CrossFade("Idle", 0.2f);
    }

    public void PlayAnimation_Run()
    {
        anim.CrossFade("Run", 0f);
    }

    public void PlayAnimation_Attack1()
    {
        anim.CrossFade("Attack1", 0.2f);
    }

    public void PlayAnimation_Attack2()
    {
        anim.CrossFade("Attack2", 0.2f);
    }

    public void PlayAnimation_Attack3()
    {
        anim.CrossFade("Attack3", 0.2f);
    }

    public void PlayAnimation_Skill1()
    {
        anim.CrossFade("Skill1", 0.2f);
    }

    public void PlayAnimation_Skill2()
    {
        anim.CrossFade("Skill2", 0.2f);
    }

    public void PlayAnimation_Die()
    {
        anim.CrossFade("Die", 0f);
    }

    public void PlayAnimation_Damage()
    {
        anim.CrossFade("Damage", 0f);
    }

    public void PlayAnimation_Clear()
    {
        anim.CrossFade("Clear", 0f);
    }

    public void PlayAnimation_Sleep()
    {
        anim.CrossFade("Sleep", 0f);
    }

    public void PlayAnimation_Stop()
    {
        anim.CrossFade("Stop", 0f);
    }

    public void PlayAnimation_Charge()
    {
        anim.CrossFade("Charge", 0.2f);
    }

    public void PlayAnimation_SpecialAttack(int number)
    {
        // Numbers outside 0 to 3 play nothing and leave the current clip running.
        switch (number)
        {
        case 0:
            anim.CrossFade("SpecialAttack1", 0.2f);
            break;
        case 1:
            anim.CrossFade("SpecialAttack2", 0.2f);
            break;
        case 2:
            anim.CrossFade("SpecialAttack3", 0.2f);
            break;
        case 3:
            anim.CrossFade("SpecialAttack4", 0.2f);
            break;
        }
    }

    public void AnimationStop()
    {
        anim.Stop();
    }
    
    public void ChangeAttackAnimationSpeed(AttackAnimationSpeedType _type)
    {
        if (curAttackAnimationSpeed == _type)
            return;

        curAttackAnimationSpeed = _type;
        
        float animSpeed = GetRatioForAttackAnimationSpeed(_type);
        // The clips Attack1, Attack2 and Attack3 must exist on the Animation component, since each
        // line indexes it by name.
        anim["Attack1"].speed = animSpeed;
        anim["Attack2"].speed = animSpeed;
        anim["Attack3"].speed = animSpeed;
    }

    float GetRatioForAttackAnimationSpeed(AttackAnimationSpeedType _type)
    {
        // Normal gives 1 and Half gives 0.5; any other type falls through to 1.
        switch (_type)
        {
            case AttackAnimationSpeedType.Normal:  return 1f;
            case AttackAnimationSpeedType.Half:    return 0.5f;
        }

        return 1f;
    }
}
