/*
 * Defines three stat containers used for hero stats. StatDesc accumulates float bonuses by
 * E_StatType, along with a set of immune debuffs and a flag marking percentage values. StatRate
 * loads one of four per-battle-style multiplier sets from BasisType tables. Stat holds the integer
 * core stats and float extras. SetStatByGrade and SetStatByIndex fill a Stat from a StatRate and
 * another Stat, and operator+ folds one Stat into another.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.Enum;
using UnityEngine;

/// <summary>
/// Every value is settable only through AddStat, so totals change only by adding signed amounts;
/// the constructor starts all twelve at zero.
/// </summary>
public class StatDesc
{
    public ObscuredFloat hp { get; private set; }
    public ObscuredFloat dex { get; private set; }
    public ObscuredFloat att { get; private set; }
    public ObscuredFloat hit { get; private set; }
    public ObscuredFloat avoid { get; private set; }
    public ObscuredFloat speed { get; private set; }
    public ObscuredFloat attackSpeed { get; private set; }
    public ObscuredFloat moveSpeed { get; private set; }
    
    public ObscuredFloat cooltimeReduction { get; private set; }
    public ObscuredFloat debuffReduction { get; private set; }
    public ObscuredFloat skillAttack { get; private set; }
    public ObscuredFloat element { get; private set; }
    
    public List<DebuffType> immuneDebuff { get; private set; }
    
    
    /// <summary>
    /// Set by the constructor or by SetIsPer; nothing in this class reads it, so callers decide how
    /// a percentage StatDesc is applied.
    /// </summary>
    public bool isPer { get; private set; }

    public StatDesc( bool per = false)
    {
        isPer = per;
        hp = dex = att= hit = avoid = speed = attackSpeed = moveSpeed =
            cooltimeReduction = debuffReduction = skillAttack = element = 0f;
    }

    /// <summary>
    /// Checks only the twelve numeric values; immuneDebuff and isPer do not count, so a StatDesc
    /// carrying only immunities is still reported as empty.
    /// </summary>
    public bool IsEmpty()
    {
        return ((float)hp == 0f) &&
               ((float)dex == 0f) &&
               ((float)att == 0f) && 
               ((float)hit == 0f) &&
               ((float)avoid == 0f) &&
               ((float)speed == 0f) &&
               ((float)attackSpeed == 0f) &&
               ((float)moveSpeed == 0f) &&
               ((float)cooltimeReduction == 0f) &&
               ((float)debuffReduction == 0f) &&
               ((float)skillAttack == 0f) &&
               ((float)element == 0f)
            ;
    }

    public void SetIsPer(bool isPer)
    {
        this.isPer = isPer;
    }

    /// <summary>
    /// The list is created on the first call and stays null until then, so readers of immuneDebuff
    /// must handle null; a repeated debuff is stored only once.
    /// </summary>
    public void AddImmuneDebuff(DebuffType debuff)
    {
        if (immuneDebuff == null)
        {
            immuneDebuff = new List<DebuffType>();
        }
        
        if (!immuneDebuff.Contains(debuff))
        {
            immuneDebuff.Add(debuff);
        }
    }
    
    /// <summary>
    /// Adds value onto the matching field; E_StatType members not listed fall through the switch
    /// and are ignored. A negative value lowers the total.
    /// </summary>
    public void AddStat(E_StatType st, float value)
    {
        switch (st)
        {
            case E_StatType.HP:                 hp += value;                    break;
            case E_StatType.Att:                att += value;                   break;
            case E_StatType.Dex:                dex += value;                   break;
            case E_StatType.Hit:                hit += value;                   break;
            case E_StatType.Avoid:              avoid += value;                 break;
            case E_StatType.Speed:              speed += value;                 break;
            case E_StatType.AttackSpeed:        attackSpeed += value;           break;
            case E_StatType.MoveSpeed:          moveSpeed += value;             break;
            case E_StatType.CooltimeReduction:  cooltimeReduction += value;     break;
            case E_StatType.DebuffReduction:    debuffReduction += value;       break;
            case E_StatType.SkillAttack:        skillAttack += value;           break;
            case E_StatType.Element:            element += value;               break;
        }
    }

    /// <summary>
    /// Index order is hp, att, dex, hit, avoid, speed, attackSpeed, moveSpeed, cooltimeReduction,
    /// debuffReduction, skillAttack, element, which puts att before dex; any index outside 0 to 11
    /// yields 0.
    /// </summary>
    public float GetStat(int index)
    {
        switch (index)
        {
            case 0:                return hp;
            case 1:                return att;
            case 2:                return dex;
            case 3:                return hit;
            case 4:                return avoid;
            case 5:                return speed;
            case 6:                return attackSpeed;
            case 7:                return moveSpeed;
            case 8:                return cooltimeReduction;
            case 9:                return debuffReduction;
            case 10:               return skillAttack;
            case 11:               return element;
            default:               return 0f;
        }
    }

    public void Log()
    {
    }
}

/// <summary>
/// Per-battle-style multipliers for the six core stats, read from BasisType tables using the
/// style's ToInt value.
/// </summary>
public class StatRate
{
    public ObscuredFloat hp;
    public ObscuredFloat dex;
    public ObscuredFloat att;
    public ObscuredFloat hit;
    public ObscuredFloat avoid;
    public ObscuredFloat speed;
    
    //Table
    public StatRate(E_BattleStyle type , int index = 0)
    {
        // index selects the table set: 0 reads base values through GetInt, while 1 (level), 2
        // (strength) and 3 (transcend) read through GetFloat. Any other index leaves all six
        // fields at their default.
        if (index == 0)
        {
            hp = BasisType.HERO_BASE_HP.GetInt( type.ToInt() );
            dex =  BasisType.HERO_BASE_DEX.GetInt( type.ToInt() );
            att = BasisType.HERO_BASE_ATT.GetInt( type.ToInt() );
            hit = BasisType.HERO_BASE_HIT.GetInt( type.ToInt() );
            avoid = BasisType.HERO_BASE_AVOID.GetInt( type.ToInt() );
            speed = BasisType.HERO_BASE_SPEED.GetInt( type.ToInt() );
        }
        else if (index == 1)
        {
            hp =  BasisType.HERO_LEVEL_HP.GetFloat( type.ToInt() );
            dex = BasisType.HERO_LEVEL_DEX.GetFloat( type.ToInt() );
            att = BasisType.HERO_LEVEL_ATT.GetFloat( type.ToInt() );
            hit = BasisType.HERO_LEVEL_HIT.GetFloat( type.ToInt() );
            avoid = BasisType.HERO_LEVEL_AVOID.GetFloat( type.ToInt() );
            speed = BasisType.HERO_LEVEL_SPEED.GetFloat( type.ToInt() );
        }
        else if (index == 2)
        {
            hp =  BasisType.HERO_STRENHTH_HP.GetFloat( type.ToInt() );
            dex =  BasisType.HERO_STRENHTH_DEX.GetFloat( type.ToInt() );
            att =  BasisType.HERO_STRENHTH_ATT.GetFloat(type.ToInt() );
            hit =  BasisType.HERO_STRENHTH_HIT.GetFloat( type.ToInt() );
            avoid = BasisType.HERO_STRENHTH_AVOID.GetFloat( type.ToInt() );
            speed =  BasisType.HERO_STRENHTH_SPEED.GetFloat( type.ToInt() );
        }
        else if (index == 3)
        {
            hp =  BasisType.HERO_TRANSCEND_HP.GetFloat( type.ToInt() );
            dex =  BasisType.HERO_TRANSCEND_DEX.GetFloat( type.ToInt() );
            att =  BasisType.HERO_TRANSCEND_ATT.GetFloat( type.ToInt() );
            hit =  BasisType.HERO_TRANSCEND_HIT.GetFloat( type.ToInt() );
            avoid =  BasisType.HERO_TRANSCEND_AVOID.GetFloat( type.ToInt() );
            speed =  BasisType.HERO_TRANSCEND_SPEED.GetFloat( type.ToInt() );
        }
    }
}

/// <summary>
/// Integer core stats with float extras; instances are combined in place by operator+.
/// </summary>
public class Stat
{
    public ObscuredInt hp;
    public ObscuredInt dex;
    public ObscuredInt att;
    public ObscuredInt hit;
    public ObscuredInt avoid;
    public ObscuredInt speed;
    public ObscuredFloat absorbHp;
    public ObscuredFloat moveSpeed;
    public ObscuredFloat cooltimeReduction;
    public ObscuredFloat debuffReduction;
    public ObscuredFloat skillAttack;
    public float element;

    /// <summary>
    /// MemberwiseClone copies every field into a new instance, so later assignments to the copy's
    /// fields do not change this one.
    /// </summary>
    public Stat DeepCopy()
    {
        var target = (Stat)this.MemberwiseClone();
        return target;
    }

    public void Init()
    {
        hp= dex= att= hit= avoid = speed = 0;
        absorbHp = moveSpeed = cooltimeReduction = debuffReduction = skillAttack = 0;
    }

    public void Log()
    {
    }
    /// <summary>
    /// 영웅 등급 기본 스텟 + 최종보정치 스텟
    /// </summary>
    /// <param name="basic"> 기본스탯 (Table) </param>
    /// <param name="curGrade"> 영웅 등급</param>
    /// <param name="stat"> 최종 보정값 </param>
    public void SetStatByGrade(StatRate basic, int curGrade, Stat stat)
    {
        // Each core stat is grade times the table rate, truncated toward zero, plus the flat value
        // from stat: grade 3, basic.hp 12.5 and stat.hp 100 give 37 + 100 = 137.
        hp = (int) ( curGrade * (float)basic.hp) + (int)stat.hp;
        dex = (int)( curGrade * (float)basic.dex) + (int)stat.dex;
        att = (int)( curGrade * (float)basic.att) + (int)stat.att;
        hit = (int)( curGrade * (float)basic.hit) + (int)stat.hit;
        avoid = (int)( curGrade * (float)basic.avoid) + (int)stat.avoid;
        speed = (int)( curGrade * (float)basic.speed) + (int)stat.speed;

        // The extras take no grade scaling and are copied straight from stat.
        absorbHp = stat.absorbHp;
        moveSpeed = stat.moveSpeed;
        cooltimeReduction = stat.cooltimeReduction;
        debuffReduction = stat.debuffReduction;
        skillAttack = stat.skillAttack;
        element =  stat.element;
    }


    /// <summary>
    /// 기본스탯 * 성장레벨 * 성장배율
    /// </summary>
    /// <param name="grade">기본스탯 :기본(항시상승) + 아티팩트 + 보석 + 환생(Stat)</param>
    /// <param name="index">성장레벨</param>
    /// <param name="stat">성장스탯 : 스킬렙업, 장비렙업 (배율)</param>
    public void SetStatByIndex(Stat grade, int index, StatRate stat)
    {
        // Each core stat is truncated only at the end: hp 137, index 10 and rate 0.5 give 685. An
        // index of 0 zeroes all six, and the float extras are left as they were.
        this.hp =       (int) ((int)grade.hp *          index * (float) stat.hp);
        this.dex =      (int) ((int) grade.dex *        index * (float) stat.dex);
        this.att =      (int) ((int) grade.att *        index * (float) stat.att);
        this.hit =      (int) ((int)grade.hit  *        index * (float) stat.hit);
        this.avoid =    (int) ((int)grade.avoid *       index * (float) stat.avoid);
        this.speed =    (int) ((int)grade.speed *       index * (float) stat.speed);
    }

    public static Stat operator+(Stat left, Stat right)
    {
        // Adds into left and returns that same instance, so a + b changes a; use DeepCopy first
        // when the left operand must stay unchanged.
        left.hp += right.hp;
        left.dex += right.dex;
        left.att += right.att;
        left.hit += right.hit;
        left.avoid += right.avoid;
        left.speed += right.speed;

        left.absorbHp += right.absorbHp;
        left.moveSpeed += right.moveSpeed;
        left.cooltimeReduction += right.cooltimeReduction;
        left.debuffReduction += right.debuffReduction;
        left.skillAttack += right.skillAttack;
        
        return left;
    }
    /// <summary>
    /// Covers only the six core stats; any other E_StatType returns 0 even when the matching float
    /// field is set.
    /// </summary>
    public float GetStat(E_StatType st)
    {
        switch (st)
        {
            case E_StatType.HP:
                return hp;
            case E_StatType.Dex:
                return dex;
            case E_StatType.Att:
                return att;
            case E_StatType.Hit:
                return hit;
            case E_StatType.Speed:
                return speed;
            case E_StatType.Avoid:
                return avoid;
        }
        return 0;
    }
}
