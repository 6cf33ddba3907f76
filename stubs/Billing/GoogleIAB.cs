// Stand-in for Prime31's Google Play billing plugin (GoogleIAB and GoogleIABManager's events), answering
// on the next frame. It takes no payment: no product has a price and every purchase fails. The store it
// asks is GoogleIAB.store; only a test may put a paying GoogleIABStore subclass there.
using System;
using System.Collections.Generic;
using StandIns;
using UnityEngine;

namespace Prime31
{
	// The Play store's answers about products. This one sells nothing.
	public class GoogleIABStore
	{
		// The product's price as the shop shows it, or null when the store does not sell it.
		public virtual string Price (string sku) { return null; }

		// Whether the player pays for the product.
		public virtual bool Pay (string sku) { return false; }
	}

	public class GooglePurchase
	{
		public string packageName, orderId, productId, developerPayload, purchaseToken, signature, type, originalJson;
		public long purchaseTime;
		public int purchaseState;
	}

	public class GoogleSkuInfo
	{
		public string title, price, type, description, productId, priceCurrencyCode;
		public long priceAmountMicros;
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void Raise<T> (Action<T> e, T a) { if (e != null) e (a); }

		// A new player process: nothing listens yet.
		internal static void Reset ()
		{
			billingSupportedEvent = null;
			billingNotSupportedEvent = null;
			queryInventorySucceededEvent = null;
			queryInventoryFailedEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
			consumePurchaseSucceededEvent = null;
			consumePurchaseFailedEvent = null;
		}

		internal static void BillingSupported (bool ok, string error)
		{
			if (ok && billingSupportedEvent != null)
				billingSupportedEvent ();
			else if (!ok)
				Raise (billingNotSupportedEvent, error);
		}

		internal static void Inventory (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus, string error)
		{
			if (error == null && queryInventorySucceededEvent != null)
				queryInventorySucceededEvent (purchases, skus);
			else if (error != null)
				Raise (queryInventoryFailedEvent, error);
		}

		internal static void Purchase (GooglePurchase purchase, string error, int response)
		{
			if (error == null)
				Raise (purchaseSucceededEvent, purchase);
			else if (purchaseFailedEvent != null)
				purchaseFailedEvent (error, response);
		}

		internal static void Consume (GooglePurchase purchase, string error)
		{
			if (error == null)
				Raise (consumePurchaseSucceededEvent, purchase);
			else
				Raise (consumePurchaseFailedEvent, error);
		}
	}

	public static class GoogleIAB
	{
		// Null or the base GoogleIABStore: unpaid.
		public static GoogleIABStore store = new GoogleIABStore ();

		// Bought and not yet consumed.
		static readonly List<GooglePurchase> owned = new List<GooglePurchase> ();

		static GoogleIABStore Store { get { return store ?? new GoogleIABStore (); } }

		public static void init (string publicKey)
		{
			PluginCalls.Later (() => GoogleIABManager.BillingSupported (Device.NetworkOn, "Billing service unavailable on device."));
		}

		public static void queryInventory (string[] skus)
		{
			PluginCalls.Later (() => {
				var infos = new List<GoogleSkuInfo> ();
				foreach (string sku in skus) {
					string price = Store.Price (sku);
					if (price != null)
						infos.Add (new GoogleSkuInfo { productId = sku, title = sku, price = price, type = "inapp" });
				}
				GoogleIABManager.Inventory (new List<GooglePurchase> (owned), infos, Device.NetworkOn ? null : "Error refreshing inventory (querying owned items).");
			});
		}

		public static void purchaseProduct (string sku)
		{
			purchaseProduct (sku, string.Empty);
		}

		public static void purchaseProduct (string sku, string developerPayload)
		{
			PluginCalls.Later (() => {
				if (!Device.NetworkOn)
					GoogleIABManager.Purchase (null, "Unable to buy item (response: 6:Error)", 6);
				else if (owned.Exists (p => p.productId == sku))
					GoogleIABManager.Purchase (null, "Unable to buy item (response: 7:Item Already Owned)", 7);
				else if (Store.Price (sku) == null)
					GoogleIABManager.Purchase (null, "Unable to buy item (response: 4:Item Unavailable)", 4);
				else if (!Store.Pay (sku))
					GoogleIABManager.Purchase (null, "User canceled. (response: -1005:User cancelled)", -1005);
				else {
					var p = new GooglePurchase {
						packageName = Application.bundleIdentifier, orderId = "GPA.stand-in." + DateTime.UtcNow.Ticks, productId = sku,
						developerPayload = developerPayload, purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds (), purchaseState = 0, type = "inapp"
					};
					owned.Add (p);
					GoogleIABManager.Purchase (p, null, 0);
				}
			});
		}

		public static void consumeProduct (string sku)
		{
			PluginCalls.Later (() => {
				GooglePurchase p = owned.Find (x => x.productId == sku);
				owned.Remove (p);
				GoogleIABManager.Consume (p, p == null ? "Item not owned: " + sku : null);
			});
		}

		public static void Reset ()
		{
			owned.Clear ();
			store = new GoogleIABStore ();
			GoogleIABManager.Reset ();
		}
	}
}
