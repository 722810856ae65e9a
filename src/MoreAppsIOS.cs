using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The more-apps panel of the title screen. Intro hides the title buttons before it opens the
/// panel; closing it brings them back.
/// </summary>
public class MoreAppsIOS : MonoBehaviour
{
	public static MoreAppsIOS m_Instance;

	public bool m_IsOpened;

	public GameObject m_Panel;
	public Button m_CloseButton;

	void Awake()
	{
		m_Instance = this;
		m_CloseButton.onClick.AddListener(Close);
	}

	public void OpenStore()
	{
		m_Panel.SetActive(true);
		m_IsOpened = true;
	}

	public void Close()
	{
		m_Panel.SetActive(false);
		m_IsOpened = false;

		Intro.m_Instance.EnablePlayButton(true);
		Intro.m_Instance.EnableGrownUpsButton(true);
		Intro.m_Instance.EnableMoreAppsButton(true);
		Intro.m_Instance.EnableReloadButton(true);
	}
}
