// Event kinds of the event window, the keys of EventDataHelper's lists; the values are the
// server's event categories (GetGameEventList "1"), as the bonus window's tabs send them.
public enum evenTab
{
    SpecialEvent,
    TradeEvent,
    PaymentEvent,
    ConsumeEvent,
    SponserEvent,
}
