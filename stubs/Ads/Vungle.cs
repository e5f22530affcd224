// Stand-in for the Vungle ad SDK (ad services are not rebuilt here): every ad plays to its end
// without a click, printing "[ad] vungle video"; NoFill (set only by tests) reports no ad playable.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs
{
    public bool WasCallToActionClicked { get; set; }
    public bool IsCompletedView { get; set; }
}

public class Vungle
{
    public static bool NoFill;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<bool> adPlayableEvent;

    public static void init(string androidAppId, string iosAppId, string windowsAppId)
    {
    }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        if (NoFill)
        {
            adPlayableEvent?.Invoke(false);
            return;
        }
        Console.WriteLine("[ad] vungle video");
        onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true });
    }
}
