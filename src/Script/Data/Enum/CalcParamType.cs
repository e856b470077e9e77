/*
 * Defines calculation parameters as static instances of an enhanced-enum type, each with an
 * integer key, a label and a DataUnit that says how its stored value is read. The values come from
 * CalcParamDataHelper, looked up with the instance itself. GetInt returns the raw integer,
 * GetFloat turns a PERMILLE value into a fraction by multiplying by 0.001, and GetBool and
 * GetString answer only for BOOLEAN and STRING units. Two static helpers combine the equipment
 * constants with grade and enhancement level to compute a stat bonus and a random stat range.
 */
using UnityEngine;

namespace Script.Data.Enum
{
    public class CalcParamType : EnhancedEnum.EnumBaseType<CalcParamType>
    {
        /// <summary>
        /// PERMILLE parameters such as this are meant for GetFloat, which scales the stored integer
        /// by a thousandth, e.g. 1500 gives 1.5; GetInt on the same parameter returns the raw 1500.
        /// </summary>
        public static CalcParamType HeroGradeValue1 = new CalcParamType(1, "영웅등급", DataUnit.PERMILLE);

        public static CalcParamType EquipmentGradeValue1 = new CalcParamType(2, "장비등급", DataUnit.PERMILLE);

        /// <summary>
        /// Several parameters share a label, as these three do, so only the key and the field name
        /// tell them apart.
        /// </summary>
        public static CalcParamType HitAttValue1 = new CalcParamType(3, "적중", DataUnit.PERMILLE);
        public static CalcParamType HitAttValue2 = new CalcParamType(4, "적중", DataUnit.PERMILLE);
        public static CalcParamType HitAttValue3 = new CalcParamType(5, "적중", DataUnit.PERMILLE);

        public static CalcParamType CriticalValue1 = new CalcParamType(6, "크리티컬", DataUnit.PERMILLE);

        public static CalcParamType HeroAttValue1 = new CalcParamType(7, "데미지", DataUnit.PERMILLE);
        public static CalcParamType HeroAttValue2 = new CalcParamType(8, "데미지", DataUnit.PERMILLE);

        public static CalcParamType CriticalDamageValue1 = new CalcParamType(9, "크리티컬 데미지", DataUnit.PERMILLE);

        public static CalcParamType AbsorbHpValue1 = new CalcParamType(10, "흡수", DataUnit.PERMILLE);

        public static CalcParamType DebuffTimeValue1 = new CalcParamType(11, "상태이상단축", DataUnit.PERMILLE);

        public static CalcParamType MoveSpeedValue1 = new CalcParamType(12, "이동속도", DataUnit.PERMILLE);

        public static CalcParamType SkillCoolTimeValue1 = new CalcParamType(13, "스킬재사용", DataUnit.PERMILLE);

        public static CalcParamType FightPointValue_HP = new CalcParamType(14, "전투력HP", DataUnit.PERMILLE);
        public static CalcParamType FightPointValue_Att = new CalcParamType(15, "전투력Att", DataUnit.PERMILLE);
        public static CalcParamType FightPointValue_Dex = new CalcParamType(16, "전투력Dex", DataUnit.PERMILLE);
        public static CalcParamType FightPointValue_Hit = new CalcParamType(17, "전투력Hit", DataUnit.PERMILLE);
        public static CalcParamType FightPointValue_Avoid = new CalcParamType(18, "전투력Avoid", DataUnit.PERMILLE);
        public static CalcParamType FightPointValue_Speed = new CalcParamType(19, "전투력Speed", DataUnit.PERMILLE);

