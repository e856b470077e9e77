/*
 * Models one collectible hero: its progression (level, grade, strength, transcendence, skill
 * levels), its equipment slots, and the battle stats built from them. Stats flow in layers:
 * RenewBasicStat builds basic* values from table data, progression and equipment;
 * SetAdditionalStat fills add* values from pet, reputation, friend, guild, team, collection,
 * set-equipment and passive buffs; RenewFinalStat writes basic + add (+ delta) into the inherited
 * Final* fields. The setAddStat flag caches the additional layer until ForceRenewFinalStat or
 * IngameInit clears it, and isFixedStat, set by server-sent stats, freezes both lower layers. The
 * remaining members are eligibility checks and cost formulas read from table parameters.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data;
using Script.Data.Enum;
using UnityEngine;

[Serializable]
public class Hero : Status
{
	public UserInfo userInfo;

	/// <summary>
	/// Per-owned-hero identity; matched against the leader id, the passive-skill lineup and the
	/// equip-collection helper, unlike ID, which picks the hero's table row.
	/// </summary>
	public ObscuredInt NetID;

	public ObscuredInt skill1Level;

	public ObscuredInt skill2Level;

	/// <summary>
	/// Skill id of the extra passive; zero means none is set and AddPassiveSkillBuffInStatDesc
	/// skips it.
	/// </summary>
	public ObscuredInt addPassiveSkill;

	public bool isEnemy;

	public bool isNew;

	public bool isDetail;

	public AdventureType adventureType;

	/// <summary>
	/// Cache flag for the additional-stat layer: set by SetAdditionalStat and checked by
	/// RenewFinalStat, so buffs are gathered once per session until IngameInit or
	/// ForceRenewFinalStat clears it.
	/// </summary>
	private bool setAddStat;

	public bool isSeat3;

	public bool isSeat6;

	public bool onIngredient;

	private bool _isEquipCollection;

	public bool isSelect;

	/// <summary>
	/// Filled from the immuneDebuff lists of every buff source during SetAdditionalStat, with
	/// duplicates skipped; cleared at the start of each rebuild and read by IsImmune.
	/// </summary>
	public System.Collections.Generic.List<DebuffType> immuneDebuffs = new System.Collections.Generic.List<DebuffType>();

	public ObscuredInt ID { get; set; }

	public HeroInfoData Data { get; set; }

	public ObscuredInt curLevel { get; set; }

	public ObscuredInt totalExp { get; set; }

	public ObscuredInt curGrade { get; set; }

	public ObscuredInt curStrength { get; set; }

	public ObscuredInt totalStrengthExp { get; set; }

	public ObscuredInt curTranscend { get; set; }

	public ObscuredInt curLevelTrans { get; set; }

	public bool isLocked { get; set; }

	public Equipment[] equipment { get; set; }

	public short userHeroDungeonIndex { get; set; }

	public Vector3 lastSendPos { get; set; }

	public float lastSendHp { get; set; }

	/// <summary>
	/// True once SetFixedBasicStat has stored server-provided values; while set, RenewBasicStat
	/// does nothing and RenewFinalStat does not rebuild the add* layer, so the received totals are
	/// kept.
	/// </summary>
	public bool isFixedStat { get; set; }

	public bool isNetworkMine { get; set; }

	public int uidOfMaster { get; set; }

	public int sceneNo { get; set; }

	public byte equipEffect { get; set; }

	/// <summary>
	/// Basic layer: the six integer stats are the grade, level, strength, transcendence and
	/// equipment sum from RenewBasicStat, or values sent by the server.
	/// </summary>
	internal ObscuredInt basicHp { get; set; }

	internal ObscuredInt basicDex { get; set; }

	internal ObscuredInt basicAtt { get; set; }

	internal ObscuredInt basicHit { get; set; }

	internal ObscuredInt basicAvoid { get; set; }

	internal ObscuredInt basicSpeed { get; set; }

	internal ObscuredFloat basicElement { get; set; }

	internal ObscuredFloat basicAbsorbHp { get; set; }

	internal ObscuredFloat basicAttackSpeed { get; set; }

	internal ObscuredFloat basicMoveSpeed { get; set; }

	internal ObscuredFloat basicCooltimeReduction { get; set; }

	internal ObscuredFloat basicDebuffReduction { get; set; }

	internal ObscuredFloat basicSkillAttack { get; set; }

	/// <summary>
	/// Additional layer, written only inside this class: zeroed and rebuilt by SetAdditionalStat,
	/// or derived as server total minus basic by SetFixedAddedStat.
	/// </summary>
	public ObscuredInt addHp { get; private set; }

	public ObscuredInt addDex { get; private set; }

	public ObscuredInt addAtt { get; private set; }

	public ObscuredInt addHit { get; private set; }

	public ObscuredInt addAvoid { get; private set; }

	public ObscuredInt addSpeed { get; private set; }

	public ObscuredFloat addElement { get; private set; }

	public ObscuredFloat addAbsorbHp { get; private set; }

	public ObscuredFloat addAttackSpeed { get; private set; }

	public ObscuredFloat addMoveSpeed { get; private set; }

	public ObscuredFloat addCooltimeReduction { get; private set; }

	public ObscuredFloat addDebuffReduction { get; private set; }

	public ObscuredFloat addSkillAttack { get; private set; }

	public HeroSettingType curHeroSetting { get; private set; }

	public NetworkUserInfo networkUserInfo { get; set; }

	public ObscuredInt FightPoint
	{
		get
		{
			return HeroFightPoint;
		}
	}

	/// <summary>
	/// Weighted sum of the six integer final stats, with each weight read from a table parameter;
	/// every stat is cast to int before weighting and the float total is truncated once at the end.
	/// It is only meaningful after RenewFinalStat has filled the Final* values.
	/// </summary>
	private ObscuredInt HeroFightPoint
	{
		get
		{
			return (int)((int)FinalHp * CalcParamType.FightPointValue_HP.GetFloat() + (int)FinalAtt * CalcParamType.FightPointValue_Att.GetFloat() + (int)FinalDex * CalcParamType.FightPointValue_Dex.GetFloat() + (int)FinalHit * CalcParamType.FightPointValue_Hit.GetFloat() + (int)FinalAvoid * CalcParamType.FightPointValue_Avoid.GetFloat() + (int)FinalSpeed * CalcParamType.FightPointValue_Speed.GetFloat());
		}
	}

	/// <summary>
	/// Grade 6 is treated as the top grade here and in CanEvolution, IsEvolution, IsTransLevel and
	/// canEquipAttackRelic.
	/// </summary>
	public bool isMaxGrade
	{
		get
		{
			return (int)curGrade == 6;
		}
	}

	/// <summary>
	/// The cap rises with level transcendence: a base cap of 60 with curLevelTrans 2 gives 62.
	/// </summary>
	public int maxLevel
	{
		get
		{
			return BasisType.UNIT_MAX_LEVEL.GetInt() + (int)curLevelTrans;
		}
	}

	public bool isMaxLevel
	{
		get
		{
			return (int)curLevel == maxLevel;
		}
	}

	public bool isMaxStrength
	{
		get
		{
			return (int)curStrength == BasisType.HERO_UPGRADE_MAX.GetInt();
		}
	}

	public bool isMaxTranscend
	{
		get
		{
			// Three is the transcendence ceiling, matching the Mathf.Min(curTranscend, 3) clamp in
			// GetPrefab and the four names in GetTransName.
			return (int)curTranscend == 3;
		}
	}

	public bool canEquipWing
	{
		get
		{
			return (int)curTranscend > 0;
		}
	}

	public bool isOriginGradeSix
	{
		get
		{
			return Data.grade == 6;
		}
	}

	/// <summary>
	/// Relic slots unlock by current grade: support at 2, defend at 4, attack at 6.
	/// </summary>
	public bool canEquipAttackRelic
	{
		get
		{
			return (int)curGrade >= 6;
		}
	}

	public bool canEquipDefendRelic
	{
		get
		{
			return (int)curGrade >= 4;
		}
	}

	public bool canEquipSupportRelic
	{
		get
		{
			return (int)curGrade >= 2;
		}
	}

	public bool isEquip
	{
		get
		{
			// A hero counts as in use when it sits in either seat lineup or is away on dispatch,
			// exploration or training.
			if (isSeat3 || isSeat6 || IsAdventure)
			{
				return true;
			}
			return false;
		}
	}

	public bool isEquipOn
	{
		get
		{
			// The answer depends on which UI manager instance is alive, so the same hero can
			// report differently on different screens.
			if (BaseUIManager<HeroUIManager>.IsInstance && isSeat3)
			{
				return true;
			}
			if (BaseUIManager<Seat6UIManager>.IsInstance && isSeat6)
			{
				return true;
			}
			if (BaseUIManager<CombiUIManager>.IsInstance && isEquip)
			{
				return true;
			}
			return false;
		}
	}

	public bool isLeaderOn
	{
		get
		{
			if ((int)NetID == GameDataManager.Instance.userInfo.LeaderID)
			{
				return true;
			}
			return false;
		}
	}

	public int ReqTranscendStone
	{
		get
		{
			// The table cost for the next transcend step is doubled per base grade above 1: base
			// grade 3 multiplies it by 2^(3-1) = 4.
			return BasisType.TRANS_STONE.GetInt((int)curTranscend + 1) * (int)Mathf.Pow(2f, Data.grade - 1);
		}
	}

	public bool isEquipCollection
	{
		get
		{
			return _isEquipCollection;
		}
		set
		{
			_isEquipCollection = value;
			// Besides storing the flag, the setter forwards it with NetID to the helper, so each
			// assignment also updates the helper's record.
			HeroDataHelper.Instance.EquipCollectionID(NetID, value);
		}
	}

	public bool isFixPassiveOpen
	{
		get
		{
			return Data.grade >= 3;
		}
	}

	public bool isAddPassiveOpen
	{
		get
		{
			return true;
		}
	}

	public bool isSkillLevelUpOpen
	{
		get
		{
			return (int)curTranscend >= BasisType.HERO_SKILL_LEVELUP_CAN_TRANS_LEVEL.GetInt();
		}
	}

	public bool isMaxLevelTrans
	{
		get
		{
			return (int)curLevelTrans >= BasisType.HERO_LEVEL_TRANS_MAX.GetInt();
		}
	}

	public int MaxUpradeExp
	{
		get
		{
			// Strength exp needed for a full bar: the per-grade exp unit times the maximum
			// strength, so grade-specific unit 50 and max 10 give 500.
			return BasisType.HERO_UPGRADE_EXP.GetInt(curGrade) * BasisType.HERO_UPGRADE_MAX.GetInt();
		}
	}

	public bool CanTrans
	{
		get
		{
			// All three requirements must hold: not yet at transcendence 3, enough stones matching
			// this hero's element, and enough Segel goods for GetTranscendenceCoin.
			if (!isMaxTranscend && ItemDataHelper.Instance.GetItemData(eItemType.TranscendenceStone, Constant.ToInt(elementType)).GetItemCount() >= ReqTranscendStone && GameDataManager.Instance.GetGoodsPoint(RewardDataType.Segel) >= GetTranscendenceCoin())
			{
				return true;
			}
			return false;
		}
	}

	public bool CanSkillLevelUp1
	{
		get
		{
			// Requires the transcendence unlock and a skill below the max level; the stone count
			// is compared against the first required item of the upgrade entry for this skill
			// level and current grade.
			if (isSkillLevelUpOpen && (int)skill1Level != BasisType.HERO_SKILL_MAX_LEVEL.GetInt())
			{
				SkillUpgrade skillUpgadeData = SkillUpgradeDataHelper.Instance.GetSkillUpgadeData(skill1Level, curGrade);
				if (ItemDataHelper.Instance.GetItemData(eItemType.HeroSkillUpgradeStone, 0).GetItemCount() >= skillUpgadeData.needItem[0].count)
				{
					return true;
				}
			}
			return false;
		}
	}

	public bool CanSkillLevelUp2
	{
		get
		{
			if (isSkillLevelUpOpen && (int)skill2Level != BasisType.HERO_SKILL_MAX_LEVEL.GetInt())
			{
				SkillUpgrade skillUpgadeData = SkillUpgradeDataHelper.Instance.GetSkillUpgadeData(skill2Level, curGrade);
				if (ItemDataHelper.Instance.GetItemData(eItemType.HeroSkillUpgradeStone, 0).GetItemCount() >= skillUpgadeData.needItem[0].count)
				{
					return true;
				}
			}
			return false;
		}
	}

	public bool CanEvolution
	{
		get
		{
			if (curGrade == 6)
			{
				return false;
			}
			// Number of material heroes needed: the grade's required exp divided by the exp each
			// material gives, so 300 / 100 means three heroes from GetEvoluteList.
			int num = BasisType.HERO_EVOLUTE_NEED_EXP.GetInt((int)curGrade) / BasisType.HERO_EVOLUTE_EXP.GetInt((int)curGrade);
			System.Collections.Generic.List<Hero> evoluteList = HeroDataHelper.Instance.GetEvoluteList(this, true);
			if (IsEvolution && evoluteList.Count >= num)
			{
				return true;
			}
			return false;
		}
	}

	public bool CanTransLevel
	{
		get
		{
			// Level transcendence needs at least one material hero from GetBustLimitList on top of
			// the IsTransLevel conditions.
			System.Collections.Generic.List<Hero> bustLimitList = HeroDataHelper.Instance.GetBustLimitList(this, true);
			if (IsTransLevel && bustLimitList.Count > 0)
			{
				return true;
			}
			return false;
		}
	}

	public bool IsEvolution
	{
		get
		{
			if (curGrade == 6)
			{
				return false;
			}
			// Evolution is open only below grade 6 with both level and strength at their caps.
			if (curGrade != 6 && isMaxLevel && isMaxStrength)
			{
				return true;
			}
			return false;
		}
	}

	public bool IsTransLevel
	{
		get
		{
			// Level transcendence is the grade-6 counterpart of evolution: top grade, full
			// strength and curLevelTrans still below its table maximum.
			if (curGrade == 6 && isMaxStrength && !isMaxLevelTrans)
			{
				return true;
			}
			return false;
		}
	}

	public bool IsAdventure
	{
		get
		{
			return adventureType == AdventureType.Dispatch || adventureType == AdventureType.Exploration || adventureType == AdventureType.Training;
		}
	}

	public bool IsEquipment
	{
		get
		{
			// True as soon as any slot holds an Equipment object; a slot object with ID -1 still
			// counts here, unlike in RenewBasicStat.
			for (int i = 0; i < equipment.Length; i++)
			{
				if (equipment[i] != null)
				{
					return true;
				}
			}
			return false;
		}
	}

	public Hero()
	{
		// ID -1 marks a hero with no table row yet; SetId later sets the real id and loads Data.
		ID = -1;
		// The slot count is fixed at construction; Copy and the stat loops index this array
		// directly.
		equipment = new Equipment[Globals.MAX_EQUIP_COUNT];
		curLevel = 1;
		skill1Level = 1;
		skill2Level = 1;
	}

	public Hero DeepCopy()
	{
		// MemberwiseClone copies fields shallowly, so the clone shares the equipment array,
		// immuneDebuffs list and ObscuredInt values with this hero; only Data is replaced by its
		// own deep copy.
		Hero obj = (Hero)MemberwiseClone();
		obj.Data = Data.DeepCopy();
		return obj;
	}

	public void SetHeroData(int index)
	{
		// On an unknown id a popup shows the id and the method returns, leaving Data and
		// elementType as they were.
		if (!HeroDataHelper.Instance.heroDic.ContainsKey(index))
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(string.Format("Error! Hero ID : {0}", index));
			return;
		}
		Data = HeroDataHelper.Instance.heroDic[index];
		elementType = Data.elementType;
	}

	public void SetId(int id)
	{
		ID = id;
		SetHeroData(id);
	}

	/// <summary>
	/// Reads a hero from a SmartFox ISFSObject whose entries use numeric string keys.
	/// </summary>
	public void SetHeroFromSFSObject(Sfs2X.Entities.Data.ISFSObject data, int uid)
	{
		userHeroDungeonIndex = data.GetShort("1");
		SetId(data.GetInt("2"));
		curGrade = data.GetByte("3");
		curLevel = data.GetInt("4");
		curStrength = data.GetInt("5");
		curTranscend = data.GetInt("6");
		// Basic stats must be stored before added stats, because SetFixedAddedStat subtracts the
		// basic values from the received totals.
		SetFixedBasicStat(data.GetIntArray("7"));
		SetFixedAddedStat(data.GetIntArray("8"));
		isNetworkMine = uid == GameDataManager.Instance.userInfo.ID;
		short[] shortArray = data.GetShortArray("9");
		// Positions come as shorts in hundredths, so 1234 becomes 12.34 units.
		lastSendPos = new Vector3((float)shortArray[0] * 0.01f, (float)shortArray[1] * 0.01f, (float)shortArray[2] * 0.01f);
		uidOfMaster = uid;
		// Key "10" is optional; when absent, lastSendHp keeps its previous value.
		if (data.ContainsKey("10"))
		{
			lastSendHp = data.GetInt("10");
		}
		equipEffect = data.GetByte("11");
	}

	/// <summary>
	/// Builds the six integer basic stats from table data, grade, level, strength, transcendence
	/// and equipment, unless server-fixed stats are in place.
	/// </summary>
	public void RenewBasicStat()
	{
		if (!isFixedStat)
		{
			Stat stat = Data.stat.DeepCopy();
			Stat stat2 = new Stat();
			// The grade-scaled stat is the common base: level, strength and transcendence
			// increments are each computed from it, not from each other, so they add rather than
			// compound.
			stat2.SetStatByGrade(new StatRate(Data.eBattleStyle), curGrade, stat);
			Stat lhs = new Stat();
			lhs.SetStatByIndex(stat2, curLevel, new StatRate(Data.eBattleStyle, E_HeroUnitStateID.Level));
			Stat lhs2 = new Stat();
			lhs2.SetStatByIndex(stat2, curStrength, new StatRate(Data.eBattleStyle, E_HeroUnitStateID.Strength));
			Stat lhs3 = new Stat();
			lhs3.SetStatByIndex(stat2, curTranscend, new StatRate(Data.eBattleStyle, E_HeroUnitStateID.Transcend));
			Stat rhs = new Stat();
			for (int i = 0; i < equipment.Length; i++)
			{
				// Empty slots and slot objects with ID -1 are skipped; each equipped item
				// refreshes its own final stat before it is summed.
				if (equipment[i] != null && equipment[i].ID != -1)
				{
					equipment[i].RenewFinalStat();
					rhs += equipment[i].FanalStat;
				}
			}
			stat = stat2 + lhs + lhs2 + lhs3 + rhs;
			basicHp = stat.hp;
			basicDex = stat.dex;
			basicAtt = stat.att;
			basicHit = stat.hit;
			basicAvoid = stat.avoid;
			basicSpeed = stat.speed;
			// The float stats are copied straight from the table row and are not scaled by grade,
			// level or equipment.
			basicElement = Data.stat.element;
			basicAbsorbHp = Data.stat.absorbHp;
			basicMoveSpeed = Data.stat.moveSpeed;
			basicCooltimeReduction = Data.stat.cooltimeReduction;
			basicDebuffReduction = Data.stat.debuffReduction;
			basicSkillAttack = Data.stat.skillAttack;
		}
	}

	/// <summary>
	/// Sets one add* value to a stat multiplied by value: integer stats scale the passed Stat and
	/// are truncated, float stats scale the table row's stat. For example, att 850 with value 0.1
	/// gives addAtt 85.
	/// </summary>
	private void PassiveSkill(Stat s, E_StatType stat, float value)
	{
		switch (stat)
		{
		case E_StatType.Dex:
			addDex = (int)((float)s.dex * value);
			break;
		case E_StatType.Att:
			addAtt = (int)((float)s.att * value);
			break;
		case E_StatType.Hit:
			addHit = (int)((float)s.hit * value);
			break;
		case E_StatType.Speed:
			addSpeed = (int)((float)s.speed * value);
			break;
		case E_StatType.Avoid:
			addAvoid = (int)((float)s.avoid * value);
			break;
		case E_StatType.HP:
			addHp = (int)((float)s.hp * value);
			break;
		case E_StatType.Element:
			addElement = Data.stat.element * value;
			break;
		case E_StatType.MoveSpeed:
			addMoveSpeed = (float)Data.stat.moveSpeed * value;
			break;
		case E_StatType.CooltimeReduction:
			addCooltimeReduction = (float)Data.stat.cooltimeReduction * value;
			break;
		case E_StatType.DebuffReduction:
			addDebuffReduction = (float)Data.stat.debuffReduction * value;
			break;
		case E_StatType.SkillAttack:
			addSkillAttack = (float)Data.stat.skillAttack * value;
			break;
		}
	}

	/// <summary>
	/// Adds the current add* values onto the basic layer in place, so repeated calls keep adding.
	/// </summary>
	private void AddPassiveStat()
	{
		basicHp += addHp;
		basicDex += addDex;
		basicAtt += addAtt;
		basicHit += addHit;
		basicAvoid += addAvoid;
		basicSpeed += addSpeed;
		basicElement = (float)basicElement + (float)addElement;
		basicAbsorbHp = (float)basicAbsorbHp + (float)addAbsorbHp;
		basicMoveSpeed = (float)basicMoveSpeed + (float)addMoveSpeed;
		basicCooltimeReduction = (float)basicCooltimeReduction + (float)addCooltimeReduction;
		basicDebuffReduction = (float)basicDebuffReduction + (float)addDebuffReduction;
		basicSkillAttack = (float)basicSkillAttack + (float)addSkillAttack;
	}

	public void IngameInit()
	{
		// In multi dungeons the server-fixed stats are kept; elsewhere local computation resumes.
		// The buff cache is cleared in both cases.
		if (!Globals.IsMultiDungeon)
		{
			isFixedStat = false;
		}
		setAddStat = false;
	}

	/// <summary>
	/// Zeros the inherited delta fields so the next rebuild starts without earlier changes.
	/// </summary>
	public void InitDelta()
	{
		deltaAbsorbHp = 0f;
		deltaAtt = 0;
		deltaAttackSpeed = 0f;
		deltaAvoid = 0;
		deltaCooltimeReduction = 0f;
		deltaDebuffReduction = 0f;
		deltaDex = 0;
		deltaElement = 0f;
		deltaHit = 0;
		deltaHp = 0;
		deltaMoveSpeed = 0f;
		deltaSkillAttack = 0f;
		deltaSpeed = 0;
	}

	public override void RenewFinalStat(HeroSettingType settingType = HeroSettingType.None)
	{
		// HeroSettingType value 0 (None) keeps the previous setting, so callers can refresh stats
		// without changing context.
		if (settingType != 0)
		{
			curHeroSetting = settingType;
		}
		if (!isFixedStat && !setAddStat)
		{
			SetAdditionalStat();
		}
		// Final values are rebuilt from scratch each call, basic first and then additional, which
		// lets the method run repeatedly without stacking.
		AssignBasicStat();
		SumAdditionalStat();
		SumDeltaStat();
		RevisionMinimumValue();
	}

	/// <summary>
	/// Full rebuild in dependency order: deltas cleared, buff cache cleared, basic stats
	/// recomputed, then RenewFinalStat gathers buffs against the new basic values. Percentage buffs
	/// read basic*, so recomputing basic first keeps them current.
	/// </summary>
	public void ForceRenewFinalStat(HeroSettingType settingType)
	{
		InitDelta();
		setAddStat = false;
		RenewBasicStat();
		RenewFinalStat(settingType);
	}

	private void AssignBasicStat()
	{
		FinalHp = basicHp;
		FinalDex = basicDex;
		FinalAtt = basicAtt;
		FinalHit = basicHit;
		FinalAvoid = basicAvoid;
		FinalSpeed = basicSpeed;
		FinalElement = basicElement;
		FinalMoveSpeed = basicMoveSpeed;
		FinalCooltimeReduction = basicCooltimeReduction;
		FinalDebuffReduction = basicDebuffReduction;
		FinalSkillAttack = basicSkillAttack;
	}

	private void SumAdditionalStat()
	{
		FinalHp += addHp;
		FinalDex += addDex;
		FinalAtt += addAtt;
		FinalHit += addHit;
		FinalAvoid += addAvoid;
		FinalSpeed += addSpeed;
		FinalElement = (float)FinalElement + (float)addElement;
		FinalMoveSpeed = (float)FinalMoveSpeed + (float)addMoveSpeed;
		FinalCooltimeReduction = (float)FinalCooltimeReduction + (float)addCooltimeReduction;
		FinalDebuffReduction = (float)FinalDebuffReduction + (float)addDebuffReduction;
		FinalSkillAttack = (float)FinalSkillAttack + (float)addSkillAttack;
	}

	private void SetAdditionalStat()
	{
		setAddStat = true;
		addHp = 0;
		addDex = 0;
		addAtt = 0;
		addHit = 0;
		addAvoid = 0;
		addSpeed = 0;
		addElement = 0f;
		addAbsorbHp = 0f;
		addAttackSpeed = 0f;
		addMoveSpeed = 0f;
		addCooltimeReduction = 0f;
		addDebuffReduction = 0f;
		addSkillAttack = 0f;
		immuneDebuffs.Clear();
		// A Dispatch setting leaves out account-wide buffs (reputation, pet, friends, guild, team,
		// collection); set-equipment and passive bonuses still apply.
		if (curHeroSetting != HeroSettingType.Dispatch)
		{
			RenewStat_Reputation();
			RenewStat_PetBuff();
			RenewStat_SpecialFriend();
			RenewStat_GuildBuff();
			RenewStat_TeamBuff();
			RenewStat_CollectionBuff();
		}
		RenewStat_SetEquipment();
		RenewStat_PassiveSkill();
	}

	/// <summary>
	/// Merges one buff source into the add* totals. When isPer is true each entry is a fraction of
	/// the basic value, so basicAtt 1000 with att 0.1 adds 100; otherwise the entry is added flat,
	/// truncated to int for the six integer stats. Percentages always read basic*, never earlier
	/// add* results, so the order of buff sources does not change the total.
	/// </summary>
	private void AddAdditionalStatFromStatDesc(StatDesc s, string title = "")
	{
		addHp += (s.isPer ? ((int)((float)basicHp * s.hp)) : ((int)(float)s.hp));
		addAtt += (s.isPer ? ((int)((float)basicAtt * s.att)) : ((int)(float)s.att));
		addDex += (s.isPer ? ((int)((float)basicDex * s.dex)) : ((int)(float)s.dex));
		addHit += (s.isPer ? ((int)((float)basicHit * s.hit)) : ((int)(float)s.hit));
		addAvoid += (s.isPer ? ((int)((float)basicAvoid * s.avoid)) : ((int)(float)s.avoid));
		addSpeed += (s.isPer ? ((int)((float)basicSpeed * s.speed)) : ((int)(float)s.speed));
		addAttackSpeed = (float)addAttackSpeed + (float)(s.isPer ? (basicAttackSpeed * s.attackSpeed) : (float)s.attackSpeed);
		addMoveSpeed = (float)addMoveSpeed + (float)(s.isPer ? (basicMoveSpeed * s.moveSpeed) : (float)s.moveSpeed);
		addCooltimeReduction = (float)addCooltimeReduction + (float)(s.isPer ? (basicCooltimeReduction * s.cooltimeReduction) : (float)s.cooltimeReduction);
		addDebuffReduction = (float)addDebuffReduction + (float)(s.isPer ? (basicDebuffReduction * s.debuffReduction) : (float)s.debuffReduction);
		addSkillAttack = (float)addSkillAttack + (float)(s.isPer ? (basicSkillAttack * s.skillAttack) : (float)s.skillAttack);
		addElement = (float)addElement + (float)(s.isPer ? (basicElement * s.element) : (float)s.element);
		if (s.immuneDebuff != null)
		{
			for (int i = 0; i < s.immuneDebuff.Count; i++)
			{
				if (!immuneDebuffs.Contains(s.immuneDebuff[i]))
				{
					immuneDebuffs.Add(s.immuneDebuff[i]);
				}
			}
		}
	}

	private void RenewStat_PetBuff()
	{
		// isEnemy flips every source to the opposing user's data, held in
		// GameDataManager.enemyUser.
		StatDesc petBuff = GetPetBuff(!isEnemy);
		AddAdditionalStatFromStatDesc(petBuff, "펫");
	}

	public StatDesc GetPetBuff(bool isAlly = true)
	{
		StatDesc statDesc = new StatDesc();
		Pet pet = GameDataManager.Instance.GetPet(curHeroSetting, isAlly);
		if (pet != null)
		{
			statDesc.AddStat(E_StatType.HP, pet.hp);
			statDesc.AddStat(E_StatType.Att, pet.att);
			statDesc.AddStat(E_StatType.Dex, pet.dex);
			statDesc.AddStat(E_StatType.Hit, pet.hit);
			statDesc.AddStat(E_StatType.Avoid, pet.avoid);
			statDesc.AddStat(E_StatType.Speed, pet.speed);
		}
		return statDesc;
	}

	private void RenewStat_LeaderSkill()
	{
		StatDesc leaderBuff = GetLeaderBuff(!isEnemy);
		AddAdditionalStatFromStatDesc(leaderBuff, "리더");
	}

	public StatDesc GetLeaderBuff(bool isAlly = true)
	{
		StatDesc statDesc = new StatDesc(true);
		int num = 0;
		Hero hero;
		if (isAlly)
		{
			hero = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.LeaderID);
			if (hero != null)
			{
				// Ally leaders use their own transcendence as the index into leaderValue; the
				// enemy branch always uses index 0.
				num = hero.curTranscend;
			}
		}
		else
		{
			hero = HeroDataHelper.Instance.heroDic[GameDataManager.Instance.enemyUser.leaderHeroId].tempHero();
			if (hero != null)
			{
				num = 0;
			}
		}
		// A leader buff element of 0 applies to every hero; otherwise only heroes whose element
		// matches receive it.
		if (hero != null && ((int)hero.Data.leaderBuffElement == 0 || hero.Data.leaderBuffElement == elementType))
		{
			statDesc.AddStat(hero.Data.eLeaderType, hero.Data.leaderValue[num]);
		}
		return statDesc;
	}

	private void RenewStat_Reputation()
	{
		StatDesc reputationBuff = GetReputationBuff(!isEnemy);
		AddAdditionalStatFromStatDesc(reputationBuff, "명성");
	}

	public StatDesc GetReputationBuff(bool isAlly = true)
	{
		StatDesc statDesc = new StatDesc(true);
		Reputation reputation;
		if (isAlly)
		{
			reputation = ReputationDataHelper.Instance.GetReputation(GameDataManager.Instance.userInfo.ReputationID);
		}
		else
		{
			reputation = ReputationDataHelper.Instance.GetReputation(GameDataManager.Instance.enemyUser.titleId);
		}
		// Only reputations of the Stat type produce a buff; a missing reputation or another type
		// yields an empty StatDesc.
		if (reputation != null && reputation.reputationType == E_RepuType.Stat)
		{
			statDesc.AddStat(reputation.buffType, reputation.GetBuffValue());
		}
		return statDesc;
	}

	private void RenewStat_SpecialFriend()
	{
		StatDesc friendBuff = GetFriendBuff(!isEnemy);
		AddAdditionalStatFromStatDesc(friendBuff, "친구");
	}

	public StatDesc GetFriendBuff(bool isAlly = true)
	{
		StatDesc statDesc = new StatDesc(true);
		if (isAlly)
		{
			// Each special-friend relation feeds one stat: couple to attack, best friend to HP,
			// mentor to dex, competition to hit.
			statDesc.AddStat(E_StatType.Att, FriendShipDataHelper.Instance.GetSpecailFriendBuff(FriendType.Couple));
			statDesc.AddStat(E_StatType.HP, FriendShipDataHelper.Instance.GetSpecailFriendBuff(FriendType.BestFriend));
			statDesc.AddStat(E_StatType.Dex, FriendShipDataHelper.Instance.GetSpecailFriendBuff(FriendType.Mento));
			statDesc.AddStat(E_StatType.Hit, FriendShipDataHelper.Instance.GetSpecailFriendBuff(FriendType.Competition));
		}
		else
		{
			statDesc.AddStat(E_StatType.Att, GameDataManager.Instance.enemyUser.coupleStat);
			statDesc.AddStat(E_StatType.HP, GameDataManager.Instance.enemyUser.bestFriendStat);
			statDesc.AddStat(E_StatType.Dex, GameDataManager.Instance.enemyUser.mentorStat);
			statDesc.AddStat(E_StatType.Hit, GameDataManager.Instance.enemyUser.rivalStat);
		}
		return statDesc;
	}

	private void RenewStat_GuildBuff()
	{
		StatDesc guildBuff = GetGuildBuff(!isEnemy);
		AddAdditionalStatFromStatDesc(guildBuff, "길드");
	}

	public StatDesc GetGuildBuff(bool isAlly = true)
	{
		StatDesc statDesc = new StatDesc(true);
		if (isAlly)
		{
			if (GuildData.Instance.guildBuff.onBuff)
			{
				GuildBuffInfo guildBuffInfo = GuildData.Instance.guildBuffInfo;
				// Guild buff values are whole percentages, so 5 becomes 0.05.
				statDesc.AddStat(guildBuffInfo.statType, (int)guildBuffInfo.statValue * 0.01f);
			}
		}
		else if (GuildBuffDataHelper.Instance.guildBuffDic != null && GuildBuffDataHelper.Instance.guildBuffDic.ContainsKey(GameDataManager.Instance.enemyUser.guildBuff))
		{
			GuildBuffInfo guildBuffInfo2 = GuildBuffDataHelper.Instance.guildBuffDic[GameDataManager.Instance.enemyUser.guildBuff];
			statDesc.AddStat(guildBuffInfo2.statType, (int)guildBuffInfo2.statValue * 0.01f);
		}
		return statDesc;
	}

	private void RenewStat_SetEquipment()
	{
		StatDesc setEquipBuff = GetSetEquipBuff(!isEnemy);
		AddAdditionalStatFromStatDesc(setEquipBuff, "세트장비");
	}

	public StatDesc GetSetEquipBuff(bool isAlly = true)
	{
		StatDesc statDesc = new StatDesc(true);
		System.Collections.Generic.Dictionary<int, int> dictionary = new System.Collections.Generic.Dictionary<int, int>();
		for (int i = 0; i < equipment.Length; i++)
		{
			Equipment equipment = this.equipment[i];
			// Relic parts and empty or data-less slots do not count toward set bonuses.
			if (equipment == null || equipment.Data == null || equipment.Data.Parts == E_EquipmentParts.Relic_Attack || equipment.Data.Parts == E_EquipmentParts.Relic_Defence || equipment.Data.Parts == E_EquipmentParts.Relic_Support)
			{
				continue;
			}
			if (dictionary.ContainsKey(equipment.Data.setOptionId))
			{
				// The first piece of a set is stored as 0 and each further piece adds 1, so the
				// value equals pieces minus one; three pieces of one set give 2.
				dictionary[equipment.Data.setOptionId] = dictionary[equipment.Data.setOptionId] + 1;
				continue;
			}
			dictionary.Add(equipment.Data.setOptionId, 0);
		}
		using (System.Collections.Generic.Dictionary<int, int>.Enumerator enumerator = dictionary.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				// A lone piece (value 0) grants nothing. With value n the first n option tiers
				// apply, so three pieces apply tiers 0 and 1, each only if its buff element is 0
				// or matches this hero's element.
				if (enumerator.Current.Value == 0)
				{
					continue;
				}
				SetOptionInfoData setOptionInfoData = SetOptionDataHelper.Instance.setOptionDic[enumerator.Current.Key];
				for (int j = 0; j < enumerator.Current.Value; j++)
				{
					if ((int)setOptionInfoData.buffElement[j] == 0 || setOptionInfoData.buffElement[j] == elementType)
					{
						statDesc.AddStat(setOptionInfoData.options[j], setOptionInfoData.values[j]);
					}
				}
			}
		}
		return statDesc;
	}

	public void RenewStat_TeamBuff()
	{
		// Element and class team buffs apply only in the Three, Battle and Occupation settings;
		// the getters repeat this check so they return empty when called directly elsewhere.
		if (curHeroSetting == HeroSettingType.Three || curHeroSetting == HeroSettingType.Battle || curHeroSetting == HeroSettingType.Occupation)
		{
			StatDesc elementBuff = GetElementBuff(!isEnemy);
			AddAdditionalStatFromStatDesc(elementBuff, "속성");
			StatDesc classBuff = GetClassBuff(!isEnemy);
			AddAdditionalStatFromStatDesc(classBuff, "직업");
		}
	}

	public StatDesc GetElementBuff(bool isAlly = true)
	{
		StatDesc statDesc = new StatDesc(true);
		if (curHeroSetting != HeroSettingType.Three && curHeroSetting != HeroSettingType.Battle && curHeroSetting != HeroSettingType.Occupation)
		{
			return statDesc;
		}
		int num;
		if (isAlly)
		{
			num = TeamBuffDataHelper.Instance.atrributeBuff;
		}
		else
		{
			num = GameDataManager.Instance.enemyUser.teamBuff[0];
		}
		// Id 0 means no team buff is active.
		if (num != 0)
		{
			if (isAlly)
			{
				TeamBuff teamBuff = TeamBuffDataHelper.Instance.teamBuffDic[num];
				statDesc.AddStat(teamBuff.buffType, teamBuff.curBuffValue);
			}
			else
			{
				// The enemy's buff level is set on a deep copy so the shared table entry keeps the
				// player's own level.
				TeamBuff teamBuff2 = TeamBuffDataHelper.Instance.teamBuffDic[num].DeepCopy();
				teamBuff2.buffLevel = GameDataManager.Instance.enemyUser.teamBuffLevel[0];
				statDesc.AddStat(teamBuff2.buffType, teamBuff2.curBuffValue);
			}
		}
		return statDesc;
	}

	public StatDesc GetClassBuff(bool isAlly = true)
	{
		StatDesc statDesc = new StatDesc(true);
		if (curHeroSetting != HeroSettingType.Three && curHeroSetting != HeroSettingType.Battle && curHeroSetting != HeroSettingType.Occupation)
		{
			return statDesc;
		}
		int num;
		if (isAlly)
		{
			num = TeamBuffDataHelper.Instance.classBuff;
		}
		else
		{
			num = GameDataManager.Instance.enemyUser.teamBuff[1];
		}
		if (num != 0)
		{
			if (isAlly)
			{
				TeamBuff teamBuff = TeamBuffDataHelper.Instance.teamBuffDic[num];
				statDesc.AddStat(teamBuff.buffType, teamBuff.curBuffValue);
			}
			else
			{
				TeamBuff teamBuff2 = TeamBuffDataHelper.Instance.teamBuffDic[num].DeepCopy();
				teamBuff2.buffLevel = GameDataManager.Instance.enemyUser.teamBuffLevel[1];
				statDesc.AddStat(teamBuff2.buffType, teamBuff2.curBuffValue);
			}
		}
		return statDesc;
	}

	public void RenewStat_CollectionBuff()
	{
		StatDesc collectionBuff = GetCollectionBuff(!isEnemy);
		AddAdditionalStatFromStatDesc(collectionBuff, "수집");
	}

	public StatDesc GetCollectionBuff(bool isAlly = true)
	{
		StatDesc statDesc = new StatDesc();
		ObscuredInt[] list;
		if (isAlly)
		{
			// The array holds six values in the order HP, Att, Dex, Hit, Avoid, Speed, so it must
			// have at least six entries.
			list = CombinationBuffDataHelper.Instance.buffValue;
		}
		else
		{
			list = GameDataManager.Instance.enemyUser.CollecttionbuffValue;
		}
		statDesc.AddStat(E_StatType.HP, (int)list[0]);
		statDesc.AddStat(E_StatType.Att, (int)list[1]);
		statDesc.AddStat(E_StatType.Dex, (int)list[2]);
		statDesc.AddStat(E_StatType.Hit, (int)list[3]);
		statDesc.AddStat(E_StatType.Avoid, (int)list[4]);
		statDesc.AddStat(E_StatType.Speed, (int)list[5]);
		return statDesc;
	}

	private void RenewStat_PassiveSkill()
	{
		StatDesc passiveSkillBuff = GetPassiveSkillBuff(!isEnemy);
		AddAdditionalStatFromStatDesc(passiveSkillBuff, "패시브");
	}

	public StatDesc GetPassiveSkillBuff(bool isAlly = true)
	{
		StatDesc statDesc = new StatDesc(true);
		int heroCount = GameDataManager.Instance.GetHeroCount(curHeroSetting, isAlly);
		bool flag = false;
		// Checks by NetID whether this hero is part of the lineup for the current setting and
		// side.
		for (int i = 0; i < heroCount; i++)
		{
			Hero hero = GameDataManager.Instance.GetHero(curHeroSetting, isAlly, i);
			if (hero != null && (int)hero.NetID == (int)NetID)
			{
				flag = true;
				break;
			}
		}
		if (flag)
		{
			// Inside a lineup, every member contributes its passives to this hero, letting
			// All-target passives of teammates reach it; a hero outside the lineup only receives
			// its own.
			for (int j = 0; j < heroCount; j++)
			{
				Hero hero2 = GameDataManager.Instance.GetHero(curHeroSetting, isAlly, j);
				if (hero2 != null)
				{
					hero2.AddPassiveSkillBuffInStatDesc(statDesc, this);
				}
			}
		}
		else
		{
			AddPassiveSkillBuffInStatDesc(statDesc, this);
		}
		return statDesc;
	}

	public void AddPassiveSkillBuffInStatDesc(StatDesc s, Hero target)
	{
		// The fixed passive opens at base grade 3 and needs a nonzero skill id; both passives are
		// always read at skill level 1.
		if (isFixPassiveOpen && (int)Data.fixPassiveSKill != 0)
		{
			SkillInfo skill = SkillDataManager.Instance.GetSkill(Data.fixPassiveSKill, 1);
			// All-target skills buff any target, Self-target skills only the hero that owns them;
			// the skill's buff element must also be 0 or match the target's element.
			if (skill.assistTargetType == AssistTargetType.All || (skill.assistTargetType == AssistTargetType.Self && (int)target.NetID == (int)NetID))
			{
				if ((int)skill.buffElement == 0 || skill.buffElement == target.elementType)
				{
					s.AddStat(skill.buffType, skill.curDamage);
					if ((int)skill.debuffType != 0)
					{
						s.AddImmuneDebuff(skill.debuffType);
					}
				}
			}
		}
		// Stops before the added passive when none is set.
		if (!isAddPassiveOpen || (int)addPassiveSkill == 0)
		{
			return;
		}
		SkillInfo skill2 = SkillDataManager.Instance.GetSkill(addPassiveSkill, 1);
		if (skill2.assistTargetType == AssistTargetType.All || (skill2.assistTargetType == AssistTargetType.Self && (int)target.NetID == (int)NetID))
		{
			if ((int)skill2.buffElement == 0 || skill2.buffElement == target.elementType)
			{
				s.AddStat(skill2.buffType, skill2.curDamage);
				if ((int)skill2.debuffType != 0)
				{
					s.AddImmuneDebuff(skill2.debuffType);
				}
			}
		}
	}

	public bool IsImmune(DebuffType debuff)
	{
		for (int i = 0; i < immuneDebuffs.Count; i++)
		{
			if (immuneDebuffs[i] == debuff)
			{
				return true;
			}
		}
		return false;
	}

	public void SetTotalStrengthExp(int exp)
	{
		totalStrengthExp = exp;
		// Strength level is the exp divided by 100 with integer truncation, so 250 exp gives
		// strength 2.
		curStrength = (int)totalStrengthExp / 100;
	}

	public int GetPoint()
	{
		// Point formula: grade² × table parameter + grade × strength². For grade 3, strength 2 and
		// parameter P this is 9P + 12; the cost and dissolve formulas below scale from it.
		return (int)curGrade * (int)curGrade * Script.Data.Enum.CalcParamType.Param_Point_Hero.GetInt() + (int)curGrade * (int)curStrength * (int)curStrength;
	}

	public int GetMixPoint(int point)
	{
		// Scales a material point value against this hero's own point total: the ratio point /
		// GetPoint() is multiplied by a table parameter and truncated.
		return (int)((float)point / (float)GetPoint() * (float)Script.Data.Enum.CalcParamType.Param_StrengthPoint_Hero.GetInt());
	}

	public int GetConsolidationCoin()
	{
		return GetPoint() * Script.Data.Enum.CalcParamType.Param_Pay_Strength_Hero.GetInt();
	}

	public int GetSynthesisCoin()
	{
		int param_Pay_Combine_Hero = GetPoint() * Script.Data.Enum.CalcParamType.Param_Pay_Combine_Hero.GetInt() * (int)curGrade;
		// Grade-scaled point cost times the current multiplier for the Hero_Evolution event.
		return (int)((float)param_Pay_Combine_Hero * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Hero_Evolution));
	}

	public int GetEvolutionCoin()
	{
		int param_Pay_Evolution_Hero = GetPoint() * Script.Data.Enum.CalcParamType.Param_Pay_Evolution_Hero.GetInt() * (int)curGrade;
		return (int)((float)param_Pay_Evolution_Hero * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Hero_Evolution));
	}

	public int GetTranscendenceCoin()
	{
		// Squares base grade times the next transcend step: base grade 2 at transcendence 1 gives
		// (2 × 2)² = 16, times the table price, then the Hero_Trans event multiplier.
		int param_Pay_Transcend_Hero = Data.Grade * ((int)curTranscend + 1) * (Data.Grade * ((int)curTranscend + 1)) * Script.Data.Enum.CalcParamType.Param_Pay_Transcend_Hero.GetInt();
		return (int)((float)param_Pay_Transcend_Hero * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Hero_Trans));
	}

	public int GetDissolveGold()
	{
		// Integer division by 1000 can reach zero for small point totals; the result is then
		// raised to 1 so dissolving always yields some gold.
		int num = GetPoint() * Script.Data.Enum.CalcParamType.Param_Dissolve_Coin_Hero.GetInt() / 1000;
		if (num <= 0)
		{
			return 1;
		}
		return num;
	}

	public int GetDissolveRuby()
	{
		return (int)((float)GetPoint() * Script.Data.Enum.CalcParamType.Param_Dissolve_Ruby_Hero.GetFloat());
	}

	public int GetDissolvePiece1()
	{
		return Script.Data.Enum.CalcParamType.Param_Dissolve_Piece1_Hero.GetInt();
	}

	public int GetDissolvePiece2()
	{
		return Script.Data.Enum.CalcParamType.Param_Dissolve_Piece2_Hero.GetInt();
	}

	public RewardSimpleData[] DissolveRewardData
	{
		get
		{
			// Four reward slots: gold and ruby amounts in the first two, using the table's reward
			// types and ids; the last two are left null.
			return new RewardSimpleData[4]
			{
				RewardSimpleData.GetRewardData(Data.dissolveRewardType[0], Data.dissolveRewardId[0], GetDissolveGold()),
				RewardSimpleData.GetRewardData(Data.dissolveRewardType[1], Data.dissolveRewardId[1], GetDissolveRuby()),
				null,
				null
			};
		}
	}

	public string GetPrefab(bool isRender = false)
	{
		// Transcended heroes use a model variant suffixed with the transcend level, clamped to 3,
		// and the render variant adds "_s"; for example, transcend 2 with render gives Prefab_2_s.
		if (canEquipWing)
		{
			if (isRender)
			{
				return string.Format("{0}_{1}_s", Data.Prefab, Mathf.Min(curTranscend, 3));
			}
			return string.Format("{0}_{1}", Data.Prefab, Mathf.Min(curTranscend, 3));
		}
		if (isRender)
		{
			return $"{Data.Prefab}_s";
		}
		return Data.Prefab;
	}

	public string GetTransName()
	{
		// Transcend levels 0 to 3 map to four localized names; any other value falls back to the
		// level-0 name.
		switch ((int)curTranscend)
		{
		case 0:
			return LocalizationData.Instance.GetWord(20001);
		case 1:
			return LocalizationData.Instance.GetWord(20002);
		case 2:
			return LocalizationData.Instance.GetWord(20003);
		case 3:
			return LocalizationData.Instance.GetWord(20004);
		default:
			return LocalizationData.Instance.GetWord(20001);
		}
	}

	public string Name
	{
		get
		{
			return LocalizationData.Instance.GetWord(Data.nameCode);
		}
	}

	public override int GetLevel()
	{
		return curLevel;
	}

	public override int GetGrade()
	{
		return curGrade;
	}

	/// <summary>
	/// Stores server-sent basic stats and sets isFixedStat, which stops local recomputation.
	/// Indexes 8 and 9 arrive in thousandths, so 250 becomes 0.25; the array needs at least eleven
	/// entries.
	/// </summary>
	public void SetFixedBasicStat(int[] statArr)
	{
		isFixedStat = true;
		basicHp = statArr[0];
		basicDex = statArr[1];
		basicAtt = statArr[2];
		basicHit = statArr[3];
		basicAvoid = statArr[4];
		basicSpeed = statArr[5];
		basicElement = statArr[6];
		basicMoveSpeed = statArr[7];
		basicCooltimeReduction = (float)statArr[8] * 0.001f;
		basicDebuffReduction = (float)statArr[9] * 0.001f;
		basicSkillAttack = statArr[10];
	}

	/// <summary>
	/// The server sends totals, so each add* value is total minus the basic value stored earlier;
	/// basic HP 1000 with total 1200 gives addHp 200.
	/// </summary>
	public void SetFixedAddedStat(int[] statArr)
	{
		addHp = statArr[0] - (int)basicHp;
		addDex = statArr[1] - (int)basicDex;
		addAtt = statArr[2] - (int)basicAtt;
		addHit = statArr[3] - (int)basicHit;
		addAvoid = statArr[4] - (int)basicAvoid;
		addSpeed = statArr[5] - (int)basicSpeed;
		addElement = statArr[6] - (float)basicElement;
		addMoveSpeed = statArr[7] - (float)basicMoveSpeed;
		addCooltimeReduction = (float)statArr[8] * 0.001f - (float)basicCooltimeReduction;
		addDebuffReduction = (float)statArr[9] * 0.001f - (float)basicDebuffReduction;
		addSkillAttack = statArr[10] - (float)basicSkillAttack;
	}

	public string GetLeaderName()
	{
		return Data.GetLeaderName(curTranscend);
	}

	public string GetLeaderInfo()
	{
		return Data.GetLeaderInfo(curTranscend);
	}

	public float GetLeaderValue()
	{
		// Indexes leaderValue by transcendence, so the table needs an entry for each level up to
		// 3.
		return Data.leaderValue[curTranscend];
	}

	public int GetSkillLevelUpPrice()
	{
		// Price grows with combined skill levels: levels 2 and 3 cost 5 times the table price.
		return ((int)skill1Level + (int)skill2Level) * Script.Data.Enum.CalcParamType.HeroSkillLevelPrice.GetInt();
	}

	public bool ImpossibleDispatch
	{
		get
		{
			// A hero cannot be dispatched while it sits in a lineup, is already adventuring, is
			// the account leader, or is on occupation.
			return isEquip || isLeaderOn || adventureType == AdventureType.Occupation;
		}
	}

	public bool ImpossibleTraining
	{
		get
		{
			return IsAdventure;
		}
	}

	public void Log()
	{
	}

	/// <summary>
	/// Copies progression, seat and skill fields from another hero; Data is not reloaded here.
	/// </summary>
	public void Copy(Hero h)
	{
		isDetail = h.isDetail;
		NetID = h.NetID;
		ID = h.ID;
		curLevel = h.curLevel;
		curGrade = h.curGrade;
		curStrength = h.curStrength;
		curGrade = h.curGrade;
		curTranscend = h.curTranscend;
		curLevelTrans = h.curLevelTrans;
		adventureType = h.adventureType;
		totalExp = h.totalExp;
		skill1Level = h.skill1Level;
		skill2Level = h.skill2Level;
		addPassiveSkill = h.addPassiveSkill;
		totalStrengthExp = h.totalStrengthExp;
		isNew = h.isNew;
		isSeat3 = h.isSeat3;
		isSeat6 = h.isSeat6;
		for (int i = 0; i < h.equipment.Length; i++)
		{
			if (h.equipment[i] == null)
			{
				equipment[i] = null;
				continue;
			}
			// Existing Equipment objects are reused and overwritten in place, and a slot is
			// allocated only when empty; the loop runs over the source array's length.
			if (equipment[i] == null)
			{
				equipment[i] = new Equipment();
			}
			equipment[i].Copy(h.equipment[i]);
		}
		// Basic stats are recomputed from the copied progression and equipment; the additional and
		// final layers are left for the next RenewFinalStat.
		RenewBasicStat();
	}
}
