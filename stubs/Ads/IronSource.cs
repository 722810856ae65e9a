// Stands in for the IronSource ad network's events. Ads are not shown here: no ad is ever ready
// or rewarded, so the stand-in never raises these events; the scripts may still subscribe.
using System;

/// <summary>Where a rewarded ad was shown; never made here, since no ad is.</summary>
public class IronSourcePlacement
{
}

public static class IronSourceEvents
{
#pragma warning disable CS0067 // never raised: no ad is ever rewarded here
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
#pragma warning restore CS0067
}
