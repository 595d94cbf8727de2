// The About scene: the purchase and licence screen, with the in-app purchase dialog, the web checkout and its processor toggles, and the store's dialogs.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildAbout()
	{
		MainCamera();

		GameObject store = new GameObject("UIAbout");
		UIAbout uiAbout = store.AddComponent<UIAbout>();
		store.AddComponent<GUIAbout>();
		store.AddComponent<quabeTixCheckout>();
		IAPCheckout iap = store.AddComponent<IAPCheckout>();
		iap.uiAbout = uiAbout;
		iap.iapDialogWindow = new GameObject("IAPDialog");
		iap.iapDialogBody = AboutText("Body", iap.iapDialogWindow);
		iap.iapDialogBuyButton = AboutButton("BuyButton", iap.iapDialogWindow);
		iap.iapDialogBuyButtonText = iap.iapDialogBuyButton.GetComponentInChildren<Text>();
		iap.iapDialogCancelButtonText = AboutButton("CancelButton", iap.iapDialogWindow).GetComponentInChildren<Text>();
		iap.iapDialogCancelButtonText.transform.parent.GetComponent<Button>().onClick.AddListener(iap.OnButtonCancel);

		// The web checkout's processors: one toggle each, PayPal's flagged.
		foreach (string processor in new[] { "Stripe", "PayPal" })
		{
			GameObject go = new GameObject(processor);
			AboutText("Label", go).text = processor;
			Toggle toggle = go.AddComponent<Toggle>();
			toggle.isOn = processor == "Stripe";
			ToggleProcessors processors = go.AddComponent<ToggleProcessors>();
			processors.paypalFlag = processor == "PayPal";
			toggle.onValueChanged.AddListener(on => processors.OnUpdate());
		}

		GameObject dialog = new GameObject("DialogAbout");
		DialogAbout about = dialog.AddComponent<DialogAbout>();
		about.title = AboutText("Title", dialog);
		about.message = AboutText("Message", dialog);
		dialog.SetActive(false);

		Button infoButton = AboutButton("InfoButton", null);
		GameObject dialogs = new GameObject("DialogsStore");
		DialogsStore dialogsStore = dialogs.AddComponent<DialogsStore>();
		dialogsStore.infoButton = infoButton.gameObject;
		dialogsStore.infoMsg = AboutText("InfoMsg", dialogs).gameObject;
		dialogsStore.internetMsg = new GameObject("InternetMsg");
		dialogsStore.internetMsg.transform.SetParent(dialogs.transform, false);
		dialogsStore.internetText = AboutText("Text", dialogsStore.internetMsg);
		dialogsStore.internetMsg.SetActive(false);
		dialogs.SetActive(false);
		infoButton.onClick.AddListener(dialogsStore.ShowHideMe);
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
