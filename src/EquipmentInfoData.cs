using Script.Data.Enum;

public class EquipmentInfoData : IReward
{
    public int ID;
    public int nameCode;
    public E_EquipmentParts Parts;
    public int grade;
    public int pieceNum;
    public int GuideBook_Tab;
    public int GuideBook_Num;
    public string[] itemGetPoint;
    public E_StatType basicOption;
    public E_StatType[] statType = new E_StatType[2];
    public Stat stat = new Stat();
    public int basicBonusValue;
    public int setOptionId;
    public int fightPoint;
    public int price;
    public RewardDataType[] dissolveRewardType = new RewardDataType[2];
    public int[] dissolveRewardId = new int[2];

    public bool isRelic
    {
        // Relic parts form one enum range from Relic_Defence to Relic, and every relic part must
        // sit inside it.
        get { return Parts >= E_EquipmentParts.Relic_Defence && Parts <= E_EquipmentParts.Relic; }
    }

    public EquipmentInfoData DeepCopy()
    {
        // The copy is shallow, so reference fields such as the arrays stay shared with the table
        // row.
        return (EquipmentInfoData)MemberwiseClone();
    }

    public Equipment tempEquipment()
    {
        Equipment equipment = new Equipment();
        equipment.ID = ID;
        // Uses this row itself rather than a copy.
        equipment.Data = this;
        equipment.curGrade = grade;
        return equipment;
    }

    public string Name
    {
        get { return LocalizationData.Instance.GetWord(ID); }
    }

    public string[] GetPoint
    {
        get { return itemGetPoint; }
    }

    public RewardSimpleData RewardSimple
    {
        get { return new RewardSimpleData(RewardDataType.Equipment, ID, 0, 0, 1); }
    }
}
