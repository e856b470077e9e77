using Script.Data.Enum;
using Sfs2X.Entities.Data;

// A piece of equipment as replies send it: "1" int netId, "2" int equipId, "3" byte grade,
// "4" byte strength, "5" int[3] stat options, "6" int[3] stat values, "7" int hero netId
// (0 = not worn), "8" int exp.
public class EquipSimpleData : BaseSimpleData
{
    public int netId;
    public int equipId;
    public int grade;
    public int strength;
    public int[] statOptions;
    public int[] statValues;
    public int heroNetId;
    public int exp;

    public EquipSimpleData(ISFSObject obj)
    {
        netId = obj.GetInt("1");
        equipId = obj.GetInt("2");
        grade = obj.GetByte("3");
        strength = obj.GetByte("4");
        statOptions = obj.GetIntArray("5");
        statValues = obj.GetIntArray("6");
        heroNetId = obj.GetInt("7");
        exp = obj.GetInt("8");
    }

    public Equipment ToEquipment()
    {
        Equipment equip = new Equipment();
        equip.NetID = netId;
        equip.ID = equipId;
        equip.Data = EquipmentDataHelper.Instance.equipmentDic[equipId].DeepCopy();
        equip.curGrade = grade;
        equip.curStrength = strength;
        for (int i = 0; i < Equipment.OPTION_MAX_COUNT; i++)
        {
            equip.statOptions[i] = statOptions[i].ToEnum<E_StatType>();
            equip.statValues[i] = statValues[i];
        }
        equip.curExp = exp;
        return equip;
    }

    // Puts the equipment on a hero that is not the player's own (a friend's), so the owned list
    // is left alone.
    public void Equip(Hero hero)
    {
        Equipment equip = ToEquipment();
        equip.HeroId = hero.NetID;
        equip.RenewFinalStat();
        hero.equipment[(int)equip.Data.Parts] = equip;
    }
}
