/*
 * Defines what a banner client must provide: creation with a placement id, size and integer
 * position, keyword and refresh settings, loading and destruction. Its events report load success
 * or failure, display, dismissal, interaction, leaving the app and completed rewards. Being
 * internal, it is visible only within its own assembly.
 */
using System;
using InMobiAds.Api;

namespace InMobiAds.Common
{
	internal interface IBannerAdClient
	{
		event EventHandler<EventArgs> OnAdLoadSucceeded;
		event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;
		event EventHandler<EventArgs> OnAdDisplayed;
		event EventHandler<EventArgs> OnAdDismissed;
		event EventHandler<AdInteractionEventArgs> OnAdInteraction;
		event EventHandler<EventArgs> OnUserLeftApplication;
		event EventHandler<AdRewardActionCompletedEventArgs> OnAdRewardActionCompleted;

		void CreateBannerAd(string placementId, int width, int height, int position);
		void SetKeywords(string keywords);
		void SetEnableAutoRefresh(bool flag);
		void SetRefreshInterval(int interval);
		void LoadAd();
		void DestroyBannerAd();
	}
}
