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
		public string productId;
	}

	public class GoogleSkuInfo
	{
		public string price, productId;
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;

		internal static void Raise<T> (Action<T> e, T a) { if (e != null) e (a); }

		// A new player process: nothing listens yet.
		internal static void Reset ()
		{
			billingSupportedEvent = null;
			queryInventorySucceededEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
		}

		internal static void BillingSupported (bool ok)
		{
			if (ok && billingSupportedEvent != null)
				billingSupportedEvent ();
		}

		internal static void Inventory (List<GoogleSkuInfo> skus, bool ok)
		{
			if (ok && queryInventorySucceededEvent != null)
				queryInventorySucceededEvent (new List<GooglePurchase> (), skus);
		}

		internal static void Purchase (GooglePurchase purchase, string error, int response)
		{
			if (error == null)
				Raise (purchaseSucceededEvent, purchase);
			else if (purchaseFailedEvent != null)
				purchaseFailedEvent (error, response);
		}
	}

	public static class GoogleIAB
	{
		// Null or the base GoogleIABStore: unpaid.
		public static GoogleIABStore store = new GoogleIABStore ();

		static GoogleIABStore Store { get { return store ?? new GoogleIABStore (); } }

		public static void init (string publicKey)
		{
			PluginCalls.Later (() => GoogleIABManager.BillingSupported (Device.NetworkOn));
		}

		public static void queryInventory (string[] skus)
		{
			PluginCalls.Later (() => {
				var infos = new List<GoogleSkuInfo> ();
				foreach (string sku in skus) {
					string price = Store.Price (sku);
					if (price != null)
						infos.Add (new GoogleSkuInfo { productId = sku, price = price });
				}
				GoogleIABManager.Inventory (infos, Device.NetworkOn);
			});
		}

		public static void purchaseProduct (string sku)
		{
			PluginCalls.Later (() => {
				if (!Device.NetworkOn)
					GoogleIABManager.Purchase (null, "Unable to buy item (response: 6:Error)", 6);
				else if (Store.Price (sku) == null)
					GoogleIABManager.Purchase (null, "Unable to buy item (response: 4:Item Unavailable)", 4);
				else if (!Store.Pay (sku))
					GoogleIABManager.Purchase (null, "User canceled. (response: -1005:User cancelled)", -1005);
				else
					GoogleIABManager.Purchase (new GooglePurchase { productId = sku }, null, 0);
			});
		}

		public static void consumeProduct (string sku)
		{
		}

		public static void Reset ()
		{
			store = new GoogleIABStore ();
			GoogleIABManager.Reset ();
		}
	}
}
