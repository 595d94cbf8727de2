/*
 * Connects the Gley EasyIAP store API to the UIAbout screen. Start initializes the store, and
 * InitializationComplete records product names and unlocks UIAbout when an active "License"
 * product is present. OpenDialogPurchase fills the purchase window with the name and price and
 * wires its buy button to BuyProduct. The store then calls ProductBought, which grants the license
 * or ten koins and closes the window. The static callbacks reach the window and UIAbout through
 * static copies set in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IAPCheckout : MonoBehaviour
{
	public UIAbout uiAbout;

	public static UIAbout uiAboutStatic;

	public GameObject iapDialogWindow;

	public static GameObject iapDialogWindowStatic;

	public Text iapDialogBody;

	public Button iapDialogBuyButton;

	public Text iapDialogBuyButtonText;

	public Text iapDialogCancelButtonText;

	/// <summary>
	/// This is set only after a successful initialization.
	/// </summary>
	public static bool iapReady;

	public static List<string> iapProducts;

	private void Start()
	{
		if ((bool)uiAbout)
		{
			uiAboutStatic = uiAbout;
		}
		if ((bool)iapDialogWindow)
		{
			iapDialogWindow.SetActive(value: false);
		}
		Gley.EasyIAP.API.Initialize(InitializationComplete);
		iapDialogWindowStatic = iapDialogWindow;
		if ((bool)iapDialogBuyButtonText)
		{
			iapDialogBuyButtonText.text = LanguageManager.GetText("Buy Now");
		}
		if ((bool)iapDialogCancelButtonText)
		{
			iapDialogCancelButtonText.text = LanguageManager.GetText("Cancel");
		}
	}

	public static void InitializationComplete(Gley.EasyIAP.IAPOperationStatus status, string message, List<Gley.EasyIAP.StoreProduct> shopProducts)
	{
		if (status == Gley.EasyIAP.IAPOperationStatus.Success)
		{
			Debug.Log("IAP Ready");
			iapReady = true;
			iapProducts = new List<string>();
			// Every product name is kept, but only a "License" product that is reported active
			// unlocks.
			for (int i = 0; i < shopProducts.Count; i++)
			{
				iapProducts.Add(shopProducts[i].productName);
				if (shopProducts[i].productName.Contains("License"))
				{
					if (shopProducts[i].active)
					{
						UIAbout.unlocked = true;
					}
				}
			}
		}
		else
		{
			Debug.Log("Error occurred: " + message);
		}
		// This also runs after a failure, so the interface refreshes either way.
		UIAbout.updateInterface = true;
	}

	public void OpenDialogPurchase(Gley.EasyIAP.ShopProductNames productID, string localizedName, string localizedMessage, string backupPrice)
	{
		iapDialogWindow.SetActive(value: true);
		string text = LanguageManager.GetText("PayInitialPromptIAP");
		string localizedPriceString = Gley.EasyIAP.API.GetLocalizedPriceString(productID);
		// A price of "$0.01" or "-" is replaced with the caller's backup price: a backup of "4.99"
		// shows "US $4.99".
		if (localizedPriceString == "$0.01" || localizedPriceString == "-")
		{
			localizedPriceString = "US $" + backupPrice;
		}
		// The localized prompt is used as a format string that takes the name first and the price
		// second.
		iapDialogBody.text = string.Format(text, localizedName, localizedPriceString);
		// Removing old listeners first means that reopening the dialog for another product leaves
		// only one purchase call per click.
		iapDialogBuyButton.onClick.RemoveAllListeners();
		iapDialogBuyButton.onClick.AddListener(delegate
		{
			// The body switches to the caller's waiting message before the purchase starts, and
			// ProductBought closes the window when the store replies.
			iapDialogBody.text = localizedMessage;
			Gley.EasyIAP.API.BuyProduct(productID, ProductBought);
		});
	}

	public static void ProductBought(Gley.EasyIAP.IAPOperationStatus status, string message, Gley.EasyIAP.StoreProduct product)
	{
		if (status == Gley.EasyIAP.IAPOperationStatus.Success)
		{
			if (product.productName.Contains("License"))
			{
				UIAbout.unlocked = true;
			}
			if (product.productName.Contains("Sessions"))
			{
				// A "Sessions" purchase adds 10 koins. It saves the device identifier under
				// "Email" and a code generated from it under "KeyCode", then registers with
				// UIAbout under "Tokens".
				UIAbout.koins += 10;
				string deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
				PlayerPrefs.SetString("Email", deviceUniqueIdentifier);
				string text = UIAbout.generatePassword(deviceUniqueIdentifier, "PayPerPlay");
				PlayerPrefs.SetString("KeyCode", text);
				PlayerPrefs.Save();
				UIAbout.boughtItem = 2;
				// orderID starts as "IAP Purchase" and is replaced with a store label when
				// UIAbout.appStore matches one of the checks below.
				UIAbout.orderID = "IAP Purchase";
				if (UIAbout.appStore == AppStore.MacAppStore)
				{
					UIAbout.orderID = "Mac AppStore";
				}
				if (UIAbout.appStore == AppStore.iOSAppStore)
				{
					UIAbout.orderID = "IOS AppStore";
				}
				if (UIAbout.appStore == AppStore.Google)
				{
					UIAbout.orderID = "Google Play Store";
				}
				if (UIAbout.appStore == AppStore.Amazon)
				{
					UIAbout.orderID = "Anazon Store";
				}
				if (UIAbout.appStore == AppStore.WindowsStore)
				{
					UIAbout.orderID = "Windows Store";
				}
				uiAboutStatic.PrePurchaseRegistration(deviceUniqueIdentifier, "Tokens");
			}
			Debug.Log("Product Bought: " + message);
			UIAbout.messageString = "";
		}
		else
		{
			Debug.Log("Error Occurred: " + message);
			// On failure the store's message is left for UIAbout to show; on success that message
			// is cleared.
			UIAbout.messageString = message;
		}
		iapDialogWindowStatic.SetActive(value: false);
		UIAbout.updateInterface = true;
	}

	public static void ProductRestored(Gley.EasyIAP.IAPOperationStatus status, string message, Gley.EasyIAP.StoreProduct product)
	{
		// This handles a restore result the same way as a purchase, except that only a "License"
		// product grants anything.
		if (status == Gley.EasyIAP.IAPOperationStatus.Success)
		{
			if (product.productName.Contains("License"))
			{
				UIAbout.unlocked = true;
			}
			Debug.Log("Product Restored: " + message);
			UIAbout.messageString = "";
		}
		else
		{
			Debug.Log("Error Occurred: " + message);
			UIAbout.messageString = message;
		}
		iapDialogWindowStatic.SetActive(value: false);
		UIAbout.updateInterface = true;
	}

	public void OnButtonCancel()
	{
		iapDialogWindow.SetActive(value: false);
		UIAbout.updateInterface = true;
	}
}
