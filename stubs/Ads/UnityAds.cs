// Stand-in for the Unity Ads SDK (ad services are not rebuilt here): every placement is ready and
// plays to its end, printing "[ad] unityads <placement>"; NoFill (set only by tests) makes none ready.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool NoFill;

        public static void Initialize(string gameId)
        {
        }

        public static bool IsReady(string placementId)
        {
            return !NoFill;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            if (!NoFill)
            {
                Console.WriteLine("[ad] unityads " + placementId);
            }
            options?.resultCallback?.Invoke(NoFill ? ShowResult.Failed : ShowResult.Finished);
        }
    }
}
