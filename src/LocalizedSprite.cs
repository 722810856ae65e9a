/*
 * Maps the device's system language to a two-letter code, defaulting to English. That code
 * switches the SmartLocalization language and selects one of seven per-language sprites for this
 * object's UI Image. Init runs half a second after Start through Invoke. Translate applies a given
 * code or falls back to the system language.
 */
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

static public class Language {
	static public string GetLang () {
        // Languages without their own case return "en", the same code English gets.
        switch (Application.systemLanguage ) {
			case SystemLanguage.English:
				return "en";
			case SystemLanguage.French:
				return "fr";
			case SystemLanguage.German:
				return "de";
			case SystemLanguage.Italian:
				return "it";
			case SystemLanguage.Portuguese:
				return "pt";
			case SystemLanguage.Russian:
				return "ru";
			case SystemLanguage.Spanish:
				return "es";
			default:
				return "en";
		}
	}
}

public class LocalizedSprite : MonoBehaviour {

	public Sprite sprite_en;
	public Sprite sprite_fr;
	public Sprite sprite_it;
	public Sprite sprite_de;
	public Sprite sprite_ru;
	public Sprite sprite_pt;
	public Sprite sprite_es;
	private static Dictionary <string, int> kl;

	private void Start () {
		Invoke ("Init", 0.5f);
	}

	private void Init () {
		LanguageManager.Instance.ChangeLanguage (Language.GetLang ());
		if (Language.GetLang () != null)
			GetComponent <UnityEngine.UI.Image> ().sprite = GetSprite (Language.GetLang ());
	}

	/// <summary>
	/// When no code is given, only the language changes and the sprite is left as it is.
	/// </summary>
	public void Translate (string language = null) {
		if (language != null) {
			LanguageManager.Instance.ChangeLanguage (language);
			GetComponent<UnityEngine.UI.Image> ().sprite = GetSprite (language);
		} else {
			LanguageManager.Instance.ChangeLanguage (Language.GetLang ());
		}
	}

	private Sprite GetSprite (string languageCode) {
		switch (languageCode) {
			case "en":
				return sprite_en;
			case "fr":
				return sprite_fr;
			case "it":
				return sprite_it;
			case "de":
				return sprite_de;
			case "ru":
				return sprite_ru;
			case "es":
				return sprite_es;
			case "pt":
				return sprite_pt;
		}
		return null;
	}
}
