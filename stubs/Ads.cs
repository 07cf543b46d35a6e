// Stand-ins for the ad SDKs (Kidoz, Unity Ads, AdMob, Audience Network, AppLovin): each logs what it is asked to show.
using System;
using UnityEngine;

namespace KidozSDK
{
    public class Kidoz : MonoBehaviour
    {
        public enum BANNER_POSITION { TOP }

        public static Action<string> initSuccess;

        public static void Create() => new GameObject("KidozObject").AddComponent<Kidoz>();
        /// <summary>
        /// Unlike the Kidoz SDK, init here never calls initSuccessCallback.
        /// </summary>
        public static void init(string publisherId, string securityToken) => Debug.Log("Kidoz: init " + publisherId);
        public static void loadBanner(bool autoShow, BANNER_POSITION position) => Debug.Log("Kidoz: banner loaded at " + position);
        public static void hideBanner() => Debug.Log("Kidoz: banner hidden");
        public static void showInterstitial() => Debug.Log("Kidoz: interstitial shown");
        public void initSuccessCallback(string message) => initSuccess?.Invoke(message);
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show(string placementId) => Debug.Log("Unity Ads: interstitial " + placementId + " shown");
    }
}

namespace GoogleMobileAds.Api
{
    public class InterstitialAd(string adUnitId)
    {
        /// <summary>
        /// Shows at once here; real AdMob shows nothing unless an ad has loaded.
        /// </summary>
        public void Show() => Debug.Log("AdMob: interstitial " + adUnitId + " shown");
    }
}

namespace AudienceNetwork
{
    public class InterstitialAd(string placementId)
    {
        public void Show() => Debug.Log("Audience Network: interstitial " + placementId + " shown");
    }
}

public static class MaxSdk
{
    public static void ShowInterstitial(string adUnitId) => Debug.Log("AppLovin: interstitial " + adUnitId + " shown");
}
