// Stands in for the InMobi ad network's event arguments, named by the game's InMobi client
// interfaces (src/InMobiAds/Common). Ads are not shown here, so these are never made or sent.
using System;

namespace InMobiAds.Api
{
    public class AdLoadFailedEventArgs : EventArgs
    {
    }

    public class AdInteractionEventArgs : EventArgs
    {
    }

    public class AdRewardActionCompletedEventArgs : EventArgs
    {
    }
}
