using Script.Data.Enum;

public class WorldMap
{
    public int id;
    public BalanceType balance;
    public int chapter;
    public int getStar;
    public RewardSimpleData reward;
    public bool isGetItem;
}
