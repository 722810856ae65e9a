using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The grown-ups panel of the title screen: shows the GrownUpLanguage texts of the device's
/// language, or the first entry's when none matches.
/// </summary>
public class GrownUps : MonoBehaviour
{
	public static GrownUps m_Instance;

	public bool m_Opened;

	public GameObject m_Panel;
	public Button m_CloseButton;
	public List<GrownUpLanguage> m_Languages = new List<GrownUpLanguage>();
	/// <summary>
	/// Title, Content, Content2, HowToPlay1 to 4, Footer and Instructions, in that order.
	/// </summary>
	public Text[] m_Texts;

	void Awake()
	{
		m_Instance = this;
		m_CloseButton.onClick.AddListener(Close);
	}

	public void SaveDialogOpen()
	{
		GrownUpLanguage l = m_Languages.Find(x => x.Language == Language.GetLang());
		if (l.Language == null) l = m_Languages[0];

		string[] texts = { l.Title, l.Content, l.Content2, l.HowToPlay1, l.HowToPlay2, l.HowToPlay3, l.HowToPlay4, l.Footer, l.Instructions };
		for (int i = 0; i < m_Texts.Length; i++)
			m_Texts[i].text = texts[i];

		m_Panel.SetActive(true);
		m_Opened = true;
	}

	public void Close()
	{
		m_Panel.SetActive(false);
		m_Opened = false;
	}
}
