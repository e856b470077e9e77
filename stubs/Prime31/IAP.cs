// Stand-in for Prime31's Google In-App Billing and IAP Combo plugins: no store is reachable here, so no product is listed, every purchase answers unpaid and no purchase is ever reported.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public class IAPProduct
    {
        public string productId;
        public string price;
        public string currencyCode;
    }

    public class GooglePurchase
    {
        public string originalJson;
        public string signature;
    }

    public static class IAP
    {
        public static void init()
        {
        }

        public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
        {
            completionHandler(new List<IAPProduct>());
        }

        public static void purchaseConsumableProduct(string productId, string developerPayload, Action<bool, string> completionHandler)
        {
            completionHandler(false, "Billing is not available.");
        }
    }

    public static class GoogleIAB
    {
        public static void setAutoVerifySignatures(bool shouldVerify)
        {
        }

        public static void consumeProduct(string sku)
        {
        }
    }

    public static class GoogleIABManager
    {
        public static event Action<GooglePurchase> purchaseSucceededEvent;
    }
}