        //영웅 강화인자
        public static CalcParamType Param_Point_Hero = new CalcParamType(20, "영웅 포인트", DataUnit.INTEGER);
        /// <summary>
        /// INTEGER parameters make GetFloat return 0, so they must be read with GetInt;
        /// Param_Dissolve_Ruby_Hero is the one PERMILLE entry in this hero group.
        /// </summary>
        public static CalcParamType Param_StrengthPoint_Hero = new CalcParamType(21, "강화", DataUnit.INTEGER);
        public static CalcParamType Param_Pay_Strength_Hero = new CalcParamType(22, "강화비용", DataUnit.INTEGER);
        public static CalcParamType Param_Pay_Combine_Hero = new CalcParamType(23, "합성비용", DataUnit.INTEGER);
        public static CalcParamType Param_Pay_Evolution_Hero = new CalcParamType(24, "진화비용", DataUnit.INTEGER);
        public static CalcParamType Param_Pay_Transcend_Hero = new CalcParamType(25, "초월비용", DataUnit.INTEGER);
        public static CalcParamType Param_Dissolve_Coin_Hero = new CalcParamType(26, "코인획득", DataUnit.INTEGER);
        public static CalcParamType Param_Dissolve_Ruby_Hero = new CalcParamType(27, "루비획득", DataUnit.PERMILLE);
        public static CalcParamType Param_Dissolve_Piece1_Hero = new CalcParamType(28, "조각획득", DataUnit.INTEGER);
        public static CalcParamType Param_Dissolve_Piece2_Hero = new CalcParamType(29, "조각획득", DataUnit.INTEGER);

        //펫 강화인자
        public static CalcParamType Param_Point_Pet = new CalcParamType(30, "펫 포인트", DataUnit.INTEGER);
        /// <summary>
        /// Pet keys 30 to 39 follow the hero keys 20 to 29 one for one, ten higher, with the same
        /// labels and units.
        /// </summary>
        public static CalcParamType Param_StrengthPoint_Pet = new CalcParamType(31, "강화", DataUnit.INTEGER);
        public static CalcParamType Param_Pay_Strength_Pet = new CalcParamType(32, "강화비용", DataUnit.INTEGER);
        public static CalcParamType Param_Pay_Combine_Pet = new CalcParamType(33, "합성비용", DataUnit.INTEGER);
        public static CalcParamType Param_Pay_Evolution_Pet = new CalcParamType(34, "진화비용", DataUnit.INTEGER);
        public static CalcParamType Param_Pay_Transcend_Pet = new CalcParamType(35, "초월비용", DataUnit.INTEGER);
        public static CalcParamType Param_Dissolve_Coin_Pet = new CalcParamType(36, "코인획득", DataUnit.INTEGER);
        public static CalcParamType Param_Dissolve_Ruby_Pet = new CalcParamType(37, "루비획득", DataUnit.PERMILLE);
        public static CalcParamType Param_Dissolve_Piece1_Pet = new CalcParamType(38, "조각획득", DataUnit.INTEGER);
        public static CalcParamType Param_Dissolve_Piece2_Pet = new CalcParamType(39, "조각획득", DataUnit.INTEGER);

        //장비 강화인자
        public static CalcParamType Param_Point_Equip = new CalcParamType(40, "장비 포인트", DataUnit.INTEGER);
        /// <summary>
        /// The equipment group has no StrengthPoint entry, so its keys 40 to 47 do not line up one
        /// for one with the hero and pet groups.
        /// </summary>
        public static CalcParamType Param_Pay_Strength_Equip = new CalcParamType(41, "강화비용", DataUnit.INTEGER);
        public static CalcParamType Param_Pay_Combine_Equip = new CalcParamType(42, "랜덤진화 진화석", DataUnit.INTEGER);
        public static CalcParamType Param_Pay_Evolution_Equip = new CalcParamType(43, "고정진화 진화석", DataUnit.INTEGER);
        public static CalcParamType Param_Dissolve_Coin_Equip = new CalcParamType(44, "코인획득", DataUnit.INTEGER);
        public static CalcParamType Param_Dissolve_Stone_Equip = new CalcParamType(45, "진화석 획득", DataUnit.INTEGER);
        public static CalcParamType Param_Dissolve_Piece1_Equip = new CalcParamType(46, "조각획득", DataUnit.INTEGER);
        public static CalcParamType Param_Dissolve_Piece2_Equip = new CalcParamType(47, "조각획득", DataUnit.INTEGER);

