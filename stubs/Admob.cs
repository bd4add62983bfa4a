/*
 * Stand-in for the ad SDK (namespace admob): no ad network is reached. A load makes that ad ready
 * and, a second later, raises onAdLoaded; a show uses a ready ad up and prints it, and a shown
 * rewarded video raises onRewarded a second later. Events never come inside the call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public static class AdmobEvent
    {
        public const string onAdLoaded = "onAdLoaded";
        public const string onRewarded = "onRewarded";
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public static class AdPosition
    {
        public const int BOTTOM_CENTER = 8;
    }

    public class Admob
    {
        public event AdmobEventHandler bannerEventHandler;
        public event AdmobEventHandler interstitialEventHandler;
        public event AdmobEventHandler rewardedVideoEventHandler;
        readonly List<string> banners = new List<string>();
        const int Interstitial = 0, Video = 1;
        readonly bool[] loading = new bool[2], ready = new bool[2];

        public static Admob Instance() => Engine.Service<Admob>();

        /// <summary>
        /// Both IDs are ignored and nothing is set up, so loads and shows here work whether or not
        /// this is called, unlike the plugin, which starts the ad SDK with these IDs.
        /// </summary>
        public void initAdmob(string bannerID, string fullID) { }
        public void setForChildren(bool childDirected) { }

        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName)
        {
            if (banners.Contains(instanceName)) return;
            banners.Add(instanceName);
            Console.WriteLine("Admob: banner " + instanceName + " shown");
        }

        public void removeBanner(string instanceName)
        {
            if (banners.Remove(instanceName)) Console.WriteLine("Admob: banner " + instanceName + " removed");
        }

        public void loadInterstitial() => Load(Interstitial, () => interstitialEventHandler);
        public bool isInterstitialReady() => ready[Interstitial];
        public void showInterstitial() => Show(Interstitial, "interstitial");

        /// <summary>
        /// The ID is ignored: every call loads the one rewarded-video slot.
        /// </summary>
        public void loadRewardedVideo(string rewardedVideoID) => Load(Video, () => rewardedVideoEventHandler);
        public bool isRewardedVideoReady() => ready[Video];
        public void showRewardedVideo()
        {
            if (Show(Video, "rewarded video"))
                Engine.Later(1, () => rewardedVideoEventHandler?.Invoke(AdmobEvent.onRewarded, ""));
        }

        void Load(int ad, Func<AdmobEventHandler> handler)
        {
            if (loading[ad]) return;
            loading[ad] = true;
            Engine.Later(1, () =>
            {
                loading[ad] = false;
                ready[ad] = true;
                handler()?.Invoke(AdmobEvent.onAdLoaded, "");
            });
        }

        bool Show(int ad, string what)
        {
            if (!ready[ad]) return false;
            ready[ad] = false;
            Console.WriteLine("Admob: " + what + " shown");
            return true;
        }
    }
}
