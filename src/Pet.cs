/*
 * Represents one owned pet: its table data, growth values, seat assignment and raw stat rolls,
 * plus the coin and reward amounts derived from them. SetId must run before most members, because
 * it binds Data from PetDataHelper.petDic and copies its grade into curGrade. Attack flows from
 * RenewBasicStat or SetFixedBasicStat into basicAtt, then through RenewFinalStat into the Final
 * values, and PetFightPoint reads FinalAtt. The raw rolls feed the scaled display stats,
 * IsMaxStat, EqualsStat and Copy.
 */
using Script.Data;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Script.Data.Enum;
using static Constant.Resource;


[System.Serializable]
public class Pet : Status
{
    public ObscuredInt NetID;
    public ObscuredInt ID { get; set; }
    ObscuredInt _curLevel;
    public bool isDetail;
    bool _isEquipCollection;
    /// <summary>
    /// Raw stat rolls, compared against PET_MAX_STAT by IsMaxStat and rescaled by the float
    /// properties below.
    /// </summary>
    public ObscuredInt _att, _hp, _hit, _dex, _speed, _avoid;

    public bool isEneny, isNew, isSeat3, isSeat6;
    public bool onIngredient;

    public PetInfoData Data { get; set; }
    public ObscuredInt curLevel
    {
        get
        {
            return 30;

        }
        set
        {
            _curLevel = value;
        }
    }
    public ObscuredInt totalExp { get; set; }
    public ObscuredInt curGrade { get; set; }

    public ObscuredInt curStrength { get; set; }
    public ObscuredInt totalStrengthExp { get; set; }

    public ObscuredInt curTranscend { get; set; }

    public bool isEquipCollection
    {
        get
        {
            return _isEquipCollection;
        }
        // Every assignment, even of an unchanged value, is reported to PetDataHelper under NetID.
        set
        {
            _isEquipCollection = value;
            PetDataHelper.Instance.EquipCollectionID(NetID, value);
        }
    }

    #region object Stat
    public float att
    {
        get
        {
            // Scales the raw roll by its share of PET_MAX_STAT times the stat's cap from PET_STAT
            // (index 1 for att through 6 for avoid), then truncates. For example, _att 33 with max
            // 100 and cap 250 gives 82.5, returned as 82.
            return (int)(((int)_att / (float)BasisType.PET_MAX_STAT.GetInt() * BasisType.PET_STAT.GetInt(1)));
        }
    }

    public float hp
    {
        get
        {
            return (int)(((int)_hp / (float)BasisType.PET_MAX_STAT.GetInt() * BasisType.PET_STAT.GetInt(2)));
        }
    }
    public float hit
    {
        get
        {
            return (int)(((int)_hit / (float)BasisType.PET_MAX_STAT.GetInt() * BasisType.PET_STAT.GetInt(3)));
        }
    }
    public float dex
    {
        get
        {
            return (int)((int)_dex / (float)BasisType.PET_MAX_STAT.GetInt() * BasisType.PET_STAT.GetInt(4));
        }
    }
    public float speed
    {
        get
        {
            return (int)((int)_speed / (float)BasisType.PET_MAX_STAT.GetInt() * BasisType.PET_STAT.GetInt(5));
        }
    }
    public float avoid
    {
        get
        {
            return (int)((int)_avoid / (float)BasisType.PET_MAX_STAT.GetInt() * BasisType.PET_STAT.GetInt(6));
        }
    }

    public int MaxExpNomal
    {
        get
        {
            return BasisType.PET_TRANS_NORMAL_EXP.GetInt(curGrade);
        }
    }

    public bool IsMaxStat(E_StatType type)
    {
        switch (type)
        {
            case E_StatType.Att:
                return _att == BasisType.PET_MAX_STAT.GetInt();
            case E_StatType.HP:
                return _hp == BasisType.PET_MAX_STAT.GetInt();
            case E_StatType.Hit:
                return _hit == BasisType.PET_MAX_STAT.GetInt();
            case E_StatType.Dex:
                return _dex == BasisType.PET_MAX_STAT.GetInt();
            case E_StatType.Speed:
                return _speed == BasisType.PET_MAX_STAT.GetInt();
            case E_StatType.Avoid:
                return _avoid == BasisType.PET_MAX_STAT.GetInt();
            default: return false;
        }
    }

