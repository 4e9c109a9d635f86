/*
 * Sets the localization language from the system language at scene start.
 */
using UnityEngine;

public class SelectLanguage : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The enum name is used directly as the language key, so each listed case passes it
		// through unchanged. Any unlisted language, such as Japanese, falls to the default and
		// gets English. Localization.instance must exist before this Start runs.
		string sysLang = Application.systemLanguage.ToString();
		switch(sysLang) {
		case "Chinese":
			Localization.instance.currentLanguage = sysLang;
			break;
		case "Dutch":
			Localization.instance.currentLanguage = sysLang;
			break;
		case "English":
			Localization.instance.currentLanguage = sysLang;
			break;
		case "French":
			Localization.instance.currentLanguage = sysLang;
			break;
		case "German":
			Localization.instance.currentLanguage = sysLang;
			break;
		case "Indonesian":
			Localization.instance.currentLanguage = sysLang;
			break;
		case "Italian":
			Localization.instance.currentLanguage = sysLang;
			break;
		case "Polish":
			Localization.instance.currentLanguage = sysLang;
			break;
		case "Portuguese":
			Localization.instance.currentLanguage = sysLang;
			break;
		case "Russian":
			Localization.instance.currentLanguage = sysLang;
			break;
		case "Spanish":
			Localization.instance.currentLanguage = sysLang;
			break;
		case "Swedish":
			Localization.instance.currentLanguage = sysLang;
			break;
		case "Turkish":
			Localization.instance.currentLanguage = sysLang;
			break;
		default:
			Localization.instance.currentLanguage = "English";
			break;
		}
	}
}
