using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which ad network shows the next rewarded ad: m_Data lists the networks ("IRONSOURCE",
/// "CROSSPROMO", "KIDOZ", "SUPERAWESOME") in turn, each for m_Count ads, and m_AdIndex counts the
/// ads shown. The ad networks are stand-ins here (stubs/Ads) that never have an ad, so no network
/// can show one and FloorLocks shows its ad buttons as not available.
/// </summary>
public class AdsInitialize : MonoBehaviour
{
	[System.Serializable]
	public class AdNetwork
	{
		public string m_Name;
		public int m_Count;
	}

	[System.Serializable]
	public class AdsData
	{
		public List<AdNetwork> m_Data = new List<AdNetwork>();
	}

	public static AdsInitialize m_Instance;

	public AdsData m_Data = new AdsData();
	public int m_AdIndex;

	void Awake()
	{
		m_Instance = this;
	}

	/// <summary>
	/// The network whose turn it is: with IRONSOURCE 2 and KIDOZ 1, ads 0 and 1 are IronSource's,
	/// ad 2 is Kidoz's, ad 3 IronSource's again. Empty when no network has a turn.
	/// </summary>
	public string GetAdType()
	{
		int total = 0;
		foreach (AdNetwork n in m_Data.m_Data) total += n.m_Count;
		if (total <= 0) return string.Empty;

		int turn = m_AdIndex % total;
		foreach (AdNetwork n in m_Data.m_Data)
		{
			if (turn < n.m_Count) return n.m_Name;
			turn -= n.m_Count;
		}
		return string.Empty;
	}

	/// <summary>Asks the network whose turn is next to load its ad; no network has one here.</summary>
	public void PreloadAd()
	{
		Debug.Log("Ads: " + GetAdType() + " has no ad to load here");
	}

	/// <summary>Whether the network has an ad ready: none has, here.</summary>
	public bool CanShowAd(string network)
	{
		return false;
	}

	/// <summary>Shows the network's ad: the cross-promotion video is the game's own.</summary>
	public void ShowAd(string network)
	{
		if (network == "CROSSPROMO")
			CrossPromoteVideo.m_Instance.Play();
		else
			Debug.Log("Ads: " + network + " has no ad to show here");
	}
}
