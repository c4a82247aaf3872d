// Stand-in for the AMR ads SDK: prints what it is asked; a requested ad is ready on the next frame; a shown ad plays
// until the host's `ad finish` (Finish: rewarded complete, then dismiss) or `ad close` (Close: dismiss only).
using System;
using UnityEngine;

namespace AMR
{
    namespace Enums
    {
        public enum AMRSDKBannerPosition { BannerPositionTop, BannerPositionBottom }
    }

    public class AMRSdkConfig
    {
        public string ApplicationIdAndroid, ApplicationIdIOS, BannerIdAndroid, BannerIdIOS;
        public string InterstitialIdAndroid, InterstitialIdIOS, RewardedVideoIdAndroid, RewardedVideoIdIOS;
    }

    public static class AMRSDK
    {
        const string Network = "standin";
        static bool started, interstitialReady, rewardedReady;
        static string showing;
        static Action<string> rewardedReadyCallback, rewardedFail, rewardedDismiss, rewardedComplete;
        static Action<string> interstitialReadyCallback, interstitialFail, interstitialDismiss, bannerReady;

        static void Print(string text) => Engine.Print("[ads] " + text);

        public static void startWithConfig(AMRSdkConfig config)
        {
            started = true;
            interstitialReady = rewardedReady = false;
            showing = null;
            Print("started with " + config.ApplicationIdAndroid);
        }

        public static bool initialized() => started;
        public static void setOnRewardedVideoReady(Action<string> callback) => rewardedReadyCallback = callback;
        public static void setOnRewardedVideoFail(Action<string> callback) => rewardedFail = callback;
        public static void setOnRewardedVideoDismiss(Action<string> callback) => rewardedDismiss = callback;
        public static void setOnRewardedVideoComplete(Action<string> callback) => rewardedComplete = callback;
        public static void setOnInterstitialReady(Action<string> callback) => interstitialReadyCallback = callback;
        public static void setOnInterstitialFail(Action<string> callback) => interstitialFail = callback;
        public static void setOnInterstitialDismiss(Action<string> callback) => interstitialDismiss = callback;
        public static void setOnBannerReady(Action<string> callback) => bannerReady = callback;

        public static void onPause() => Print("pause");
        public static void onStop() => Print("stop");
        public static void onStart() => Print("start");
        public static void onResume() => Print("resume");
        public static void onDestroy() => Print("destroy");

        public static bool isInterstitialReady() => interstitialReady;
        public static bool isRewardedVideoReady() => rewardedReady;

        public static void loadInterstitial()
        {
            Print("interstitial requested");
            Engine.NextFrame(() => { interstitialReady = true; interstitialReadyCallback?.Invoke(Network); });
        }

        public static void refreshInterstitial() => loadInterstitial();

        public static void loadRewardedVideo()
        {
            Print("rewarded video requested");
            Engine.NextFrame(() => { rewardedReady = true; rewardedReadyCallback?.Invoke(Network); });
        }

        public static void loadBanner(Enums.AMRSDKBannerPosition position, bool offset)
        {
            Print("banner requested at " + position);
            Engine.NextFrame(() => bannerReady?.Invoke(Network));
        }

        public static void showBanner() => Print("banner shown");
        public static void hideBanner() => Print("banner hidden");

        public static void showInterstitial()
        {
            if (!interstitialReady) return;
            interstitialReady = false;
            showing = "interstitial";
            Print("interstitial showing");
        }

        public static void showRewardedVideo()
        {
            if (!rewardedReady) return;
            rewardedReady = false;
            showing = "rewarded";
            Print("rewarded video showing");
        }

        /// <summary>The host's `ad finish`: the ad plays to its end and is dismissed.</summary>
        public static bool Finish() => End(true);

        /// <summary>The host's `ad close`: the ad is dismissed before its end.</summary>
        public static bool Close() => End(false);

        static bool End(bool finished)
        {
            string ad = showing;
            showing = null;
            if (ad == null) return false;
            Print(ad + (finished ? " finished" : " closed"));
            if (ad == "interstitial") interstitialDismiss?.Invoke(Network);
            else
            {
                if (finished) rewardedComplete?.Invoke(Network);
                rewardedDismiss?.Invoke(Network);
            }
            return true;
        }
    }
}
