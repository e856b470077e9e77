// Event kinds of the event window, the keys of EventDataHelper's lists.
public enum evenTab
{
    SpecialEvent,
    TradeEvent,
    PaymentEvent,
    SponserEvent,
    ConsumeEvent,
}
