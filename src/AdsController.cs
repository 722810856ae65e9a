using System;
using UnityEngine;
using Firebase.RemoteConfig;

/// <summary>
/// The unlock of every floor for a time after a rewarded ad. The time the ad was watched is kept
/// in PlayerPrefs, so the unlock outlasts a restart. It lasts the remote "CrossPromoteUnlockTime"
/// minutes (the number the unlock text shows), or m_UnlockMinutes when the remote has none.
/// </summary>
public class AdsController : MonoBehaviour
{
	public static AdsController m_Instance;

	public int m_UnlockMinutes = 20;

	private const string TimeWatchedKey = "AdsTimeWatched";

	void Awake()
	{
		m_Instance = this;
	}

	public void SetTimeWatched()
	{
		PlayerPrefs.SetString(TimeWatchedKey, DateTime.UtcNow.Ticks.ToString());
	}

	public bool IsUnlockedWithAds()
	{
		return TimeLeft() > TimeSpan.Zero;
	}

	/// <summary>What is left of the unlock as minutes:seconds, e.g. "19:05".</summary>
	public string GetTimeleftString()
	{
		TimeSpan left = TimeLeft();
		if (left < TimeSpan.Zero) left = TimeSpan.Zero;
		return string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
	}

	TimeSpan TimeLeft()
	{
		if (!PlayerPrefs.HasKey(TimeWatchedKey)) return TimeSpan.Zero;

		long minutes = FirebaseRemoteConfig.GetValue("CrossPromoteUnlockTime").LongValue;
		DateTime watched = new DateTime(long.Parse(PlayerPrefs.GetString(TimeWatchedKey)), DateTimeKind.Utc);

		return watched.AddMinutes(minutes > 0 ? minutes : m_UnlockMinutes) - DateTime.UtcNow;
	}
}
