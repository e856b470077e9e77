using Sfs2X.Entities.Data;

// One reward: what kind, which id, how many. Currency rewards without an id take the id of their
// goods item, so they have an icon and a name. option is the grade of a pet or equipment reward;
// a hero or hero piece reward packs grade and transcend as grade * 10 + transcend (5 and 3: 53).
public class RewardSimpleData : BaseSimpleData
{
    public RewardDataType type;
    public int rewardId;
    public int count;
    public int option;
    public int level;

    public RewardSimpleData(RewardDataType type, int rewardId, int count, int option, int level = 1)
    {
        this.type = type;
        this.rewardId = rewardId == 0 ? GetIdByType(type) : rewardId;
        this.count = count;
        this.option = option;
        this.level = level;
    }

    // Reply layout: "1" byte type, "2" int id, "3" int count, "4" int option.
    public RewardSimpleData(ISFSObject obj)
        : this((RewardDataType)obj.GetByte("1"), obj.GetInt("2"), obj.GetInt("3"), obj.GetInt("4"))
    {
    }

    public static RewardSimpleData GetRewardData(RewardDataType type, int rewardId, int count)
    {
        return new RewardSimpleData(type, rewardId, count, 0);
    }

    public static RewardSimpleData GetRewardData(int itemId, int count)
    {
        return new RewardSimpleData(RewardDataType.Item, itemId, count, 0);
    }

    public static int GetIdByType(RewardDataType type)
    {
        return (int)GameDataManager.Instance.GetGoodsTypeFromRewardType(type);
    }

    public int RewardId
    {
        get { return rewardId; }
    }

    // Whether the player has enough of this reward (amount, or its count when 0); if not, the
    // shortage popup shows. For an item reward, id names another item to check instead.
    public bool HaveGoodsPointAndShopPopup(int id = 0, int amount = 0)
    {
        if (amount == 0)
            amount = count;
        if (type == RewardDataType.Item)
            return GameDataManager.Instance.HaveItemCountAndShowPopup(id == 0 ? rewardId : id, amount);
        return GameDataManager.Instance.HaveGoodsPointAndShopPopup(type, amount);
    }

    public bool IsPiece
    {
        get { return type == RewardDataType.Hero_Piece; }
    }

    // Experience is shown apart from the reward slots.
    public bool IsShowResult
    {
        get { return type != RewardDataType.Exp; }
    }

    public int Grade
    {
        get
        {
            switch (type)
            {
                case RewardDataType.Hero:
                case RewardDataType.Hero_Piece:
                    return option > 0 ? option / 10 : HeroDataHelper.Instance.heroDic[RewardId].grade;
                case RewardDataType.Pet:
                case RewardDataType.Equipment:
                    return option;
            }
            return 0;
        }
    }

    public int Transcend
    {
        get { return type == RewardDataType.Hero || type == RewardDataType.Hero_Piece ? option % 10 : 0; }
    }

    public string Name
    {
        get
        {
            switch (type)
            {
                case RewardDataType.Hero:
                case RewardDataType.Hero_Piece:
                    return LocalizationData.Instance.GetWord(HeroDataHelper.Instance.heroDic[RewardId].nameCode);
                case RewardDataType.Pet:
                    return LocalizationData.Instance.GetWord(PetDataHelper.Instance.petDic[RewardId].nameCode);
                case RewardDataType.Equipment:
                    return LocalizationData.Instance.GetWord(EquipmentDataHelper.Instance.equipmentDic[RewardId].nameCode);
            }
            return LocalizationData.Instance.GetWord(RewardId);
        }
    }

    // The hero a hero reward gives, as a fresh hero of the reward's grade and level; null for
    // any other reward.
    public Hero RewardHero
    {
        get
        {
            if (type != RewardDataType.Hero)
                return null;
            Hero hero = new Hero();
            hero.ID = RewardId;
            hero.SetHeroData(RewardId);
            hero.curGrade = Grade;
            hero.curLevel = level;
            hero.RenewBasicStat();
            return hero;
        }
    }
}