        public static CalcParamType FriendBattle_HP = new CalcParamType(48, "친구배틀 HP", DataUnit.PERMILLE);
        public static CalcParamType FriendBattle_Att = new CalcParamType(49, "친구배틀 Att", DataUnit.PERMILLE);
        public static CalcParamType FriendBattle_Dex = new CalcParamType(50, "친구배틀 Dex", DataUnit.PERMILLE);
        public static CalcParamType FriendBattle_Hit = new CalcParamType(51, "친구배틀 Hit", DataUnit.PERMILLE);
        public static CalcParamType FriendBattle_Avoid = new CalcParamType(52, "친구배틀 Avoid", DataUnit.PERMILLE);
        public static CalcParamType FriendBattle_Speed = new CalcParamType(53, "친구배틀 Speed", DataUnit.PERMILLE);

        public static CalcParamType HeroSkillLevelUp = new CalcParamType(54, "영웅스킬레벨", DataUnit.PERMILLE);
        public static CalcParamType TeambuffLevelUp = new CalcParamType(55, "팀버프 레벨", DataUnit.PERMILLE);
        public static CalcParamType HeroSkillLevelPrice = new CalcParamType(56, "영웅스킬 레벨업 가격", DataUnit.INTEGER);
        public static CalcParamType TeambuffLevelPrice = new CalcParamType(57, "팀버프 레벨업 가격", DataUnit.INTEGER);

        public static CalcParamType HeroBuffDuration = new CalcParamType(58, "영웅스킬 버프시간", DataUnit.PERMILLE);

        /// <summary>
        /// Per-stat base constants read with GetInt by GetEquipStat, which scales them by grade and
        /// by the min and max random factors.
        /// </summary>
        public static CalcParamType AttEquipmentConst = new CalcParamType(59, "장비 att 상수", DataUnit.INTEGER);
        public static CalcParamType DexEquipmentConst = new CalcParamType(60, "장비 dex 상수", DataUnit.INTEGER);
        public static CalcParamType HpEquipmentConst = new CalcParamType(61, "장비 HP 상수", DataUnit.INTEGER);
        public static CalcParamType HitEquipmentConst = new CalcParamType(62, "장비 hit 상수", DataUnit.INTEGER);
        public static CalcParamType AvoidEquipmentConst = new CalcParamType(63, "장비 avoid 상수", DataUnit.INTEGER);
        public static CalcParamType SpeedEquipmentConst = new CalcParamType(64, "장비 speed 상수", DataUnit.INTEGER);
        /// <summary>
        /// Read as fractions by GetEquipStat to set the two ends of the random range; e.g. stored
        /// 800 and 1200 give factors 0.8 and 1.2.
        /// </summary>
        public static CalcParamType MinRandConst = new CalcParamType(65, "장비 랜덤 최소 상수", DataUnit.PERMILLE);
        public static CalcParamType MaxRandConst = new CalcParamType(66, "장비 랜덤 최대 상수", DataUnit.PERMILLE);

        /// <summary>
        /// Per-stat enhancement factors shared by GetEquipStrengthStat and GetEquipStat; being
        /// PERMILLE, they reach the formulas as thousandths.
        /// </summary>
        public static CalcParamType AttStrengthConst = new CalcParamType(67, "장비 강화 att 상수", DataUnit.PERMILLE);
        public static CalcParamType DexStrengthConst = new CalcParamType(68, "장비 강화 dex 상수", DataUnit.PERMILLE);
        public static CalcParamType HpStrengthConst  = new CalcParamType(69, "장비 강화 hp 상수", DataUnit.PERMILLE);
        public static CalcParamType HitStrengthConst = new CalcParamType(70, "장비 강화 hit 상수", DataUnit.PERMILLE);
        public static CalcParamType AvoidStrengthConst = new CalcParamType(71, "장비 강화 avoid 상수", DataUnit.PERMILLE);
        public static CalcParamType SpeedStrengthConst = new CalcParamType(72, "장비 강화 speed 상수", DataUnit.PERMILLE);