    #endregion


    public bool isLocked { get; set; }
    public short userHeroDungeonIndex { get; set; }
    public Vector3 lastSendPos { get; set; }
    public bool isFixedStat { get; set; }
    internal ObscuredInt basicAtt { get; set; }

    /// <summary>
    /// FinalAtt times a weighting parameter, truncated.
    /// </summary>
    public ObscuredInt PetFightPoint { get { return (int)(FinalAtt * CalcParamType.FightPointValue_Att.GetFloat()); } }

    public bool isEquip
    {
        get
        {
            if ( isSeat3 || isSeat6 )
                return true;
            return false;
        }
    }

    public bool isEquipOn
    {
        get
        {
            // Counts as on only while the matching seat UI manager exists, unlike isEquip, which
            // reads just the flags.
            if ( BaseUIManager<Seat3UIManeger>.IsInstance && isSeat3 ) return true;
            if ( BaseUIManager<Seat6UIManager>.IsInstance && isSeat6 ) return true;
            return false;
        }
    }

    public Pet()
    {
        ID = -1;
        curLevel = 1;
    }

    /// <summary>
    /// Needs Data to be set. Fixed-stat pets keep the basicAtt set by SetFixedBasicStat, and
    /// Speed-style pets take attack straight from the table. Other pets first get a grade-based
    /// stat, then a level-based stat derived from it; the attack of their sum becomes basicAtt and
    /// FinalAtt.
    /// </summary>
    public void RenewBasicStat()
    {
        if (isFixedStat)
            return;

        if (Data.eBattleStyle == E_BattleStyle.Speed)
        {
            FinalAtt = Data.stat.att;
            return;
        }

        Stat baseStat = Data.stat.DeepCopy();
        Stat gradeStat = new Stat();
        gradeStat.SetStatByGrade(new StatRate(Data.eBattleStyle, 0), curGrade, baseStat);
        Stat stat = new Stat();
        stat.SetStatByIndex(gradeStat, curLevel, new StatRate(Data.eBattleStyle, 1));
        baseStat = gradeStat + stat;
        basicAtt = baseStat.att;
        FinalAtt = baseStat.att;
    }

    public override void RenewFinalStat(HeroSettingType settingType = HeroSettingType.None)
    {
        // Every final stat is set from basicAtt, so RenewBasicStat or SetFixedBasicStat must have
        // run first. FinalSkillAttack is fixed at 1.
        FinalAtt = basicAtt;
        FinalAvoid = basicAtt;
        FinalDex = basicAtt;
        FinalHit = basicAtt;
        FinalHp = basicAtt;
        FinalSpeed = basicAtt;
        FinalSkillAttack = 1;

        DebugAtt = FinalAtt;
        DebugSkillAttack = FinalSkillAttack;
    }

    public Pet DeepCopy()
    {
        // MemberwiseClone copies fields shallowly, and only Data is then replaced by
        // Data.DeepCopy, so Data must not be null.
        Pet copy = (Pet)MemberwiseClone();
        copy.Data = Data.DeepCopy();
        return copy;
    }

    public void SetId(int id)
    {
        this.ID = id;
        // Throws KeyNotFoundException if petDic has no entry for id. curGrade is reset to the
        // table's grade.
        Data = PetDataHelper.Instance.petDic[id];
        curGrade = Data.grade;
    }

    public void SetTotalStrengthExp(int exp)
    {
        totalStrengthExp = exp;
        // Integer division: 250 exp gives strength 2.
        curStrength = totalStrengthExp / 100;
    }

    public int GetPoint()
    {
        return curGrade * CalcParamType.Param_Point_Pet.GetInt();
    }

    /// <summary>
    /// The share of point relative to GetPoint, scaled and truncated: point 30, GetPoint 60 and a
    /// parameter of 10 give 5.
    /// </summary>
    public int GetMixPoint(int point)
    {
        return (int)((float)point / (float)GetPoint() * CalcParamType.Param_StrengthPoint_Pet.GetInt());
    }

    public int GetConsolidationCoin()
    {
        return GetPoint() * CalcParamType.Param_Pay_Strength_Pet.GetInt();
    }

