// Stand-in for the Vungle video ads plug-in: after init an ad is available; playing it prints
// what the user sees.
using System;

public static class Vungle
{
    static bool initialized;
    public static void init(string androidAppId, string iosAppId, string winAppId) { initialized = true; }
    public static bool isAdvertAvailable() { return initialized; }
    public static void playAd(bool incentivized, string user, int orientation)
    {
        if (initialized) Console.WriteLine("[ad] Vungle video shown");
    }
}