        public static CalcParamType DispatchConst = new CalcParamType(73, "파견 상수", DataUnit.INTEGER);
        public static CalcParamType ExploreConst = new CalcParamType(74, "탐험 상수", DataUnit.INTEGER);
        public static CalcParamType TrainingConst = new CalcParamType(75, "훈련 상수", DataUnit.INTEGER);

        /// <summary>
        /// Among the parameters declared here, keys jump from 75 to 85 and again to 89, so the keys
        /// are not contiguous.
        /// </summary>
        public static CalcParamType TeambuffLevelMaterial = new CalcParamType(85, "팀버프 레벨업 재료", DataUnit.INTEGER);

        /// <summary>
        /// Six parameters share one label; only the numbered field names separate them.
        /// </summary>
        public static CalcParamType OpenWorldBattlePoint1 = new CalcParamType(89, "오픈월드 전투력 제한", DataUnit.INTEGER);
        public static CalcParamType OpenWorldBattlePoint2 = new CalcParamType(90, "오픈월드 전투력 제한", DataUnit.INTEGER);
        public static CalcParamType OpenWorldBattlePoint3 = new CalcParamType(91, "오픈월드 전투력 제한", DataUnit.INTEGER);
        public static CalcParamType OpenWorldBattlePoint4 = new CalcParamType(92, "오픈월드 전투력 제한", DataUnit.INTEGER);
        public static CalcParamType OpenWorldBattlePoint5 = new CalcParamType(93, "오픈월드 전투력 제한", DataUnit.INTEGER);
        public static CalcParamType OpenWorldBattlePoint6 = new CalcParamType(94, "오픈월드 전투력 제한", DataUnit.INTEGER);

        public static CalcParamType Battletime = new CalcParamType(95, "대전 유지시간", DataUnit.INTEGER);