    public int GetSynthesisCoin()
    {
        // Grade enters twice, once inside GetPoint: grade 3, point parameter 10 and pay parameter
        // 5 give 30 * 5 * 3 = 450.
        return GetPoint() * CalcParamType.Param_Pay_Combine_Pet.GetInt() * curGrade;
    }

    public int GetEvolutionCoin()
    {
        int coin = GetPoint() * CalcParamType.Param_Pay_Evolution_Pet.GetInt() * curGrade;
        return (int)(coin * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Pet_Evolution));
    }

    public int GetTranscendenceCoin()
    {
        return GetPoint() * CalcParamType.Param_Pay_Transcend_Pet.GetInt();
    }

    public int GetDissolveGold()
    {
        return GetPoint() * CalcParamType.Param_Dissolve_Coin_Pet.GetInt();
    }

    public int GetDissolveRuby()
    {
        int ruby = (int)(GetPoint() * CalcParamType.Param_Dissolve_Ruby_Pet.GetFloat());
        // Never less than 1: GetPoint 4 with a rate of 0.2 gives 0.8, which truncates to 0 and is
        // returned as 1.
        return ruby > 0 ? ruby : 1;
    }

    public int GetDissolvePiece1()
    {
        return CalcParamType.Param_Dissolve_Piece1_Pet.GetInt();
    }

    public int GetDissolvePiece2()
    {
        return CalcParamType.Param_Dissolve_Piece2_Pet.GetInt();
    }

    public RewardSimpleData[] DissolveRewardData
    {
        get
        {
            RewardSimpleData[] datas = new RewardSimpleData[4];
            // Slot 0 pairs the first dissolve reward type and id with the gold amount; slot 1
            // pairs the second with the ruby amount.
            datas[0] = RewardSimpleData.GetRewardData(Data.dissolveRewardType[0], Data.dissolveRewardId[0], GetDissolveGold());
            datas[1] = RewardSimpleData.GetRewardData(Data.dissolveRewardType[1], Data.dissolveRewardId[1], GetDissolveRuby());
            return datas;
        }
    }

    public string GetPrefab()
    {
        return Data.Prefab;
    }

    public int GetNameCode() { return int.Parse(Data.Prefab); }

    public string Name { get { return LocalizationData.Instance.GetWord(Data.nameCode); } }

    /// <summary>
    /// Only statArr[2] is read, so the array needs at least three elements. Setting isFixedStat
    /// makes later RenewBasicStat calls leave basicAtt alone.
    /// </summary>
    public void SetFixedBasicStat(int[] statArr)
    {
        isFixedStat = true;
        basicAtt = statArr[2];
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
    /// Copies identity, Data (by reference), raw stats, totalExp and seat flags. Grade, level,
    /// strength, transcendence and lock state keep their own values.
    /// </summary>
    public void Copy(Pet p)
    {
        isDetail = p.isDetail;
        NetID = p.NetID;
        ID = p.ID;
        Data = p.Data;

        _att = p._att;
        _avoid = p._avoid;
        _dex = p._dex;
        _hit = p._hit;
        _hp = p._hp;
        _speed = p._speed;

        totalExp = p.totalExp;

        isSeat3 = p.isSeat3;
        isSeat6 = p.isSeat6;
    }
    /// <summary>
    /// upStat is the other pet's scaled stat minus this pet's, while the return value compares raw
    /// rolls. An unlisted type returns false with upStat 0.
    /// </summary>
    public bool EqualsStat(E_StatType type, Pet pet, out float upStat)
    {
        upStat = 0f;
        switch (type)
        {
            case E_StatType.Att:
                upStat = pet.att - att;
                return _att == pet._att;
            case E_StatType.Avoid:
                upStat = pet.avoid - avoid;
                return _avoid == pet._avoid;
            case E_StatType.Dex:
                upStat = pet.dex - dex;
                return _dex == pet._dex;
            case E_StatType.Hit:
                upStat = pet.hit - hit;
                return _hit == pet._hit;
            case E_StatType.HP:
                upStat = pet.hp - hp;
                return _hp == pet._hp;
            case E_StatType.Speed:
                upStat = pet.speed - speed;
                return _speed == pet._speed;
            default: return false;
        }
    }
}
