// Stand-in of NetCheckout (web checkout through Stripe or PayPal): no payment processor is reachable, so every order is reported NOT paid; only a test's own SetPaidForTest marks an order paid.
using System.Collections.Generic;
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
		private static readonly Dictionary<string, string> paidOrders = new Dictionary<string, string>();

		public readonly ICheckoutClient client;

		public MessageConfig MessageConfig { get; set; } = new MessageConfig();

		// What the last Buy asked for, so a test can read it back.
		public string lastItemName;

		public string lastItemPrice;

		public int lastItemQuantity;

		public Checkout(ICheckoutClient client)
		{
			this.client = client;
		}

		public void Buy(string name, string price, int quantity, action onComplete)
		{
			lastItemName = name;
			lastItemPrice = price;
			lastItemQuantity = quantity;
			if (onComplete != null)
			{
				onComplete(false, "Order not paid");
			}
		}

		public void GetOrderData(string orderId, action onComplete)
		{
			if (onComplete == null)
			{
				return;
			}
			if (orderId != null && paidOrders.ContainsKey(orderId))
			{
				onComplete(true, orderId);
			}
			else
			{
				onComplete(false, "Order not paid");
			}
		}

		public void GetOrderEmail(string orderId, action onComplete)
		{
			if (onComplete == null)
			{
				return;
			}
			string email;
			if (orderId != null && paidOrders.TryGetValue(orderId, out email))
			{
				onComplete(true, email);
			}
			else
			{
				onComplete(false, "Order not paid");
			}
		}

		// For tests only: marks an order paid by the given email (nothing in the game or this stand-in calls it).
		public static void SetPaidForTest(string orderId, string email)
		{
			paidOrders[orderId] = email;
		}

		// For tests only: forgets the orders marked paid.
		public static void ResetForTest()
		{
			paidOrders.Clear();
		}
	}
}
