// Stand-in for the ad service behind AdsController: each call prints what was asked; no ad is
// loaded or shown.
public static class AdsController
{
    static void Ask(string what) { System.Console.WriteLine("Ads: " + what); }
    public static void LoadAdVideoRewardFull() { Ask("load reward video"); }
    public static void LoadAdFull() { Ask("load full-screen ad"); }
    public static void ShowVideoReward() { Ask("show reward video"); }
    public static void ShowAdsFull() { Ask("show full-screen ad"); }
    public static void ShowTest() { Ask("show test ad"); }
}
