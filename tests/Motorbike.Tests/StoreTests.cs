using NetCheckout;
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

	// The billing stand-ins and the processor choice are static: each test starts and leaves them fresh.
	public void Dispose()
	{
		Gley.EasyIAP.API.ResetForTest();
		ToggleProcessors.paypalProcessor = false;
	}

	[Fact]
	public void PurchaseDialogShowsThePriceAndThePurchaseAnswersUnpaidAndUnlocksNothing()
	{
		IAPCheckout iap = Object.FindObjectOfType<IAPCheckout>();
		Assert.False(iap.iapDialogWindow.activeSelf);
		Assert.Equal("Buy Now", iap.iapDialogBuyButtonText.text);
		Gley.EasyIAP.API.SetPriceForTest(Gley.EasyIAP.ShopProductNames.License, "4,99 €");

		iap.OpenDialogPurchase(Gley.EasyIAP.ShopProductNames.Sessions, "10 Sessions", "Buying", "0.99");
		Assert.True(iap.iapDialogWindow.activeSelf);
		Assert.Equal("Buy 10 Sessions for US $0.99?", iap.iapDialogBody.text);
		iap.OpenDialogPurchase(Gley.EasyIAP.ShopProductNames.License, "Full Licence", "Buying", "4.99");
		Assert.Equal("Buy Full Licence for 4,99 €?", iap.iapDialogBody.text);

		iap.iapDialogBuyButton.onClick.Invoke();
		Assert.Equal("Purchase failed: not paid", UIAbout.messageString);
		Assert.False(iap.iapDialogWindow.activeSelf);
		Assert.False(UIAbout.unlocked);
		Assert.Equal(0, UIAbout.koins);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WebOrderThroughStripeOrPayPalIsNotPaid()
	{
		quabeTixCheckout checkout = Object.FindObjectOfType<quabeTixCheckout>();
		int answers = 0;
		checkout.BuyItem("Motorbike", "Buy Now", "Full Licence", "4.99", 1, (success, data) => { Assert.False(success); answers++; });
		GameObject.Find("PayPal").GetComponent<Toggle>().isOn = true;
		Host.RunFrames(1);
		Assert.True(ToggleProcessors.paypalProcessor);
		Assert.Equal(2, answers);

		checkout.GetOrderData("ORDER-1", (success, data) => { Assert.False(success); answers++; });
		Assert.Equal(3, answers);
		Assert.False(UIAbout.unlocked);
		Assert.Empty(Host.errors);
	}
}
