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
        public readonly List<string> banners = new List<string>();
        bool interstitialLoading, interstitialReady, videoLoading, videoReady;

        public static Admob Instance() => Engine.Service<Admob>();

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

        public void loadInterstitial()
        {
            if (interstitialLoading) return;
            interstitialLoading = true;
            Engine.Later(1, () =>
            {
                interstitialLoading = false;
                interstitialReady = true;
                interstitialEventHandler?.Invoke(AdmobEvent.onAdLoaded, "");
            });
        }

        public bool isInterstitialReady() => interstitialReady;

        public void showInterstitial()
        {
            if (!interstitialReady) return;
            interstitialReady = false;
            Console.WriteLine("Admob: interstitial shown");
        }

        public void loadRewardedVideo(string rewardedVideoID)
        {
            if (videoLoading) return;
            videoLoading = true;
            Engine.Later(1, () =>
            {
                videoLoading = false;
                videoReady = true;
                rewardedVideoEventHandler?.Invoke(AdmobEvent.onAdLoaded, "");
            });
        }

        public bool isRewardedVideoReady() => videoReady;

        public void showRewardedVideo()
        {
            if (!videoReady) return;
            videoReady = false;
            Console.WriteLine("Admob: rewarded video shown");
            Engine.Later(1, () => rewardedVideoEventHandler?.Invoke(AdmobEvent.onRewarded, ""));
        }
    }
}
