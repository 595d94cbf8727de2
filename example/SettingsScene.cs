// The Settings scene: the navigation bar and the pad readers, the settings screen (GUISettingss), the settings panel (UISettings)
// and, for each player, the previews of the bikes and riders that turn to the player's choice and wear its styles; the VR rig with
// its GUI screen.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	// The styles a preview wears (bike, rider, helmet): blank materials.
	public const int PreviewStyles = 4;

	static void BuildSettings()
	{
		GameObject camera = MainCamera();
		GameObject light = new GameObject("Directional Light");
		light.AddComponent<Light>().type = LightType.Directional;

		new GameObject("Navigation").AddComponent<GUINavegation>();
		BuildInputReaders();
		new GameObject("Settings").AddComponent<GUISettingss>();
		BuildSettingsPanel(light.GetComponent<Light>());
		for (int player = 0; player < 2; player++)
		{
			BuildBikePreviews(player);
			BuildRiderPreviews(player);
		}
		BuildVRRig(camera, null);
	}

	// The panel's controls, each wired to its UISettings handler as in the inspector: toggles, sliders and buttons with a label;
	// the difficulty toggles are one toggle group, the language toggles another.
	static void BuildSettingsPanel(Light light)
	{
		GameObject panel = new GameObject("UISettings");
		UISettings ui = panel.AddComponent<UISettings>();
		ui.mainLight = light;
		ui.textDifficulty = Label(panel, "TextDifficulty");
		ui.textSoundsVolume = Label(panel, "TextSoundsVolume");
		ui.textMusicVolume = Label(panel, "TextMusicVolume");
		ToggleGroup difficulties = new GameObject("Difficulties").AddComponent<ToggleGroup>();
		ToggleGroup languages = new GameObject("Languages").AddComponent<ToggleGroup>();
		string[] toggles = { "Beginner", "Intermediate", "Advanced", "English", "French", "German", "Italian", "Portuguese",
			"Spanish", "Russian", "Japanese", "Chinese", "Korean", "Arabic", "Hindi" };
		for (int i = 0; i < toggles.Length; i++)
			UIControl<Toggle>(panel, ui, "button" + toggles[i], "OnClickButton" + toggles[i]).group = i < 3 ? difficulties : languages;
		foreach (string name in new[] { "FasterRender", "InitialAnimation", "ShowTable", "RelaxMode", "ShowInstructions" })
			UIControl<Toggle>(panel, ui, "option" + name, "OnClickOption" + name);
		UIControl<Slider>(panel, ui, "slideSoundsVolume", "OnChangeValueSlideSoundsVolume");
		UIControl<Slider>(panel, ui, "SlideMusicVolume", "OnChangeValueSlideMusicVolume");
		UIControl<Button>(panel, ui, "buttonTiteTable", "OnClickButtonTileTable");
		UIControl<Button>(panel, ui, "buttonDownload", "OnClickButtonDownload");
	}

	static Text Label(GameObject parent, string name)
	{
		GameObject label = new GameObject(name);
		label.transform.SetParent(parent.transform, false);
		return label.AddComponent<Text>();
	}

	// A control named for its UISettings field, with a Text child; its event calls the handler.
	static T UIControl<T>(GameObject panel, UISettings ui, string field, string handler) where T : Selectable
	{
		GameObject go = new GameObject(char.ToUpper(field[0]) + field.Substring(1));
		go.transform.SetParent(panel.transform, false);
		Label(go, "Label");
		typeof(UISettings).GetField(field).SetValue(ui, go);
		MethodInfo m = typeof(UISettings).GetMethod(handler);
		T control = go.AddComponent<T>();
		if (control is Toggle toggle) toggle.onValueChanged.AddListener((UnityAction<bool>)m.CreateDelegate(typeof(UnityAction<bool>), ui));
		if (control is Slider slider) slider.onValueChanged.AddListener((UnityAction<float>)m.CreateDelegate(typeof(UnityAction<float>), ui));
		if (control is Button button) button.onClick.AddListener((UnityAction)m.CreateDelegate(typeof(UnityAction), ui));
		return control;
	}

	static Material[] BlankMaterials(string name)
	{
		Material[] materials = new Material[PreviewStyles];
		for (int i = 0; i < materials.Length; i++) materials[i] = new Material(Shader.Find("Standard")) { name = name + i };
		return materials;
	}

	// A preview on the spinner, a quarter turn from the one before, looping its "Idle" clip; its renderer is a child named Body.
	static GameObject Preview(GameObject spinner, string name, int i, Material style)
	{
		GameObject preview = new GameObject(name + (i + 1));
		preview.transform.SetParent(spinner.transform, false);
		preview.transform.localEulerAngles = new Vector3(0f, -90f * i, 0f);
		Animation animation = preview.AddComponent<Animation>();
		animation.clip = new AnimationClip { name = "Idle", length = 1f };
		animation.AddClip(animation.clip, "Idle");
		GameObject body = new GameObject("Body");
		body.transform.SetParent(preview.transform, false);
		body.AddComponent<MeshRenderer>().sharedMaterial = style;
		return preview;
	}

	// The player's bikes on their spinner, player 2's beside player 1's; under a "Static" parent a bike waits for the spinner's
	// ChangeStyle.
	static void BuildBikePreviews(int player)
	{
		GameObject spinner = new GameObject("MotosStatic" + (player == 0 ? "" : "2"));
		spinner.transform.position = new Vector3(8f * player, 0f, 0f);
		SpinnerMotos motos = spinner.AddComponent<SpinnerMotos>();
		motos.selector = player;
		Material[] styles = BlankMaterials("BikeStyle");
		motos.Motos = new GameObject[4];
		for (int i = 0; i < motos.Motos.Length; i++)
		{
			GameObject moto = motos.Motos[i] = Preview(spinner, "Moto", i, styles[0]);
			moto.AddComponent<MotoSelector>().animSpeed = 1f;
			moto.AddComponent<StyleControlBike>().styles = styles;
		}
	}

	// The player's riders on their spinner, player 2's beside player 1's: each Body wears the rider style, and the helmet (or the
	// ponytail) with its style.
	static void BuildRiderPreviews(int player)
	{
		GameObject spinner = new GameObject("PilotsStatic" + (player == 0 ? "" : "2"));
		spinner.transform.position = new Vector3(8f * player, 0f, 0f);
		SpinnerPilots pilots = spinner.AddComponent<SpinnerPilots>();
		pilots.selector = player;
		Material[] styles1 = BlankMaterials("RiderStyle"), styles2 = BlankMaterials("RiderStyleB");
		Material[][] helmetStyles = { BlankMaterials("Helmet1Style"), BlankMaterials("Helmet2Style"), BlankMaterials("Helmet3Style"), BlankMaterials("Helmet4Style") };
		pilots.Pilots = new GameObject[4];
		for (int i = 0; i < pilots.Pilots.Length; i++)
		{
			GameObject pilot = Preview(spinner, "Pilot", i, styles1[0]);
			pilot.AddComponent<RiderSelector>().animSpeed = 1f;
			GameObject body = pilots.Pilots[i] = pilot.transform.Find("Body").gameObject;
			StyleControlPilot style = body.AddComponent<StyleControlPilot>();
			style.styles1 = styles1;
			style.styles2 = styles2;
			StyleControlHelmet helmet = body.AddComponent<StyleControlHelmet>();
			helmet.ponytail = new GameObject("Ponytail");
			helmet.ponytail.transform.SetParent(pilot.transform, false);
			helmet.helmets = new GameObject[4];
			for (int h = 0; h < 4; h++)
			{
				helmet.helmets[h] = new GameObject("Helmet" + (h + 1));
				helmet.helmets[h].transform.SetParent(pilot.transform, false);
				helmet.helmets[h].AddComponent<MeshRenderer>().sharedMaterial = helmetStyles[h][0];
			}
			helmet.styles1 = helmetStyles[0];
			helmet.styles2 = helmetStyles[1];
			helmet.styles3 = helmetStyles[2];
			helmet.styles4 = helmetStyles[3];
		}
	}
}
