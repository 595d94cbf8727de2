/*
 * Sets the text of a Text control, or of a button's label, and makes it active. The alignment
 * becomes MiddleRight when the loaded language is Arabic, unless defaultAlignArabic is false.
 */
using UnityEngine;
using UnityEngine.UI;

public static class HelperUI
{
	public static void TextControl(Text textControl, string text, TextAnchor alignDefault = TextAnchor.MiddleLeft, bool defaultAlignArabic = true)
    {
        textControl.text = text;
		// Example: with alignDefault MiddleCenter and Arabic loaded the result is MiddleRight;
		// passing defaultAlignArabic false keeps MiddleCenter.
		textControl.alignment = (defaultAlignArabic && LanguageManager.langNames [LanguageManager.loadedLang] == "Arabic") ? TextAnchor.MiddleRight : alignDefault;
        textControl.gameObject.SetActive(true);   
    }

	public static void ButtonControl(Button buttonControl, string text, TextAnchor alignDefault = TextAnchor.MiddleLeft, bool defaultAlignArabic = true)
    {    
        // The button's first child must carry the Text component, or the lines below throw.
        Text buttonText = buttonControl.transform.GetChild(0).GetComponent<Text>();
        buttonText.text = text;
        buttonText.alignment = (defaultAlignArabic && LanguageManager.langNames[LanguageManager.loadedLang] == "Arabic") ? TextAnchor.MiddleRight : alignDefault;
        buttonText.gameObject.SetActive(true);
    }
}
