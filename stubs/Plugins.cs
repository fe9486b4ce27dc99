// Stand-ins for the ad services and asset-store plug-ins that the game's scripts call: Unity Ads,
// Chartboost, the Google Mobile Ads demo script, Realistic Car Controller's camera and mobile buttons,
// and Simple Waypoint System's splineMove. Only the called members; ads are printed, not shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        internal static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;
        /// <summary>
        /// IsReady is true as soon as Initialize has run, unlike Unity Ads, where it waits for an
        /// ad to load.
        /// </summary>
        public static bool IsReady(string placementId = null) => initialized;
        public static void Show(string placementId = null) => Console.WriteLine("Unity Ads: video ad shown");
    }
}

namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default"), LevelComplete = new CBLocation("Level Complete");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        internal static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location) => cached.Add(location);

        public static void showInterstitial(CBLocation location)
        {
            if (cached.Remove(location)) Console.WriteLine("Chartboost: interstitial shown at " + location);
        }
    }
}

namespace SWS
{
    // Enabling it starts the walker on its path; the host's trigger command stands for its arrival.
    public class splineMove : MonoBehaviour { }
}

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public void ShowInterstitial() => print("Google Mobile Ads: interstitial shown");
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}

public class RCC_MobileButtons : MonoBehaviour
{
    public int controller;
    public void ChangeController(int index) => controller = index;
}
