/// <summary>
/// Four battle UI layouts, Story through Five, valued 0 to 3 in order.
/// </summary>
public enum BattleUIType
{
    Story,
    Combat,
    Daily,
    Five,
}
