/*
 * Drives the settings menu. It copies static game settings into localized labels, toggles and
 * sliders, and UI callbacks write user choices back into those statics, several of which forward
 * to GUISettingss. Start records the current language, level and relax mode, then fills the
 * interface. Update polls for changes: a new language starts LanguageManager.LoadLanguage and
 * relabels the menu a frame later, while a changed difficulty or relax mode raises startNewGame.
 * The faster-render setting switches the main light's shadows.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISettings : MonoBehaviour
{
	[Header ("Toggle Menu Difficulty")]
	public Text textDifficulty;
	public GameObject buttonBeginner;
	public GameObject buttonIntermediate;
	public GameObject buttonAdvanced;
	[Header ("Controls Volume")]
	public Text textSoundsVolume;
	public GameObject slideSoundsVolume;
	public Text textMusicVolume;
	public GameObject SlideMusicVolume;
	[Header ("Center Buttons")]
	public GameObject buttonTiteTable;
	public GameObject buttonDownload;
	[Header ("Toggle Menu Options")]
	public GameObject optionFasterRender;
	public GameObject optionInitialAnimation;
	public GameObject optionShowTable;
	public GameObject optionRelaxMode;
	public GameObject optionShowInstructions;
	[Header ("Toggle Menu Language")]
	public GameObject buttonEnglish;
	public GameObject buttonFrench;
	public GameObject buttonGerman;
	public GameObject buttonItalian;
	public GameObject buttonPortuguese;
	public GameObject buttonSpanish;
	public GameObject buttonRussian;
	public GameObject buttonJapanese;
	public GameObject buttonChinese;
	public GameObject buttonKorean;
	public GameObject buttonArabic;
	public GameObject buttonHindi;
	public Light mainLight;
	/// <summary>
	/// Statics are shared by all instances and keep their values across scene loads within a
	/// session.
	/// </summary>
	public static int score = 0;
	public static int level = 1;
	/// <summary>
	/// These properties store nothing themselves; reads and writes go to the matching GUISettingss
	/// member, so both names always agree.
	/// </summary>
	public static float volumeFX { get => GUISettingss.volumeFX; set => GUISettingss.volumeFX = value; }
	public static float volumeBG { get => GUISettingss.volumeBG; set => GUISettingss.volumeBG = value; }
	/// <summary>
	/// 0, 1 and 2 select the Beginner, Intermediate and Advanced toggles in UpdateInterface; any
	/// other value shows Beginner.
	/// </summary>
	public static int selectionLevel = 0;
	public static int widthLimit = 1280;
	public static string username = "";
	public static int tilesToScore = 1234567890;
	public static bool showInstructions { get => GUISettingss.showInstructions; set => GUISettingss.showInstructions = value; }
	public static bool relaxMode = false;
    public static bool prevRelaxMode = false;
	/// <summary>
	/// Cycled through 0 to 9 by OnClickButtonTileTable.
	/// </summary>
	public static int selectionSet = 0;
	public static bool showTable = false;
	public static bool initialAnimation = false;
	public static bool gamePad = false;
	public static int defaultLanguage { get => GUISettingss.defaultLanguage; set => GUISettingss.defaultLanguage = value; }
	public static string langsVersions = "";
	public static bool fasterRender { get => GUISettingss.fasterRender; set => GUISettingss.fasterRender = value; }
	private float sizeScroll = 0.3f;
	public static bool startNewGame = false;
	public static int prevlevel = 0;
	/// <summary>
	/// Language for which a load was last started; UpdateInterface also uses it to choose the
	/// language toggle.
	/// </summary>
	private int prevLang = 0;
	private bool isMobile = false;
	/// <summary>
	/// Set in the frame a language load starts; the next Update then rebuilds the labels.
	/// </summary>
	private bool changeLanguage = false;

    void Start()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			isMobile = true;
		}
		// Taking snapshots here means Update reacts only to changes made in this scene. Example:
		// with defaultLanguage 3 and no snapshot, prevLang would start at 0 and the language would
		// be reloaded on the first frame.
		prevLang = defaultLanguage;
		// prevlevel is static, so without this reset a level change made before the scene opened
		// could raise startNewGame.
		prevlevel = selectionLevel;
        prevRelaxMode = relaxMode;
		UpdateInterface ();
	}

	void Update()
	{
		// This check comes before the language-change check, so the relabeling happens one frame
		// after the load is started.
		if(changeLanguage)
		{
			UpdateInterface ();
			changeLanguage = false;
		}

		if (defaultLanguage != prevLang)
		{
			StartCoroutine(LanguageManager.LoadLanguage(defaultLanguage));
			prevLang = defaultLanguage;
			changeLanguage = true;
		}

		// Example: level 0, the user picks Hard, and selectionLevel becomes 1. Update sees 0 != 1,
		// sets startNewGame, then stores 1, so it fires once per change. startNewGame is never
		// cleared here.
		if(prevlevel != selectionLevel)
		{
			startNewGame = true;
		}

		prevlevel = selectionLevel;

		// Runs every frame, so the shadow mode follows the faster-render toggle without a scene
		// reload.
		if(fasterRender)
		{
			mainLight.shadows = LightShadows.None;
		}
		else
		{
			mainLight.shadows = LightShadows.Soft;
		}
        
        if(prevRelaxMode != relaxMode)
        {
            startNewGame = true;
        }
        
        prevRelaxMode = relaxMode;
    }

	public void UpdateInterface()
	{
		textDifficulty.text = LanguageManager.GetText("Difficulty");
		buttonBeginner.GetComponentInChildren<Text>().text = LanguageManager.GetText("Normal");
		buttonIntermediate.GetComponentInChildren<Text>().text = LanguageManager.GetText("Hard");
		buttonAdvanced.GetComponentInChildren<Text>().text = LanguageManager.GetText("Insane");

		optionShowInstructions.GetComponentInChildren<Text>().text = LanguageManager.GetText("Show Instructions");
		optionRelaxMode.GetComponentInChildren<Text>().text = LanguageManager.GetText("Relax Mode");
		optionInitialAnimation.GetComponentInChildren<Text>().text = LanguageManager.GetText("Initial Animation");
		optionShowTable.GetComponentInChildren<Text>().text = LanguageManager.GetText("Show Table");
		optionFasterRender.GetComponentInChildren<Text>().text = LanguageManager.GetText("Faster Render");

		textSoundsVolume.text = LanguageManager.GetText("Sounds Volume");
		textMusicVolume.text = LanguageManager.GetText("Music Volume");
		buttonTiteTable.GetComponentInChildren<Text>().text = LanguageManager.GetText("Tiles & Table");

		// Setting Toggle.isOn raises the toggle's onValueChanged event when the value actually
		// changes.
		switch(selectionLevel)
		{
		case 0:
			buttonBeginner.GetComponent<Toggle>().isOn = true;
			break;
		case 1:
			buttonIntermediate.GetComponent<Toggle>().isOn = true;
			break;
		case 2:
			buttonAdvanced.GetComponent<Toggle>().isOn = true;
			break;
		default:
			buttonBeginner.GetComponent<Toggle>().isOn = true;
			break;
		}

		// prevLang equals defaultLanguage whenever this runs from Update. Values 0 to 11 match the
		// language handlers below, and anything else falls back to English.
		switch(prevLang)
		{
		case 0:
			buttonEnglish.GetComponent<Toggle>().isOn = true;
			break;
		case 1:
			buttonFrench.GetComponent<Toggle>().isOn = true;
			break;
		case 2:
			buttonGerman.GetComponent<Toggle>().isOn = true;
			break;
		case 3:
			buttonItalian.GetComponent<Toggle>().isOn = true;
			break;
		case 4:
			buttonPortuguese.GetComponent<Toggle>().isOn = true;
			break;
		case 5:
			buttonSpanish.GetComponent<Toggle>().isOn = true;
			break;
		case 6:
			buttonRussian.GetComponent<Toggle>().isOn = true;
			break;
		case 7:
			buttonJapanese.GetComponent<Toggle>().isOn = true;
			break;
		case 8:
			buttonChinese.GetComponent<Toggle>().isOn = true;
			break;
		case 9:
			buttonKorean.GetComponent<Toggle>().isOn = true;
			break;
		case 10:
			buttonArabic.GetComponent<Toggle>().isOn = true;
			break;
		case 11:
			buttonHindi.GetComponent<Toggle>().isOn = true;
			break;
		default:
			buttonEnglish.GetComponent<Toggle>().isOn = true;
			break;
		}

		// These only switch toggles on; a false setting leaves the toggle in its state from the
		// scene.
		if(showInstructions)
		{
			optionShowInstructions.GetComponent<Toggle>().isOn = true;
		}
		if(relaxMode)
		{
			optionRelaxMode.GetComponent<Toggle>().isOn = true;
		}
		if(showTable)
		{
			optionShowTable.GetComponent<Toggle>().isOn = true;
		}
		if(initialAnimation)
		{
			optionInitialAnimation.GetComponent<Toggle>().isOn = true;
		}
		if(fasterRender)
		{
			optionFasterRender.GetComponent<Toggle>().isOn = true;
		}

		// Slider.value is clamped to the slider's min and max.
		slideSoundsVolume.GetComponent<Slider> ().value = volumeFX;
		SlideMusicVolume.GetComponent<Slider> ().value = volumeBG;

		// The download button appears when the two PlayIntroSound version fields differ and
		// PlayIntroSound.mobile is false; otherwise it is hidden.
		if (PlayIntroSound.publmayorversion != PlayIntroSound.mayorversion && !PlayIntroSound.mobile)
		{
			buttonDownload.GetComponentInChildren<Text>().text = LanguageManager.GetText ("Download New Version");
			buttonDownload.gameObject.SetActive (true);
		}
		else 
		{
			buttonDownload.gameObject.SetActive (false);
		}

	}

	/// <summary>
	/// Opens a per-platform download link. The Windows editor uses the Windows link, and platforms
	/// not listed, such as iPhone or visionOS, open nothing.
	/// </summary>
	public void OnClickButtonDownload()
	{
		Debug.Log ("Donwload...");
		if(Application.platform == RuntimePlatform.OSXPlayer)
		{
			Application.OpenURL ("https://downloads.example/MacJong/downloads/MacOSX/MacJong.zip");
		}
		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			Application.OpenURL ("https://downloads.example/MacJong/downloads/Windows/MacJong.zip");
		}
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			Application.OpenURL ("https://downloads.example/MacJong/downloads/Windows/MacJong.zip");
		}
		if(Application.platform == RuntimePlatform.LinuxPlayer)
		{
			Application.OpenURL ("https://downloads.example/MacJong/downloads/Linux/MacJong.zip");
		}
		if(Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL ("https://downloads.example/MacJong/downloads/Android/MahJong.apk");
		}
	}

	public void OnClickButtonTileTable()
	{
		// Example: 9 becomes 10 and wraps to 0, keeping the value in 0 to 9.
		selectionSet ++;
		if(selectionSet > 9) selectionSet = 0;
		
	}

	public void OnChangeValueSlideSoundsVolume(float value)
	{
		volumeFX = value;
	}

	public void OnChangeValueSlideMusicVolume(float value)
	{
		volumeBG = value;
	}

	public void OnClickOptionShowInstructions(bool isOn)
	{
		showInstructions = isOn;
	}

	public void OnClickOptionRelaxMode(bool isOn)
	{
		relaxMode = isOn;
	}

	public void OnClickOptionShowTable(bool isOn)
	{
		showTable = isOn;
	}

	public void OnClickOptionInitialAnimation(bool isOn)
	{
		initialAnimation = isOn;
	}

	public void OnClickOptionFasterRender(bool isOn)
	{
		fasterRender = isOn;
	}

	/// <summary>
	/// Turning a difficulty toggle on sets selectionLevel and darkens its label. Turning it off
	/// only whitens the label, so the level changes only through the toggle that turns on.
	/// </summary>
	public void OnClickButtonAdvanced(bool isOn)
	{
		if(isOn)
		{
			selectionLevel = 2;
			buttonAdvanced.GetComponentInChildren<Text>().color = Color.black;
		}
		else
		{
			buttonAdvanced.GetComponentInChildren<Text>().color = Color.white;
		}
	}

	public void OnClickButtonIntermediate(bool isOn)
	{
		if(isOn)
		{
			selectionLevel = 1;
			buttonIntermediate.GetComponentInChildren<Text>().color = Color.black;
		}
		else
		{
			buttonIntermediate.GetComponentInChildren<Text>().color = Color.white;
		}
	}

	public void OnClickButtonBeginner(bool isOn)
	{
		if(isOn)
		{
			selectionLevel = 0;
			buttonBeginner.GetComponentInChildren<Text>().color = Color.black;
		}
		else
		{
			buttonBeginner.GetComponentInChildren<Text>().color = Color.white;
		}
	}
	/// <summary>
	/// Language handlers act only when the toggle turns on. Update picks up the new
	/// defaultLanguage, starts the load and relabels.
	/// </summary>
	public void OnClickButtonEnglish(bool isOn)
	{
		if(isOn)
		{
			defaultLanguage = 0;
		}
	}
	public void OnClickButtonFrench(bool isOn)
	{
		if(isOn)
		{
			defaultLanguage = 1;
		}
	}
	public void OnClickButtonGerman(bool isOn)
	{
		if(isOn)
		{
			defaultLanguage = 2;
		}
	}
	public void OnClickButtonItalian(bool isOn)
	{
		if(isOn)
		{
			defaultLanguage = 3;
		}
	}
	public void OnClickButtonPortuguese(bool isOn)
	{
		if(isOn)
		{
			defaultLanguage = 4;
		}
	}
	public void OnClickButtonSpanish(bool isOn)
	{
		if(isOn)
		{
			defaultLanguage = 5;
		}
	}
	public void OnClickButtonRussian(bool isOn)
	{
		if(isOn)
		{
			defaultLanguage = 6;
		}
	}
	public void OnClickButtonJapanese(bool isOn)
	{
		if(isOn)
		{
			defaultLanguage = 7;
		}
	}
	public void OnClickButtonChinese(bool isOn)
	{
		if(isOn)
		{
			defaultLanguage = 8;
		}
	}
	public void OnClickButtonKorean(bool isOn)
	{
		if(isOn)
		{
			defaultLanguage = 9;
		}
	}
	public void OnClickButtonArabic(bool isOn)
	{
		if(isOn)
		{
			defaultLanguage = 10;
		}
	}
	public void OnClickButtonHindi(bool isOn)
	{
		if(isOn)
		{
			defaultLanguage = 11;
		}
	}

}