        /// <summary>
        /// Returns only the amount added by enhancement, curValue × factor × strength; e.g.
        /// curValue 100, a factor stored as 50 (0.05) and strength 3 give 15. Any unlisted stat
        /// type, or strength 0, gives 0.
        /// </summary>
        public static float GetEquipStrengthStat(E_StatType st, int strength, float curValue)
        {
            switch (st)
            {
                case E_StatType.Att:
                    return curValue * AttStrengthConst.GetFloat() * strength;
                case E_StatType.Dex:
                    return curValue * DexStrengthConst.GetFloat() * strength;
                case E_StatType.HP:
                    return curValue * HpStrengthConst.GetFloat() * strength;
                case E_StatType.Hit:
                    return curValue * HitStrengthConst.GetFloat() * strength;
                case E_StatType.Avoid:
                    return curValue * AvoidStrengthConst.GetFloat() * strength;
                case E_StatType.Speed:
                    return curValue * SpeedStrengthConst.GetFloat() * strength;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Works in two steps: each bound is first const × random factor × grade + value, then each
        /// bound is raised by bound × strength factor × strength. E.g. const 10, factors 0.8 and
        /// 1.2, grade 2 and value 5 give 21 and 29; strength factor 0.05 with strength 2 turns
        /// these into 23.1 and 31.9. For an unlisted stat type both constants stay 0, so min and
        /// max both equal value.
        /// </summary>
        public static void GetEquipStat(E_StatType st, int grade, int strength, float value, out float min, out float max)
        {
            float constValue = 0;
            float constStrength = 0;

            switch (st)
            {
                case E_StatType.Att:
                    constValue = AttEquipmentConst.GetInt();
                    constStrength = AttStrengthConst.GetFloat();
                    break;
                case E_StatType.Dex:
                    constValue = DexEquipmentConst.GetInt();
                    constStrength = DexStrengthConst.GetFloat();
                    break;
                case E_StatType.HP:
                    constValue = HpEquipmentConst.GetInt();
                    constStrength = HpStrengthConst.GetFloat();
                    break;
                case E_StatType.Hit:
                    constValue = HitEquipmentConst.GetInt();
                    constStrength = HitStrengthConst.GetFloat();
                    break;
                case E_StatType.Avoid:
                    constValue = AvoidEquipmentConst.GetInt();
                    constStrength = AvoidStrengthConst.GetFloat();
                    break;
                case E_StatType.Speed:
                    constValue = SpeedEquipmentConst.GetInt();
                    constStrength = SpeedStrengthConst.GetFloat();
                    break;
                default:
                    break;
            }

            // Both bounds share the grade multiplier, so grade 0 collapses min and max to value
            // before enhancement is applied.
            min = constValue * MinRandConst.GetFloat() * grade + value;
            max = constValue * MaxRandConst.GetFloat() * grade + value;

            // Enhancement scales the whole bound, value included, so a larger value also gains
            // more per strength level.
            min = min + (min * constStrength * (strength));
            max = max + (max * constStrength * (strength));
        }

		// Runs the field initializers before GetByKey is first called, so every key is registered.
		static CalcParamType()
		{
		}

		public static CalcParamType GetByKey(int key)
		{
			return GetBaseByKey(key);
		}

		public bool IsInteger
		{
			get { return Data_Unit.IsInteger; }
		}

        public readonly DataUnit Data_Unit;

		/// <summary>
		/// The label goes to the base type as its value alongside the key; the unit is fixed here,
		/// and the getters check it before reading.
		/// </summary>
		public CalcParamType(int key, string value, DataUnit dataUnit)
			: base(key, value)
		{
            Data_Unit = dataUnit;
		}

		/// <summary>
		/// Returns false for any non-BOOLEAN parameter or when BasisDataHelper has no instance;
		/// none of the parameters declared here use BOOLEAN, so for them this always returns false.
		/// </summary>
		public bool GetBool()
		{
			if (Data_Unit != DataUnit.BOOLEAN)
				return false;

			if (BasisDataHelper.Instance == null)
				return false;

			return CalcParamDataHelper.Instance.GetBool(this);
		}

		/// <summary>
		/// Gives an empty string for non-STRING units or when CalcParamDataHelper has no instance;
		/// no parameter declared here uses STRING.
		/// </summary>
		public string GetString()
		{
			if (Data_Unit != DataUnit.STRING)
				return string.Empty;

			if (CalcParamDataHelper.Instance == null)
				return string.Empty;

			return CalcParamDataHelper.Instance.GetString(this);
		}

		/// <summary>
		/// Unlike the other getters, reads the raw stored integer for any unit, so a PERMILLE
		/// parameter comes back unscaled; the 0 returned when CalcParamDataHelper has no instance
		/// cannot be told apart from a stored 0.
		/// </summary>
		public int GetInt()
		{
			if (CalcParamDataHelper.Instance == null)
				return 0;

			return CalcParamDataHelper.Instance.GetInt(this);
		}

        /// <summary>
        /// Only PERMILLE parameters produce a value, and INTEGER ones give 0 instead of their
        /// stored number; e.g. a stored 250 becomes 0.25.
        /// </summary>
        public float GetFloat()
        {
            float result = 0f;

            if (Data_Unit != DataUnit.PERMILLE)
                return result;

            if (CalcParamDataHelper.Instance == null)
                return result;

            result = CalcParamDataHelper.Instance.GetInt(this);

            //수식에서는 천분율 단위로 씀.
            return result * 0.001f;
        }
    }
}
