/*
 * Models one owned piece of equipment: its table data, up to three stat slots, grade, strength
 * level, experience and equip flags. RenewFinalStat rebuilds the cached totals by clearing them,
 * summing slot values into basicStat and then scaling each by a per-stat strength constant into
 * FanalStat, which FightPoint reads. Grade and strength also feed GetPoint, from which most
 * upgrade, evolution and dissolve amounts are derived. Setting either equip flag reports NetID to
 * EquipmentDataHelper. Renew changes grade and strength without recomputing, so RenewFinalStat
 * must run afterwards before FanalStat or FightPoint reflect them.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.Enum;
using UnityEngine;

[System.Serializable]
public class Equipment
{
    // System Values
    public ObscuredInt NetID;

    // Data Values
    public ObscuredInt ID { get; set; }
    public EquipmentInfoData Data { get; set; }

    // Player Values
    public bool isNew;
    public int HeroId;

    public ObscuredInt curGrade { get; set; }
    public ObscuredInt curStrength { get; set; }
    /// <summary>
    /// Slot i's stat type pairs with statValues[i]; E_StatType.Non makes GetBasicStat return 0 for
    /// that slot, and AddBasicStat ignores it.
    /// </summary>
    public E_StatType[] statOptions = new E_StatType[OPTION_MAX_COUNT];
    public ObscuredInt[] statValues = new ObscuredInt[OPTION_MAX_COUNT];
    private bool _isEuqip;
    private bool _isEquipCollection;
    public bool isEquip
    {
        get { return _isEuqip; }
        // Clearing the flag also resets HeroId to 0, and the helper is notified on every
        // assignment, even when the value does not change.
        set
        {
            if (value == false)
                HeroId = 0;

            _isEuqip = value;
            EquipmentDataHelper.Instance.EquipID(NetID, value);
        }
    }
    public bool isEquipCollection
    {
        get { return _isEquipCollection; }
        set
        {
            _isEquipCollection = value;
            EquipmentDataHelper.Instance.EquipCollectionID(NetID, value);
        }
    }
    
    public ObscuredInt curExp { get; set; }
    public bool onIngredient { get; set; }

    public Equipment DeepCopy()
    {
        // The copy gets its own statOptions and statValues arrays and its own basicStat and
        // FanalStat objects, so changing one copy's stat leaves the other's alone.
        Equipment data = (Equipment)MemberwiseClone();
        data.statOptions = (E_StatType[])statOptions.Clone();
        data.statValues = (ObscuredInt[])statValues.Clone();
        data.basicStat = basicStat.DeepCopy();
        data.FanalStat = FanalStat.DeepCopy();
        return data;
    }

    public const int OPTION_MAX_COUNT = 3;
    private Stat basicStat = new Stat();
    public Stat FanalStat = new Stat();

    /// <summary>
    /// Adds a strength bonus truncated to int, e.g. value 100, constant 0.05, curStrength 3 gives
    /// 100 + (int)(100 * 0.05 * 3) = 115; a type outside the six cases returns the raw value.
    /// </summary>
    public int GetBasicStat(int number)
    {
        var type = statOptions[number];
        if (type == E_StatType.Non) return 0;
        int baseV = statValues[number];
        switch (type)
        {
            case E_StatType.Att: baseV += (int)(baseV * CalcParamType.AttStrengthConst.GetFloat() * curStrength); break;
            case E_StatType.Dex: baseV += (int)(baseV * CalcParamType.DexStrengthConst.GetFloat() * curStrength); break;
            case E_StatType.HP: baseV += (int)(baseV * CalcParamType.HpStrengthConst.GetFloat() * curStrength); break;
            case E_StatType.Hit: baseV += (int)(baseV * CalcParamType.HitStrengthConst.GetFloat() * curStrength); break;
            case E_StatType.Avoid: baseV += (int)(baseV * CalcParamType.AvoidStrengthConst.GetFloat() * curStrength); break;
            case E_StatType.Speed: baseV += (int)(baseV * CalcParamType.SpeedStrengthConst.GetFloat() * curStrength); break;
        }
        return baseV;
    }

    /// <summary>
    /// Same formula as GetBasicStat but with a caller-given strength, so a slot can be previewed at
    /// another level without touching curStrength.
    /// </summary>
    public int GetBasicStatWithStrength(int number, int strength)
    {
        var type = statOptions[number];
        if (type == E_StatType.Non) return 0;
        int baseV = statValues[number];
        switch (type)
        {
            case E_StatType.Att: baseV += (int)(baseV * CalcParamType.AttStrengthConst.GetFloat() * strength); break;
            case E_StatType.Dex: baseV += (int)(baseV * CalcParamType.DexStrengthConst.GetFloat() * strength); break;
            case E_StatType.HP: baseV += (int)(baseV * CalcParamType.HpStrengthConst.GetFloat() * strength); break;
            case E_StatType.Hit: baseV += (int)(baseV * CalcParamType.HitStrengthConst.GetFloat() * strength); break;
            case E_StatType.Avoid: baseV += (int)(baseV * CalcParamType.AvoidStrengthConst.GetFloat() * strength); break;
            case E_StatType.Speed: baseV += (int)(baseV * CalcParamType.SpeedStrengthConst.GetFloat() * strength); break;
        }
        return baseV;
    }
    /// <summary>
    /// Weighted sum of FanalStat truncated once at the end, so it is only current after
    /// RenewFinalStat has run.
    /// </summary>
    public int FightPoint
    {
        get
        {
            return (int)(  FanalStat.hp * CalcParamType.FightPointValue_HP.GetFloat() +
                           FanalStat.att * CalcParamType.FightPointValue_Att.GetFloat() +
                           FanalStat.dex * CalcParamType.FightPointValue_Dex.GetFloat() +
                           FanalStat.hit * CalcParamType.FightPointValue_Hit.GetFloat() +
                           FanalStat.avoid * CalcParamType.FightPointValue_Avoid.GetFloat() +
                           FanalStat.speed * CalcParamType.FightPointValue_Speed.GetFloat());
        }
    }

    private void AddBasicStat(E_StatType st, int value)
    {
        switch (st)
        {
            case E_StatType.Att: basicStat.att += value; break;
            case E_StatType.Dex: basicStat.dex += value; break;
            case E_StatType.HP: basicStat.hp += value; break;
            case E_StatType.Hit: basicStat.hit += value; break;
            case E_StatType.Avoid: basicStat.avoid += value; break;
            case E_StatType.Speed: basicStat.speed += value; break;
        }
    }

    private void InitStat()
    {
        basicStat.att = 0;
        basicStat.dex = 0;
        basicStat.hp = 0;
        basicStat.hit = 0;
        basicStat.avoid = 0;
        basicStat.speed = 0;
        FanalStat.att = 0;
        FanalStat.dex = 0;
        FanalStat.hp = 0;
        FanalStat.hit = 0;
        FanalStat.avoid = 0;
        FanalStat.speed = 0;
    }

    /// <summary>
    /// Scaling the summed totals, not each slot, can differ from adding GetBasicStat per slot: two
    /// Att slots of 10 with constant 0.05 and strength 1 give 20 + (int)(20 * 0.05) = 21 here, but
    /// 10 + 0 twice, 20, slot by slot.
    /// </summary>
    private void ApplyStrength()
    {
        FanalStat.att = basicStat.att;
        FanalStat.dex = basicStat.dex;
        FanalStat.hp = basicStat.hp;
        FanalStat.hit = basicStat.hit;
        FanalStat.avoid = basicStat.avoid;
        FanalStat.speed = basicStat.speed;

        FanalStat.att += (int)(basicStat.att * CalcParamType.AttStrengthConst.GetFloat()    * curStrength);
        FanalStat.dex += (int)(basicStat.dex * CalcParamType.DexStrengthConst.GetFloat()    * curStrength);
        FanalStat.hp += (int)(basicStat.hp * CalcParamType.HpStrengthConst.GetFloat()       * curStrength);
        FanalStat.hit += (int)(basicStat.hit * CalcParamType.HitStrengthConst.GetFloat()    * curStrength);
        FanalStat.avoid += (int)(basicStat.avoid * CalcParamType.AvoidStrengthConst.GetFloat() * curStrength);
        FanalStat.speed += (int)(basicStat.speed * CalcParamType.SpeedStrengthConst.GetFloat() * curStrength);
        
    }

    /// <summary>
    /// Unlike GetBasicStat, a Non slot returns its raw stored value rather than 0, and although the
    /// result is a float, the bonus is truncated to int before it is added.
    /// </summary>
    public float FinalStat(int index)
    {
        float value = (int)statValues[index];
        switch (statOptions[index])
        {
            case E_StatType.Att: value += (int)(value * CalcParamType.AttStrengthConst.GetFloat() * curStrength); break;
            case E_StatType.Dex: value += (int)(value * CalcParamType.DexStrengthConst.GetFloat() * curStrength); break;
            case E_StatType.HP: value += (int)(value * CalcParamType.HpStrengthConst.GetFloat() * curStrength); break;
            case E_StatType.Hit: value += (int)(value * CalcParamType.HitStrengthConst.GetFloat() * curStrength); break;
            case E_StatType.Avoid: value += (int)(value * CalcParamType.AvoidStrengthConst.GetFloat() * curStrength); break;
            case E_StatType.Speed: value += (int)(value * CalcParamType.SpeedStrengthConst.GetFloat() * curStrength); break;
        }
        return value;

    }

    /// <summary>
    /// Without Data the previous totals are kept untouched; otherwise the order matters, since
    /// InitStat must clear both Stat objects before AddBasicStat accumulates, and slots with the
    /// same type add together.
    /// </summary>
    public void RenewFinalStat()
    {
        if (Data == null) return;

        InitStat();
        for (int i = 0; i < OPTION_MAX_COUNT; i++)
            AddBasicStat(statOptions[i], statValues[i]);
        ApplyStrength();
    }


    /// <summary>
    /// Grade counts quadratically and strength linearly, e.g. grade 3, strength 2, parameter 10
    /// gives 9 * 10 + 3 * 2 = 96.
    /// </summary>
    public int GetPoint()
    {
        return curGrade * curGrade * CalcParamType.Param_Point_Equip.GetInt() + curGrade * curStrength;
    }

    public int GetConsolidationCoin()
    {
        // The gold table is indexed by curGrade, then scaled by the current upgrade event
        // multiplier and truncated.
        return (int)(BasisType.EQUIP_UPGRADE_USE_GOLD.GetInt(curGrade) * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Equip_Upgrade));
    }

    /// <summary>
    /// Both evolution costs use the same Equip_Evolution event multiplier and differ only in the
    /// parameter that scales GetPoint.
    /// </summary>
    public int GetRandomEvolutionCoin()
    {
        int a = GetPoint() * CalcParamType.Param_Pay_Combine_Equip.GetInt();
        return (int)(a * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Equip_Evolution));
    }

    public int GetEvolutionCoin()
    {
        int a = GetPoint() * CalcParamType.Param_Pay_Evolution_Equip.GetInt();
        return (int)(a * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Equip_Evolution));
    }

    public int GetDissolveGold()
    {
        return GetPoint() * CalcParamType.Param_Dissolve_Coin_Equip.GetInt();
    }

    public int GetDissolveSynthesisStone()
    {
        return GetPoint() * CalcParamType.Param_Dissolve_Stone_Equip.GetInt();
    }

    /// <summary>
    /// Both piece counts come straight from parameters and do not depend on grade or strength.
    /// </summary>
    public int GetDissolvePiece1()
    {
        return CalcParamType.Param_Dissolve_Piece1_Equip.GetInt();
    }

    public int GetDissolvePiece2()
    {
        return CalcParamType.Param_Dissolve_Piece2_Equip.GetInt();
    }


    /// <summary>
    /// Reads Data.Parts, so Data must be set before this is used.
    /// </summary>
    public bool isRelic
    {
        get { return (Data.Parts == E_EquipmentParts.Relic_Attack || Data.Parts == E_EquipmentParts.Relic_Defence || Data.Parts == E_EquipmentParts.Relic_Support); }
    }


    /// <summary>
    /// Uses Data's first two dissolve reward type and id entries, with amounts taken from
    /// GetDissolveGold and GetDissolveSynthesisStone.
    /// </summary>
    public RewardSimpleData[] DissolveRewardData
    {
        get
        {
            var list = new RewardSimpleData[4];
            list[0] = RewardSimpleData.GetRewardData(Data.dissolveRewardType[0], Data.dissolveRewardId[0], GetDissolveGold());
            list[1] = RewardSimpleData.GetRewardData(Data.dissolveRewardType[1], Data.dissolveRewardId[1], GetDissolveSynthesisStone());
            return list;
        }
    }
    /// <summary>
    /// The new values are stored but not applied to FanalStat; call RenewFinalStat afterwards.
    /// </summary>
    public void Renew(int grade, int strength, int exp, bool _isNew = false)
    {
        curGrade = grade;
        curStrength = strength;
        curExp = exp;
        isNew = _isNew;
    }

    public string Name { get { return LocalizationData.Instance.GetWord(Data.nameCode); } }

    /// <summary>
    /// statOptions and statValues are assigned by reference, so this object and e share the same
    /// arrays; HeroId is copied after isEquip because a false isEquip would otherwise leave it
    /// zeroed by the setter.
    /// </summary>
    public void Copy(Equipment e)
    {
        NetID = e.NetID;
        ID = e.ID;
        Data = e.Data;
        curGrade = e.curGrade;
        curStrength = e.curStrength;
        statOptions = e.statOptions;
        statValues = e.statValues;
        isEquip = e.isEquip;
        curExp = e.curExp;
        HeroId = e.HeroId;
        RenewFinalStat();
    }
}
