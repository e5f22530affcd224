// Stand-in for the Chartboost ad SDK (ad services are not rebuilt here): every ad is shown and
// watched to its end without a click, printing "[ad] chartboost <kind>"; NoFill (set only by
// tests) makes it report that no ad loaded. Its other enums are in src/ChartboostSDK/CBEnums.cs.
using System;

namespace ChartboostSDK
{
    public enum CBImpressionError
    {
        NoAdFound
    }

    public enum CBMediation
    {
        AdMob
    }

    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public static class Chartboost
    {
        public static bool NoFill;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

        public static void setAutoCacheAds(bool autoCache)
        {
        }

        public static void setMediation(CBMediation mediation, string version)
        {
        }

        public static void Create()
        {
        }

        public static void CreateWithAppId(string appId, string appSignature)
        {
        }

        public static void showInterstitial(CBLocation location)
        {
            if (NoFill)
            {
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
                return;
            }
            Console.WriteLine("[ad] chartboost interstitial");
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (NoFill)
            {
                didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
                return;
            }
            Console.WriteLine("[ad] chartboost rewarded");
            didCompleteRewardedVideo?.Invoke(location, 1);
        }
    }
}
