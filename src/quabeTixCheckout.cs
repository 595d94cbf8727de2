/*
 * Wraps a NetCheckout Checkout that starts with a Stripe client. It builds a new Stripe or PayPal
 * client whenever ToggleProcessors.paypalProcessor changes. BuyItem stores its arguments so that,
 * after a switch, Update can reapply the window header and button text and repeat the same Buy on
 * the new client.
 */
using NetCheckout;
using UnityEngine;
using UnityEngine.UI;

public class quabeTixCheckout : MonoBehaviour
{
	/// <summary>
	/// This field is static, so CancelOrder and every instance share the latest client, and each
	/// Awake replaces it.
	/// </summary>
	private static Checkout checkout;

	private bool prevPaypalProcessor;

	private string theader;

	private string tname;

	private string tprice;

	private int tquantity;

	private string tbuttonTitle;

	private action tonComplete;

	private void Awake()
	{
		checkout = new Checkout(new StripeClient());
	}

	public static void CancelOrder()
	{
		checkout.client.ExpireOrder();
	}

	private void Update()
	{
		// prevPaypalProcessor starts as false. If PayPal is already selected, the first Update
		// switches clients and runs Buy with the stored fields, which are null and 0 if BuyItem
		// has not run yet.
		if (ToggleProcessors.paypalProcessor != prevPaypalProcessor)
		{
			ICheckoutClient checkoutClient = ((!ToggleProcessors.paypalProcessor) ? ((ICheckoutClient)new StripeClient()) : ((ICheckoutClient)new PayPalClient()));
			checkout = new Checkout(checkoutClient);
			SetOrderWindowHeader(theader);
			SetOrderWindowButton(tbuttonTitle);
			checkout.Buy(tname, tprice, tquantity, tonComplete);
		}
		prevPaypalProcessor = ToggleProcessors.paypalProcessor;
	}

	public void BuyItem(string header, string buttonTitle, string name, string price, int quantity, action onComplete)
	{
		theader = header;
		tname = name;
		tprice = price;
		tquantity = quantity;
		tonComplete = onComplete;
		tbuttonTitle = buttonTitle;
		SetOrderWindowHeader(header);
		SetOrderWindowButton(tbuttonTitle);
		checkout.Buy(name, price, quantity, onComplete);
	}

	public void GetOrderData(string orderId, action onComplete)
	{
		// The result is passed straight through, and a null onComplete is skipped.
		checkout.GetOrderData(orderId, delegate(bool success, object data)
		{
			onComplete?.Invoke(success, data);
		});
	}

	public void GetOrderEmail(string orderId, action onComplete)
	{
		checkout.GetOrderEmail(orderId, delegate(bool success, object data)
		{
			onComplete?.Invoke(success, data);
		});
	}

	public void SetOrderWindowHeader(string text)
	{
		// The edited config is assigned back to checkout as a whole.
		MessageConfig messageConfig = checkout.MessageConfig;
		messageConfig.orderWindow.header = text;
		checkout.MessageConfig = messageConfig;
	}

	public void SetOrderWindowButton(string text)
	{
		MessageConfig messageConfig = checkout.MessageConfig;
		// The button title goes through LanguageManager, while the header is used exactly as
		// passed.
		messageConfig.orderWindow.buttonTitle = LanguageManager.GetText(text);
		checkout.MessageConfig = messageConfig;
	}

	public void SetOrderWindowImage(int windowIndex, Sprite sprite)
	{
		MessageConfig messageConfig = checkout.MessageConfig;
		messageConfig.orderWindow.prefabIndex = windowIndex;
		messageConfig.orderWindow.sprite = sprite;
	}

	public void SetOrderWindow(int windowIndex)
	{
		checkout.MessageConfig.orderWindow.prefabIndex = windowIndex;
	}
}
