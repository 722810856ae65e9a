using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.RemoteConfig;
using UnityEngine;

/// <summary>
/// Fetches the remote config values at start and then tells the scripts waiting on them
/// (FloorLocks, XmasEvent) once, newData telling whether the fetch brought new values. The remote
/// config stand-in has no server: the fetch answers a frame after start with no new data.
/// </summary>
public class InitRemoteConfigBase : MonoBehaviour
{
	public static bool m_DataFetched;

	public static event Action<bool> m_OnDataFetched;

	/// <summary>
	/// The in-app values, read until a fetch brings others: the floors unlock for 20 minutes after a
	/// video (the number the unlock text shows).
	/// </summary>
	void Awake()
	{
		FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object> { { "CrossPromoteUnlockTime", 20 } });
	}

	IEnumerator Start()
	{
		yield return null;

		m_DataFetched = true;

		// Each fetch answers the scripts waiting at that time, so a reloaded scene's scripts are
		// told and the destroyed ones are not.
		Action<bool> fetched = m_OnDataFetched;
		m_OnDataFetched = null;
		if (fetched != null)
			fetched(false);
	}
}
