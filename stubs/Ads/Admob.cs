// Stand-in for the AdMob ad SDK (ad services are not rebuilt here): every load fills and every ad
// plays to its end, printing "[ad] admob <kind>"; NoFill (set only by tests) makes loads fail.
using System;

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public class AdmobEvent
    {
        public const string onAdLoaded = "onAdLoaded";
        public const string onAdFailedToLoad = "onAdFailedToLoad";
        public const string onAdClosed = "onAdClosed";
        public const string onAdLeftApplication = "onAdLeftApplication";
        public const string onRewarded = "onRewarded";
    }

    public class Admob
    {
        public static bool NoFill;
        private static Admob instance;
        public event AdmobEventHandler bannerEventHandler;
        public event AdmobEventHandler interstitialEventHandler;
        public event AdmobEventHandler rewardedVideoEventHandler;

        public static Admob Instance()
        {
            return instance ??= new Admob();
        }

        /// <summary>
        /// Both ids are ignored here and nothing is set up, whereas the real plugin initialises the
        /// AdMob SDK with them.
        /// </summary>
        public void initAdmob(string bannerId, string interstitialId)
        {
        }

        public void loadInterstitial()
        {
            interstitialEventHandler?.Invoke(NoFill ? AdmobEvent.onAdFailedToLoad : AdmobEvent.onAdLoaded, "");
        }

        public void showInterstitial()
        {
            Console.WriteLine("[ad] admob interstitial");
            interstitialEventHandler?.Invoke(AdmobEvent.onAdClosed, "");
        }

        public void loadRewardedVideo(string unitId)
        {
            rewardedVideoEventHandler?.Invoke(NoFill ? AdmobEvent.onAdFailedToLoad : AdmobEvent.onAdLoaded, "");
        }

        public void showRewardedVideo()
        {
            Console.WriteLine("[ad] admob rewarded");
            rewardedVideoEventHandler?.Invoke(AdmobEvent.onRewarded, "");
            rewardedVideoEventHandler?.Invoke(AdmobEvent.onAdClosed, "");
        }
    }
}
