// Stand-in of NetCheckout (web checkout through Stripe or PayPal): no payment processor is reachable, so every order is reported NOT paid.
using UnityEngine;

namespace NetCheckout
{
#pragma warning disable CS8981 // the callers name the delegate in lower case
	public delegate void action(bool success, object data);
#pragma warning restore CS8981

	public interface ICheckoutClient
	{
		bool orderExpired { get; }

		void ExpireOrder();
	}

	public class StripeClient : ICheckoutClient
	{
		public bool orderExpired { get; private set; }

		public void ExpireOrder()
		{
			orderExpired = true;
		}
	}

	public class PayPalClient : ICheckoutClient
	{
		public bool orderExpired { get; private set; }

		public void ExpireOrder()
		{
			orderExpired = true;
		}
	}

	public class OrderWindowConfig
	{
		public string header = "";

		public string buttonTitle = "";

		public int prefabIndex;

		public Sprite sprite;
	}

	public class MessageConfig
	{
		public OrderWindowConfig orderWindow = new OrderWindowConfig();
	}

	public class Checkout
	{
		public readonly ICheckoutClient client;

		public MessageConfig MessageConfig { get; set; } = new MessageConfig();

		public Checkout(ICheckoutClient client)
		{
			this.client = client;
		}

		public void Buy(string name, string price, int quantity, action onComplete)
		{
			if (onComplete != null)
			{
				onComplete(false, "Order not paid");
			}
		}

		public void GetOrderData(string orderId, action onComplete)
		{
			if (onComplete != null)
			{
				onComplete(false, "Order not paid");
			}
		}

		public void GetOrderEmail(string orderId, action onComplete)
		{
			if (onComplete != null)
			{
				onComplete(false, "Order not paid");
			}
		}
	}
}
