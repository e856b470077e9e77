/*
 * Holds a combatant's final stats as anti-cheat obscured values, alongside buff deltas.
 * AddBuffStat adds flat amounts to the deltas, and MultiplyBuffStat adds fractions of a Hero's
 * basic stats. SumDeltaStat folds the deltas into the Final fields, and RevisionMinimumValue
 * clamps those and mirrors them into plain Debug fields. CalculateBuffValue recovers an unbuffed
 * value by subtracting the delta back out, and GetAttackSpeed maps FinalSpeed to a multiplier.
 * Subclasses supply RenewFinalStat, GetGrade and GetLevel.
 */
using System;
using Script.Data.Enum;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Script.Data
{
    [Serializable]
    public abstract class Status
    {
        #region Variable
        /// <summary>
        /// Every use casts to int or float. Arithmetic runs on the plain value, and the result is
        /// stored back as an obscured value.
        /// </summary>
        internal ObscuredInt FinalHp;
        internal ObscuredInt FinalDex;
        internal ObscuredInt FinalAtt;
        internal ObscuredInt FinalHit;
        internal ObscuredInt FinalAvoid;
        internal ObscuredInt FinalSpeed;
        internal ObscuredFloat FinalElement;
        internal ObscuredFloat FinalMoveSpeed;
        internal ObscuredFloat FinalCooltimeReduction;
        internal ObscuredFloat FinalDebuffReduction;
        internal ObscuredFloat FinalSkillAttack;
        #endregion

        #region Debug Variable
        /// <summary>
        /// Plain copies written only in RevisionMinimumValue, so they show the last clamped values.
        /// DebugAbsorbHp and DebugAttackSpeed are not written there.
        /// </summary>
        public float DebugHp;
        public float DebugDex;
        public float DebugAtt;
        public float DebugHit;
        public float DebugAvoid;
        public float DebugSpeed;
        public float DebugElement;
        public float DebugAbsorbHp;
        public float DebugAttackSpeed;
        public float DebugMoveSpeed;
        public float DebugCooltimeReduction;
        public float DebugDebuffReduction;
        public float DebugSkillAttack;
        #endregion

        #region Property
        public E_ElementType elementType { get; set; }
        /// <summary>
        /// Deltas start at zero and change only through the add methods or the setters. No method
        /// in this class resets them.
        /// </summary>
        public ObscuredInt deltaHp { get; set; }
        public ObscuredInt deltaDex { get; set; }
        public ObscuredInt deltaAtt { get; set; }
        public ObscuredInt deltaHit { get; set; }
        public ObscuredInt deltaAvoid { get; set; }
        public ObscuredInt deltaSpeed { get; set; }
        public ObscuredFloat deltaElement { get; set; }
        public ObscuredFloat deltaAbsorbHp { get; set; }
        public ObscuredFloat deltaAttackSpeed { get; set; }
        public ObscuredFloat deltaMoveSpeed { get; set; }
        public ObscuredFloat deltaCooltimeReduction { get; set; }
        public ObscuredFloat deltaDebuffReduction { get; set; }
        public ObscuredFloat deltaSkillAttack { get; set; }

        #endregion

        #region Function
        /// <summary>
        /// 버프가 적용된 스텟 수치를 출력하는 함수
        /// </summary>
        protected void SumDeltaStat()
        {
            // Adds each delta to the Final value it already holds. Calling this twice without
            // recomputing the Final fields counts buffs twice. deltaAbsorbHp and deltaAttackSpeed
            // have no Final field and are not folded in.
            FinalHp = (int)FinalHp + (int)deltaHp;
            FinalDex = (int)FinalDex + (int)deltaDex;
            FinalAtt = (int)FinalAtt + (int)deltaAtt;
            FinalHit = (int)FinalHit + (int)deltaHit;
            FinalAvoid = (int)FinalAvoid + (int)deltaAvoid;
            FinalSpeed = (int)FinalSpeed + (int)deltaSpeed;
            FinalElement = (float)FinalElement + (float)deltaElement;
            FinalMoveSpeed = (float)FinalMoveSpeed + (float)deltaMoveSpeed;
            FinalCooltimeReduction = (float)FinalCooltimeReduction + (float)deltaCooltimeReduction;
            FinalDebuffReduction = (float)FinalDebuffReduction + (float)deltaDebuffReduction;
            FinalSkillAttack = (float)FinalSkillAttack + (float)deltaSkillAttack;
        }

        /// <summary>
        /// Floors the integer stats and Element at 1 and the other float stats at 0; a FinalAtt of
        /// -20 after a debuff becomes 1. Run after SumDeltaStat, the floor applies to buffed
        /// totals.
        /// </summary>
        protected void RevisionMinimumValue()
        {
            FinalHp = Mathf.Max(1, (int)FinalHp);
            FinalDex = Mathf.Max(1, (int)FinalDex);
            FinalAtt = Mathf.Max(1, (int)FinalAtt);
            FinalHit = Mathf.Max(1, (int)FinalHit);
            FinalAvoid = Mathf.Max(1, (int)FinalAvoid);
            FinalSpeed = Mathf.Max(1, (int)FinalSpeed);
            FinalElement = Mathf.Max(1f, (float)FinalElement);
            FinalMoveSpeed = Mathf.Max(0f, (float)FinalMoveSpeed);
            FinalCooltimeReduction = Mathf.Max(0f, (float)FinalCooltimeReduction);
            FinalDebuffReduction = Mathf.Max(0f, (float)FinalDebuffReduction);
            FinalSkillAttack = Mathf.Max(0f, (float)FinalSkillAttack);

            // The mirror happens after clamping, so Debug fields never show values below the
            // floors.
            DebugHp = (int)FinalHp;
            DebugDex = (int)FinalDex;
            DebugAtt = (int)FinalAtt;
            DebugHit = (int)FinalHit;
            DebugAvoid = (int)FinalAvoid;
            DebugSpeed = (int)FinalSpeed;
            DebugElement = (float)FinalElement;
            DebugMoveSpeed = (float)FinalMoveSpeed;
            DebugCooltimeReduction = (float)FinalCooltimeReduction;
            DebugDebuffReduction = (float)FinalDebuffReduction;
            DebugSkillAttack = (float)FinalSkillAttack;
        }

        /// <summary>
        /// Subclasses implement this; callers may omit the argument, which defaults to
        /// HeroSettingType.None.
        /// </summary>
        public abstract void RenewFinalStat(HeroSettingType settingType = HeroSettingType.None);
        public abstract int GetGrade();
        public abstract int GetLevel();

        /// <summary>
        /// Returns Final minus delta, times _value; this equals the unbuffed base only once
        /// SumDeltaStat has folded the delta in. Example: FinalAtt 150, deltaAtt 50, _value 0.1
        /// gives (150 - 50) × 0.1 = 10. AttackSpeed and any unlisted type return 0.
        /// </summary>
        public float CalculateBuffValue(E_StatType _type, float _value)
        {
            switch (_type)
            {
                case E_StatType.Dex:
                    return ((int)FinalDex - (int)deltaDex) * _value;
                case E_StatType.Att:
                    return ((int)FinalAtt - (int)deltaAtt) * _value;
                case E_StatType.Hit:
                    return ((int)FinalHit - (int)deltaHit) * _value;
                case E_StatType.Avoid:
                    return ((int)FinalAvoid - (int)deltaAvoid) * _value;
                case E_StatType.Speed:
                    return ((int)FinalSpeed - (int)deltaSpeed) * _value;
                case E_StatType.HP:
                    return ((int)FinalHp - (int)deltaHp) * _value;
                case E_StatType.Element:
                    return ((float)FinalElement - (float)deltaElement) * _value;
                case E_StatType.MoveSpeed:
                    return ((float)FinalMoveSpeed - (float)deltaMoveSpeed) * _value;
                case E_StatType.CooltimeReduction:
                    return ((float)FinalCooltimeReduction - (float)deltaCooltimeReduction) * _value;
                case E_StatType.DebuffReduction:
                    return ((float)FinalDebuffReduction - (float)deltaDebuffReduction) * _value;
                case E_StatType.SkillAttack:
                    return ((float)FinalSkillAttack - (float)deltaSkillAttack) * _value;
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// Adds a flat amount to one delta. Integer stats truncate _value toward zero first, so 2.9
        /// adds 2 and -1.5 adds -1; float stats add it as is. Unlisted types change nothing.
        /// </summary>
        public void AddBuffStat(E_StatType _type, float _value)
        {
            switch (_type)
            {
                case E_StatType.Dex:
                    deltaDex = (int)deltaDex + (int)_value;
                    break;
                case E_StatType.Att:
                    deltaAtt = (int)deltaAtt + (int)_value;
                    break;
                case E_StatType.Hit:
                    deltaHit = (int)deltaHit + (int)_value;
                    break;
                case E_StatType.Speed:
                    deltaSpeed = (int)deltaSpeed + (int)_value;
                    break;
                case E_StatType.Avoid:
                    deltaAvoid = (int)deltaAvoid + (int)_value;
                    break;
                case E_StatType.HP:
                    deltaHp = (int)deltaHp + (int)_value;
                    break;
                case E_StatType.Element:
                    deltaElement = (float)deltaElement + _value;
                    break;
                case E_StatType.MoveSpeed:
                    deltaMoveSpeed = (float)deltaMoveSpeed + _value;
                    break;
                case E_StatType.CooltimeReduction:
                    deltaCooltimeReduction = (float)deltaCooltimeReduction + _value;
                    break;
                case E_StatType.DebuffReduction:
                    deltaDebuffReduction = (float)deltaDebuffReduction + _value;
                    break;
                case E_StatType.SkillAttack:
                    deltaSkillAttack = (float)deltaSkillAttack + _value;
                    break;
                case E_StatType.AttackSpeed:
                    deltaAttackSpeed = (float)deltaAttackSpeed + _value;
                    break;
            }
        }

        /// <summary>
        /// Adds _value times the hero's basic stat to the matching delta, so 0.15 on a basicAtt of
        /// 200 adds 30. For integer stats the product is truncated toward zero, so 0.1 × 9 = 0.9
        /// adds nothing.
        /// </summary>
        public void MultiplyBuffStat(BuffSkillType _type, Hero _hero, float _value)
        {
            switch (_type)
            {
                case BuffSkillType.Dex:
                    deltaDex = (int)deltaDex + (int)((int)_hero.basicDex * _value);
                    break;
                case BuffSkillType.Att:
                    deltaAtt = (int)deltaAtt + (int)((int)_hero.basicAtt * _value);
                    break;
                case BuffSkillType.Hit:
                    deltaHit = (int)deltaHit + (int)((int)_hero.basicHit * _value);
                    break;
                case BuffSkillType.Speed:
                    deltaSpeed = (int)deltaSpeed + (int)((int)_hero.basicSpeed * _value);
                    break;
                case BuffSkillType.Avoid:
                    deltaAvoid = (int)deltaAvoid + (int)((int)_hero.basicAvoid * _value);
                    break;
                case BuffSkillType.Hp:
                    deltaHp = (int)deltaHp + (int)((int)_hero.basicHp * _value);
                    break;
                case BuffSkillType.Element:
                    deltaElement = (float)deltaElement + (float)_hero.basicElement * _value;
                    break;
                case BuffSkillType.MoveSpeed:
                    deltaMoveSpeed = (float)deltaMoveSpeed + (float)_hero.basicMoveSpeed * _value;
                    break;
                case BuffSkillType.CooltimeReduction:
                    deltaCooltimeReduction = (float)deltaCooltimeReduction + (float)_hero.basicCooltimeReduction * _value;
                    break;
                case BuffSkillType.DebuffReduction:
                    deltaDebuffReduction = (float)deltaDebuffReduction + (float)_hero.basicDebuffReduction * _value;
                    break;
                case BuffSkillType.SkillAttack:
                    deltaSkillAttack = (float)deltaSkillAttack + (float)_hero.basicSkillAttack * _value;
                    break;
                case BuffSkillType.AttackSpeed:
                    deltaAttackSpeed = (float)deltaAttackSpeed + (float)_hero.basicAttackSpeed * _value;
                    break;
            }
        }

        /// <summary>
        /// Returns 1 minus 0.00014 per point of FinalSpeed, floored at 0.4. FinalSpeed 1000 gives
        /// 0.86, and from about 4286 upward the floor holds. After RevisionMinimumValue, FinalSpeed
        /// is at least 1, so the result stays below 1.
        /// </summary>
        public float GetAttackSpeed()
        {
            return Mathf.Max(0.4f, 1f - ((int)FinalSpeed * 0.00014f));
        }


        #endregion
    }

    /// <summary>
    /// Serializable parameter container with no logic; its obscured fields need casts to plain
    /// types for arithmetic, like the Status fields.
    /// </summary>
    [Serializable]
    public class SpecialAttackInfo
    {
        public ObscuredInt index { get; set; }
        // 타입
        public SpecialAttackType type { get; set; }
        // 공격 대상
        public SpecialAttackTarget target { get; set; }
        // 생성될 횟수
        public ObscuredInt count { get; set; }
        // 공격까지의 시간
        public float warningTime { get; set; }
        // 쿨타임
        public ObscuredFloat cooltime { get; set; }
        // 공격을 유지하는 시간
        public ObscuredFloat holdTime { get; set; }
        // 공격 범위
        public ObscuredFloat range { get; set; }
        // 스킬 인덱스 : 몬스터가 스킬 인덱스를 통해서 공격을 사용한다.
        public ObscuredInt skillIndex { get; set; }
        // 몬스터 스킬 리소스
        public string monsterPrefabName { get; set; }
        // 몬스터 범위 스킬
        public ObscuredFloat radius { get; set; }
    }
}
