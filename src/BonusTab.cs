/// <summary>
/// Four bonus tabs valued 0 to 3 in listed order, AccountLevel first.
/// </summary>
public enum BonusTab
{
    AccountLevel,
    MapClear,
    PaymentEvent,
    ConsumeEvent,
}
