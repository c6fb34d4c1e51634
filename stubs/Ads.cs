// Stand-ins for the ad networks (AdsManager) and their ids and addresses (AdNetworkID_Android,
// AdNetworkID_IOS): they print what they are asked to load or show. Not the real SDKs.
using System;

public static class AdsManager
{
    public static void ShowChartboostInterstitial() => Console.WriteLine("ads: Chartboost interstitial shown");

    public static void ShowLeadboltInterstitial() => Console.WriteLine("ads: Leadbolt interstitial shown");

    public static void ShowAdMobInterstitial() => Console.WriteLine("ads: AdMob interstitial shown");
}

public static class AdNetworkID_Android
{
    /// <summary>The package id that the store's product ids begin with.</summary>
    public const string PACKAGE_NAME = "com.lg.crazy.taxi.driver";

    // Plain placeholders, not the real addresses.
    public const string MORE_APPS_URL = "https://example.com/more-apps";
    public const string EMAIL_SUBJECT = "Feedback";
    public const string EMAIL_VERSION = "1.0";
    public const string EMAIL_ID = "feedback@example.com";

    public static void LoadAdNetworks() => Console.WriteLine("ads: networks loaded");
}

public static class AdNetworkID_IOS
{
    // Plain placeholders, not the real bundle id and address.
    public const string PACKAGE_NAME = "com.example.taxi.ios";
    public const string APP_STORE_URL = "https://example.com/app-store";
}
