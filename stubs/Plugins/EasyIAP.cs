// Stand-in of Gley.EasyIAP (in-app billing): it initialises (unless the device has no network) and answers prices, but no purchase is ever paid; only a test's own SetBoughtForTest marks a product bought.
using System;
using System.Collections.Generic;

namespace Gley.EasyIAP
{
	public enum IAPOperationStatus
	{
		Success,
		Fail
	}

	public enum ShopProductNames
	{
		License,
		Sessions
	}

	public class StoreProduct
	{
		public string productName;

		public bool active;
	}

	public static class API
	{
		private static readonly Dictionary<ShopProductNames, string> prices = new Dictionary<ShopProductNames, string>();

		private static readonly HashSet<ShopProductNames> bought = new HashSet<ShopProductNames>();

		private static bool initialized;

		// With no network the store cannot be reached: initialisation fails, with no products.
		public static void Initialize(Action<IAPOperationStatus, string, List<StoreProduct>> completeMethod)
		{
			initialized = UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable;
			List<StoreProduct> products = new List<StoreProduct>();
			if (initialized)
			{
				foreach (ShopProductNames product in Enum.GetValues(typeof(ShopProductNames)))
				{
					products.Add(MakeProduct(product));
				}
			}
			if (completeMethod != null)
			{
				completeMethod(initialized ? IAPOperationStatus.Success : IAPOperationStatus.Fail, initialized ? "Store initialized" : "Store not reachable", products);
			}
		}

		// The price from the price table, "-" when the store has none (or is not initialised).
		public static string GetLocalizedPriceString(ShopProductNames product)
		{
			string price;
			if (initialized && prices.TryGetValue(product, out price))
			{
				return price;
			}
			return "-";
		}

		public static bool IsActive(ShopProductNames product)
		{
			return bought.Contains(product);
		}

		public static void BuyProduct(ShopProductNames product, Action<IAPOperationStatus, string, StoreProduct> completeMethod)
		{
			if (completeMethod == null)
			{
				return;
			}
			if (!initialized)
			{
				completeMethod(IAPOperationStatus.Fail, "Store not initialized", MakeProduct(product));
			}
			else if (bought.Contains(product))
			{
				completeMethod(IAPOperationStatus.Success, product.ToString(), MakeProduct(product));
			}
			else
			{
				completeMethod(IAPOperationStatus.Fail, "Purchase failed: not paid", MakeProduct(product));
			}
		}

		// For tests only: sets the price string the store answers for a product.
		public static void SetPriceForTest(ShopProductNames product, string price)
		{
			prices[product] = price;
		}

		// For tests only: marks a product bought (nothing in the game or this stand-in calls it).
		public static void SetBoughtForTest(ShopProductNames product)
		{
			bought.Add(product);
		}

		// For tests only: forgets prices, bought products and initialisation.
		public static void ResetForTest()
		{
			prices.Clear();
			bought.Clear();
			initialized = false;
		}

		private static StoreProduct MakeProduct(ShopProductNames product)
		{
			StoreProduct storeProduct = new StoreProduct();
			storeProduct.productName = product.ToString();
			storeProduct.active = bought.Contains(product);
			return storeProduct;
		}
	}
}
