// Stand-in for the Partytrack SDK: an analytics service, so payments are not reported anywhere here.
public static class Partytrack
{
    public static void sendPayment(string itemName, int itemNum, string itemPriceCurrency, double itemPrice)
    {
    }
}
