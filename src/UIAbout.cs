// The game's own class: purchase and licence state, the licence server's addresses, and the About screen that starts purchases and shows their answers.
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIAbout : MonoBehaviour
{
	[Header ("Texts")]
	public Text textLicence;
	public Text textKoins;
	[Header ("Buttons")]
	public Button buttonLicence;
	public Button buttonSessions;
	public Button buttonWebPayment;
	[Header ("Store")]
	public IAPCheckout iapCheckout;
	public quabeTixCheckout webCheckout;
	public DialogAbout dialogAbout;
	public DialogsStore dialogsStore;

	// Licence server (answered by the web stand-in from stubs/server/motorbike.server/, which holds no licence answers).
	public static string thepaddress = "http://motorbike.server/Motorbike/Licence/CheckPayPerPlay.php";
	public static string theppaddress = "http://motorbike.server/Motorbike/Licence/ChargePayPerPlay.php";
	public static string thesaddress = "http://motorbike.server/Motorbike/Licence/CheckSubscription.php";
	public static string themaddress = "http://motorbike.server/Motorbike/Licence/CheckMachine.php";

	public static bool unlocked = false;
	public static int koins = 0;
	public static bool coincharged = false;
	public static AppStore appStore = AppStore.Mobile;
	public static bool unibill = false;
	public static string orderID = "";
	public static int boughtItem = 0;
	public static string expiration = "";
	public static string messageString = "";
	public static bool updateInterface = false;

	// The licence code is derived with a secret that is not part of this project, so no code is made here:
	// each call returns a fresh random value, never null or empty, so no entered or stored code can equal it.
	public static string generatePassword(string email, string product)
	{
		return "no-licence-secret-" + Guid.NewGuid().ToString("N");
	}

	// Registers a purchase with the licence server before it is confirmed; the server stand-in has no registration, so it only logs.
	public void PrePurchaseRegistration(string email, string product)
	{
		Debug.Log("PrePurchaseRegistration: " + product + " for " + email + " (" + orderID + ") not registered: no licence server");
		updateInterface = true;
	}

	void Start()
	{
		updateInterface = true;
	}

	// The store's answers set updateInterface; the screen is relabelled once for each.
	void Update()
	{
		if (updateInterface)
		{
			updateInterface = false;
			UpdateInterface();
		}
	}

	// Shows the licence and koins, and a store's message in the dialog; a store that could not be reached shows the internet message.
	public void UpdateInterface()
	{
		HelperUI.TextControl(textLicence, LanguageManager.GetText(unlocked ? "Unlocked" : "Locked"));
		HelperUI.TextControl(textKoins, string.Format(LanguageManager.GetText("Sessions Left"), koins));
		HelperUI.ButtonControl(buttonLicence, LanguageManager.GetText("Full Licence"));
		HelperUI.ButtonControl(buttonSessions, LanguageManager.GetText("10 Sessions"));
		HelperUI.ButtonControl(buttonWebPayment, LanguageManager.GetText("Buy on the Web"));
		if (messageString != "")
		{
			dialogAbout.SetTitle(LanguageManager.GetText("Store"));
			dialogAbout.SetText(messageString);
			dialogAbout.ShowMe();
		}
		if (!IAPCheckout.iapReady)
		{
			dialogsStore.ShowInternetMsg();
		}
	}

	public void OnClickButtonLicence()
	{
		iapCheckout.OpenDialogPurchase(Gley.EasyIAP.ShopProductNames.License, LanguageManager.GetText("Full Licence"), LanguageManager.GetText("PayProcessingIAP"), "4.99");
	}

	public void OnClickButtonSessions()
	{
		iapCheckout.OpenDialogPurchase(Gley.EasyIAP.ShopProductNames.Sessions, LanguageManager.GetText("10 Sessions"), LanguageManager.GetText("PayProcessingIAP"), "0.99");
	}

	// The licence bought on the web, with the processor the toggles chose; the answer is taken as an in-app purchase's is.
	public void OnClickButtonWebPayment()
	{
		webCheckout.BuyItem(LanguageManager.GetText("Full Licence"), "Buy Now", LanguageManager.GetText("Full Licence"), "4.99", 1, delegate(bool success, object data)
		{
			Gley.EasyIAP.StoreProduct product = new Gley.EasyIAP.StoreProduct();
			product.productName = "License";
			IAPCheckout.ProductBought(success ? Gley.EasyIAP.IAPOperationStatus.Success : Gley.EasyIAP.IAPOperationStatus.Fail, Convert.ToString(data), product);
		});
	}
}
