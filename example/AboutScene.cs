// The About scene: the navigation bar and the pad readers, the purchase and licence screen (UIAbout) with its buttons, the in-app
// purchase dialog, the web checkout and its processor toggles, the store's dialogs and the VR rig.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildAbout()
	{
		GameObject camera = MainCamera();
		new GameObject("Navigation").AddComponent<GUINavegation>();
		BuildInputReaders();
		new GameObject("EventSystem").AddComponent<EventSystem>();

		GameObject store = new GameObject("UIAbout");
		UIAbout uiAbout = store.AddComponent<UIAbout>();
		store.AddComponent<GUIAbout>();
		uiAbout.webCheckout = store.AddComponent<quabeTixCheckout>();
		IAPCheckout iap = uiAbout.iapCheckout = store.AddComponent<IAPCheckout>();
		iap.uiAbout = uiAbout;
		iap.iapDialogWindow = new GameObject("IAPDialog");
		iap.iapDialogBody = AboutText("Body", iap.iapDialogWindow);
		iap.iapDialogBuyButton = AboutButton("BuyButton", iap.iapDialogWindow);
		iap.iapDialogBuyButtonText = iap.iapDialogBuyButton.GetComponentInChildren<Text>();
		iap.iapDialogCancelButtonText = AboutButton("CancelButton", iap.iapDialogWindow).GetComponentInChildren<Text>();
		iap.iapDialogCancelButtonText.transform.parent.GetComponent<Button>().onClick.AddListener(iap.OnButtonCancel);

		// The screen's texts and buttons, each button wired to its UIAbout handler.
		uiAbout.textLicence = AboutText("TextLicence", store);
		uiAbout.textKoins = AboutText("TextKoins", store);
		uiAbout.buttonLicence = AboutButton("ButtonLicence", store);
		uiAbout.buttonLicence.onClick.AddListener(uiAbout.OnClickButtonLicence);
		uiAbout.buttonSessions = AboutButton("ButtonSessions", store);
		uiAbout.buttonSessions.onClick.AddListener(uiAbout.OnClickButtonSessions);
		uiAbout.buttonWebPayment = AboutButton("ButtonWebPayment", store);
		uiAbout.buttonWebPayment.onClick.AddListener(uiAbout.OnClickButtonWebPayment);

		// The web checkout's processors: one toggle each, PayPal's flagged, in one group so that one is chosen.
		GameObject processorsGroup = new GameObject("Processors");
		ToggleGroup group = processorsGroup.AddComponent<ToggleGroup>();
		foreach (string processor in new[] { "Stripe", "PayPal" })
		{
			GameObject go = new GameObject(processor);
			go.transform.SetParent(processorsGroup.transform, false);
			AboutText("Label", go).text = processor;
			Toggle toggle = go.AddComponent<Toggle>();
			toggle.group = group;
			toggle.isOn = processor == "Stripe";
			ToggleProcessors processors = go.AddComponent<ToggleProcessors>();
			processors.paypalFlag = processor == "PayPal";
			toggle.onValueChanged.AddListener(on => processors.OnUpdate());
		}

		GameObject dialog = new GameObject("DialogAbout");
		DialogAbout about = uiAbout.dialogAbout = dialog.AddComponent<DialogAbout>();
		about.title = AboutText("Title", dialog);
		about.message = AboutText("Message", dialog);
		AboutButton("CloseButton", dialog).onClick.AddListener(about.HideMe);
		dialog.SetActive(false);

		Button infoButton = AboutButton("InfoButton", null);
		GameObject dialogs = new GameObject("DialogsStore");
		DialogsStore dialogsStore = uiAbout.dialogsStore = dialogs.AddComponent<DialogsStore>();
		dialogsStore.infoButton = infoButton.gameObject;
		dialogsStore.infoMsg = AboutText("InfoMsg", dialogs).gameObject;
		dialogsStore.infoMsg.GetComponent<Text>().text = "The first tracks play free. The Full Licence opens every track; 10 Sessions open them for ten games. "
			+ "Buy in the app's store, or on the web through Stripe or PayPal.";
		dialogsStore.internetMsg = new GameObject("InternetMsg");
		dialogsStore.internetMsg.transform.SetParent(dialogs.transform, false);
		dialogsStore.internetText = AboutText("Text", dialogsStore.internetMsg);
		dialogsStore.internetMsg.SetActive(false);
		AboutButton("CloseButton", dialogs).onClick.AddListener(dialogsStore.ShowHideMe);
		dialogs.SetActive(false);
		infoButton.onClick.AddListener(dialogsStore.ShowHideMe);
		BuildVRRig(camera, null);
	}

	// A uGUI text under the parent.
	static Text AboutText(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go.AddComponent<Text>();
	}

	// A uGUI button under the parent, its label text on its first child.
	static Button AboutButton(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		AboutText("Text", go);
		return go.AddComponent<Button>();
	}
}
