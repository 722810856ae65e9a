/*
 * Fills a UI Text or, failing that, a TextMesh with the SmartLocalization value for m_TextKey,
 * optionally wrapped in bold tags. Start finds missing components on this object and translates
 * with the system language. Each enable and each Text translation schedules SetDirty a tenth of a
 * second later, which flags the Text for rebuilding.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LocalizedText : MonoBehaviour {

	public Text m_Text;
	public TextMesh m_TextMesh;
	public string m_TextKey;
	public bool m_UseBold;
	private bool m_Translated;

	private void OnEnable () {
		Invoke ("SetDirty", 0.1f);
	}

	protected virtual void Start () {
		if (m_Text == null) {
			m_Text = GetComponent<Text> ();
		}
		if (m_TextMesh == null) {
			m_TextMesh = GetComponent<TextMesh> ();
		}
		Translate (null);
	}

	public virtual void Translate (string language = null) {
		if (language != null) {
			LanguageManager.Instance.ChangeLanguage (language);
		} else {
			LanguageManager.Instance.ChangeLanguage (Language.GetLang ());
		}
		// Text takes priority: when both are set, the TextMesh is left untouched.
		if (m_Text != null) {
			m_Text.text = LanguageManager.Instance.GetTextValue (m_TextKey);
			if (m_UseBold) {
				m_Text.text = "<b>" + m_Text.text + "</b>";
			}
			Invoke ("SetDirty", 0.1f);
		} else if (m_TextMesh != null) {
			m_TextMesh.text = LanguageManager.Instance.GetTextValue (m_TextKey);
			if (m_UseBold) {
				m_TextMesh.text = "<b>" + m_TextMesh.text + "</b>";
			}
		}
		m_Translated = true;
	}

	private void SetDirty () {
		if (m_Text == null) {
			m_Text = GetComponent<Text> ();
		}
		if (m_Text != null) {
			m_Text.GetComponent <RectTransform> ().hasChanged = true;
			m_Text.SetAllDirty ();
		}
	}
}
