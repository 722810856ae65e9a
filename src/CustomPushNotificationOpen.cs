using UnityEngine;

/// <summary>
/// The banner of the title screen: Intro shows it on the title and closes it while the floors
/// are shown.
/// </summary>
public class CustomPushNotificationOpen : MonoBehaviour
{
	public GameObject m_Banner;

	public void ShowBanner()
	{
		m_Banner.SetActive(true);
	}

	public void CloseBanner()
	{
		m_Banner.SetActive(false);
	}
}
