/*
 * Localized text in which each occurrence of m_NumberToReplace's digits becomes m_NewNumber.
 * m_NewNumber is read from a Firebase Remote Config key before the base Start translates.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using Firebase.RemoteConfig;

public class LocalizedTextReplaceNumber : LocalizedText {

	public int m_NumberToReplace = 20;
	public int m_NewNumber = 20;
	
	protected override void Start () {
		// This read must come before base.Start, whose Translate call reaches the override below
		// and uses m_NewNumber.
		m_NewNumber = (int)FirebaseRemoteConfig.GetValue ("CrossPromoteUnlockTime", null).LongValue;
		base.Start ();
	}

	public override void Translate (string language = null) {
		base.Translate (language);
		if (m_Text != null) {
			m_Text.text = m_Text.text.Replace (m_NumberToReplace.ToString (), m_NewNumber.ToString ());
		}

		if (m_TextMesh != null) {
			m_TextMesh.text = m_TextMesh.text.Replace (m_NumberToReplace.ToString (), m_NewNumber.ToString ());
		}
		Invoke ("SetDirty", 0.1f);
	}
}
