// Replacement for the T store (ONE store) IAP plugin's reply types: the payment reply and error JSON that IAPManager reads with JsonUtility, and the receipt product.
using System;

namespace IapResponse
{
    [Serializable]
    public class Result
    {
        public string code;
    }

    [Serializable]
    public class Response
    {
        public Result result;
    }
}

namespace IapError
{
    [Serializable]
    public class Error
    {
    }
}

namespace IapVerifyReceipt
{
    [Serializable]
    public class Product
    {
    }
}
