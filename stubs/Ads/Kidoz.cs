// Stands in for the Kidoz ad network. Ads are not shown here: no ad is ever ready or rewarded,
// so the stand-in never raises its events; the scripts may still subscribe.
using System;

namespace KidozSDK
{
    public static class Kidoz
    {
#pragma warning disable CS0067 // never raised: no ad is ever rewarded here
        public static event Action<string> onRewardedDone;
#pragma warning restore CS0067
    }
}
