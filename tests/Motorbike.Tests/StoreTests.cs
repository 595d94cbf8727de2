using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 3: the store in the About scene: in-app purchases through Gley.EasyIAP and web orders through NetCheckout, all answered unpaid.
public class StoreTests : System.IDisposable
{
	public StoreTests()
	{
		GameRun.NewHome();
		Dispose();
		UIAbout.unlocked = false;
		UIAbout.koins = 0;
		UIAbout.messageString = "";
		Host.LoadScene("About");
		Host.RunFrames(2);
	}

	// The billing stand-ins, the processor choice and the network are static: each test starts and leaves them fresh.
	public void Dispose()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Gley.EasyIAP.API.ResetForTest();
		ToggleProcessors.paypalProcessor = false;
	}

	[Fact]
	public void AboutScreenBuysUnpaidShowsTheAnswerAndTheBarLeadsBackToGame()
	{
		UIAbout ui = Object.FindObjectOfType<UIAbout>();
		IAPCheckout iap = ui.iapCheckout;
		Assert.Equal("Locked", ui.textLicence.text);
		ui.buttonLicence.onClick.Invoke();
		Assert.True(iap.iapDialogWindow.activeSelf);
		Assert.Equal("Buy Full Licence for US $4.99?", iap.iapDialogBody.text);

		iap.iapDialogBuyButton.onClick.Invoke();
		Host.RunFrames(1);
		Assert.False(iap.iapDialogWindow.activeSelf);
		Assert.True(ui.dialogAbout.gameObject.activeSelf);
		Assert.Equal("Purchase failed: not paid", ui.dialogAbout.message.text);
		Assert.False(UIAbout.unlocked);
		Assert.Equal("Locked", ui.textLicence.text);
		Assert.False(PlayerPrefs.HasKey("KeyCode"));
		ui.dialogAbout.transform.Find("CloseButton").GetComponent<Button>().onClick.Invoke();
		Assert.False(ui.dialogAbout.gameObject.activeSelf);

		// PayPal chosen turns Stripe off; its order is not paid either, and says so.
		GameObject.Find("PayPal").GetComponent<Toggle>().isOn = true;
		Assert.False(GameObject.Find("Stripe").GetComponent<Toggle>().isOn);
		Assert.True(ToggleProcessors.paypalProcessor);
		ui.buttonWebPayment.onClick.Invoke();
		Host.RunFrames(1);
		Assert.Equal("Order not paid", ui.dialogAbout.message.text);
		Assert.False(UIAbout.unlocked);

		GUIHost.Click(LanguageManager.GetText("Game"));
		Assert.True(Scenes.RunUntilLoaded("Game", 1f));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WithNoNetworkTheAboutScreenShowsTheInternetMessageAndNoPurchaseStarts()
	{
		// The device offline, and the store not ready, as at a launch.
		Application.internetReachability = NetworkReachability.NotReachable;
		IAPCheckout.iapReady = false;
		Host.LoadScene("About");
		Host.RunFrames(2);
		UIAbout ui = Object.FindObjectOfType<UIAbout>();
		Assert.True(ui.dialogsStore.internetMsg.activeInHierarchy);
		Assert.False(ui.dialogsStore.infoMsg.activeSelf);

		ui.buttonLicence.onClick.Invoke();
		ui.iapCheckout.iapDialogBuyButton.onClick.Invoke();
		Host.RunFrames(1);
		Assert.Equal("Store not initialized", ui.dialogAbout.message.text);
		Assert.False(UIAbout.unlocked);
		Assert.Empty(Host.errors);
	}
}
