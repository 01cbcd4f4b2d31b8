// Stand-in for the Google Analytics V4 plug-in: a component that records the hits the game
// sends (a user sees none of them; they are logged with Debug.Log).
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public string bundleVersion = "0";

    public void LogScreen(string title) { Debug.Log("[analytics] screen " + title); }
    public void LogEvent(string category, string action, string label, long value) { Debug.Log("[analytics] event " + category + "/" + action + "/" + label + " " + value); }
    public void LogItem(string transactionId, string name, string sku, string category, double price, long quantity) { Debug.Log("[analytics] item " + sku); }
    public void LogSocial(string network, string action, string target) { Debug.Log("[analytics] social " + network + " " + action); }
    public void Dispose() { }
}
