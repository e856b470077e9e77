/*
 * Holds one monster's table data and base Stat and turns them into the final battle values of its
 * Status base. RenewFinalStat copies stat into the Final fields, runs the base class's delta and
 * minimum passes, then overrides hit and skill attack. Level, grade and skill ids are ObscuredInt
 * values from the anti-cheat library.
 */
using Script.Data;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.Enum;

[System.Serializable]
public class Monster : Status
{
    public int index { get; set; }
    public MonsterType type { get; set; }
    public int nameCode { get; set; }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt grade { get; set; }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt level { get; set; }
    public string prefabName;
    public E_BattleStyle eBattleStyle;
    public int mentDie { get; set; }
    public int mentFirstSkill { get; set; }
    public int mentSecondSkill { get; set; }
    public float scale;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt passiveSkill;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt firstSkill;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt secondSkill;
    public Stat stat = new Stat();
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] attackIndex = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[3];
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] specialAttackIndex = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[7];

    public int[] mentIndexes = new int[3];

    public Vector3 GuideBook_Position;
    public float GuideBook_Offset;

    public int BundleID;

    /* Temp Data for World Boss Only */
    public short creatureIndex;
    public short zoneIndex;
    /* ~Temp Data for World Boss Only */

    public string Name
    {
        get
        {
            return LocalizationData.Instance.GetWord(nameCode);
        }
    }

    /// <summary>
    /// MemberwiseClone: the copy shares stat and every array with the original.
    /// </summary>
    public Monster ShallowCopy()
    {
        return (Monster)this.MemberwiseClone();
    }

    /// <summary>
    /// Only stat is replaced; attackIndex, specialAttackIndex and mentIndexes stay shared with the
    /// original.
    /// </summary>
    public Monster DeepCopy()
    {
        Monster other = (Monster)this.MemberwiseClone();
        other.stat = stat.DeepCopy();
        return other;
    }

	public override void RenewFinalStat (HeroSettingType settingType = HeroSettingType.None)
	{
		// settingType is not used here.
		AssignBasicStat ();
		SumDeltaStat ();
		RevisionMinimumValue ();

		// Set after both passes, so whatever they left in FinalHit and FinalSkillAttack is
		// replaced by stat.hit and 1.
		FinalHit = stat.hit;
		FinalSkillAttack = (ObscuredFloat)1f;
	}

    private void AssignBasicStat()
    {
        FinalHp = stat.hp;
        FinalDex = stat.dex;
        FinalAtt = stat.att;
        FinalHit = stat.hit;
        FinalAvoid = stat.avoid;
        FinalSpeed = stat.speed;
        FinalElement = stat.element;
        FinalMoveSpeed = stat.moveSpeed;
        FinalCooltimeReduction = stat.cooltimeReduction;
        FinalDebuffReduction = stat.debuffReduction;
        FinalSkillAttack = stat.skillAttack;
    }

    public bool IsOpenWorldBoss
    {
        get
        {
            return type == MonsterType.EliteMonster || type == MonsterType.OpenWorldBoss || type == MonsterType.StageBoss;
        }
    }

	public override int GetLevel ()
	{
		// ObscuredInt converts implicitly to int on return.
		return level;
	}

	public override int GetGrade ()
	{
		return grade;
	}
}
