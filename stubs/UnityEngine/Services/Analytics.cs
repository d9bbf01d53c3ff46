// Stand-in for the Unity engine: UnityEngine.Analytics. No analytics service is reached from here: a
// reported transaction is taken and answered Ok.
namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0,
    }

    public static class Analytics
    {
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            return AnalyticsResult.Ok;
        }
    }
}
