// Stand-in for the Google Analytics plugin (namespace SA.Analytics.Google): no tracking service
// behind it; each hit is one log line with its fields.
using UnityEngine;

namespace SA.Analytics.Google
{
    public static class Manager
    {
        public static AnalyticsClient Client = new AnalyticsClient();

        public static void StartTracking()
        {
            Debug.Log("Analytics: tracking started");
        }
    }

    public class AnalyticsClient
    {
        public void SendScreenHit(string screenName)
        {
            Debug.Log("Analytics: screen " + screenName);
        }

        public void SendEventHit(string category, string action, string label, int value)
        {
            Debug.Log("Analytics: event " + category + " | " + action + " | " + label + " | " + value);
        }

        public void SendTransactionHit(string id, string affiliation, string currencyCode, float revenue, float tax, float shipping)
        {
            Debug.Log("Analytics: transaction " + id + " | " + affiliation + " | " + currencyCode + " | " + revenue + " | " + tax + " | " + shipping);
        }

        public void SendItemHit(string transactionId, string name, string category, float price, int quantity, string sku, string currencyCode)
        {
            Debug.Log("Analytics: item " + transactionId + " | " + name + " | " + category + " | " + price + " | " + quantity + " | " + sku + " | " + currencyCode);
        }

        public void SendSocialHit(string action, string network, string target)
        {
            Debug.Log("Analytics: social " + action + " | " + network + " | " + target);
        }
    }
}
