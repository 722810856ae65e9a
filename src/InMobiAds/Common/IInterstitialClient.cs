/*
 * Defines what an interstitial client must provide: creation for a placement id, loading, a
 * readiness check, showing and keywords. Its events cover receipt, load success or failure,
 * display failure, the stages of display, dismissal, interaction, leaving the app and completed
 * rewards. Nothing here enforces checking IsReady before Show.
 */
using System;
using InMobiAds.Api;

namespace InMobiAds.Common
{
	internal interface IInterstitialClient
	{
		event EventHandler<EventArgs> OnAdReceived;
		event EventHandler<EventArgs> OnAdLoadSucceeded;
		event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;
		event EventHandler<EventArgs> OnAdDisplayFailed;
		event EventHandler<EventArgs> OnAdWillDisplay;
		event EventHandler<EventArgs> OnAdDisplayed;
		event EventHandler<EventArgs> OnAdDismissed;
		event EventHandler<AdInteractionEventArgs> OnAdInteraction;
		event EventHandler<EventArgs> OnUserLeftApplication;
		event EventHandler<AdRewardActionCompletedEventArgs> OnAdRewardActionCompleted;

		void CreateInterstitialAd(string placementId);
		void LoadAd();
		bool IsReady();
		void Show();
		void SetKeywords(string keywords);
	}
}
