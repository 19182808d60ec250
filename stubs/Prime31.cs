// Stand-in for the Prime31 Google in-app billing plug-in (GoogleIAB, GoogleIABManager): billing is
// supported and the store answers unpaid, so the inventory holds no purchase and a purchase fails,
// unless a test's own call to GoogleIAB.testGrant makes the store hold one. Events raise at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId { get; set; }
		public string developerPayload { get; set; }

		public override string ToString()
		{
			return "<GooglePurchase> productId: " + productId + ", developerPayload: " + developerPayload;
		}
	}

	public class GoogleSkuInfo
	{
		public string productId { get; set; }

		public override string ToString()
		{
			return "<GoogleSkuInfo> productId: " + productId;
		}
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		// Billing is always supported, the inventory query never fails and no purchase awaits
		// verification, so these three are never raised.
#pragma warning disable 67
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
#pragma warning restore 67

		internal static void RaiseBillingSupported() { billingSupportedEvent?.Invoke(); }
		internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> a_purchases, List<GoogleSkuInfo> a_skus) { queryInventorySucceededEvent?.Invoke(a_purchases, a_skus); }
		internal static void RaisePurchaseSucceeded(GooglePurchase a_purchase) { purchaseSucceededEvent?.Invoke(a_purchase); }
		internal static void RaisePurchaseFailed(string a_error) { purchaseFailedEvent?.Invoke(a_error); }
		internal static void RaiseConsumePurchaseSucceeded(GooglePurchase a_purchase) { consumePurchaseSucceededEvent?.Invoke(a_purchase); }
		internal static void RaiseConsumePurchaseFailed(string a_error) { consumePurchaseFailedEvent?.Invoke(a_error); }
	}

	public static class GoogleIAB
	{
		// The purchases the store holds for this account, by product id.
		static readonly Dictionary<string, GooglePurchase> s_held = new Dictionary<string, GooglePurchase>();

		// Test only: the store holds a purchase of a_sku, as if it had been paid for, until it is
		// consumed (the next queryInventory lists it, purchaseProduct of it succeeds).
		public static void testGrant(string a_sku)
		{
			if (!s_held.ContainsKey(a_sku))
			{
				s_held[a_sku] = new GooglePurchase { productId = a_sku, developerPayload = string.Empty };
			}
		}

		public static void init(string a_publicKey)
		{
			GoogleIABManager.RaiseBillingSupported();
		}

		public static void enableLogging(bool a_shouldEnable)
		{
		}

		public static void queryInventory(string[] a_skus)
		{
			List<GooglePurchase> purchases = s_held.Values.Where(p => a_skus.Contains(p.productId)).ToList();
			List<GoogleSkuInfo> skus = a_skus.Select(s => new GoogleSkuInfo { productId = s }).ToList();
			GoogleIABManager.RaiseQueryInventorySucceeded(purchases, skus);
		}

		public static void purchaseProduct(string a_sku, string a_developerPayload)
		{
			GooglePurchase purchase;
			if (a_sku != null && s_held.TryGetValue(a_sku, out purchase))
			{
				purchase.developerPayload = a_developerPayload;
				GoogleIABManager.RaisePurchaseSucceeded(purchase);
			}
			else
			{
				GoogleIABManager.RaisePurchaseFailed("purchase of " + a_sku + " failed: no payment was made");
			}
		}

		public static void consumeProduct(string a_sku)
		{
			GooglePurchase purchase;
			if (a_sku != null && s_held.TryGetValue(a_sku, out purchase))
			{
				s_held.Remove(a_sku);
				GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
			}
			else
			{
				GoogleIABManager.RaiseConsumePurchaseFailed("consume of " + a_sku + " failed: the item is not owned");
			}
		}

		public static void consumeProducts(string[] a_skus)
		{
			foreach (string sku in a_skus)
			{
				consumeProduct(sku);
			}
		}
	}

	public static class Utils
	{
		public static void logObject(object a_obj)
		{
			if (a_obj is IEnumerable && !(a_obj is string))
			{
				List<string> items = new List<string>();
				foreach (object item in (IEnumerable)a_obj)
				{
					items.Add(item == null ? "null" : item.ToString());
				}
				Debug.Log("[" + string.Join(", ", items) + "]");
			}
			else
			{
				Debug.Log(a_obj == null ? "null" : a_obj.ToString());
			}
		}
	}
}
