/*
 * Runs gem purchases. Enabling the component subscribes it to the billing events, and Start
 * initializes billing. When billing is supported, the inventory is queried and the reply fills
 * itemCosts. A purchase started by index goes to the store. On success the product is consumed and
 * its shop index goes to ShopManager.ShopGems. On failure, only a log line is written.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;

/// <summary>
/// Gem purchases through Google Play billing. skus holds the product of each shop item, in the
/// shop's order; itemCosts holds their prices once billing has answered. A bought item is
/// consumed and its gems are given (ShopManager.ShopGems).
/// </summary>
public class meInAppController : MonoBehaviour
{
	public static meInAppController instance;

	public string publicKey;
	/// <summary>
	/// The order matters: BuyConsumable's index and the index passed to ShopGems are positions in
	/// this array.
	/// </summary>
	public string[] skus = { "gems_200", "gems_600", "gems_1500", "gems_2500", "gems_4000" };
	public List<string> itemCosts = new List<string>();

	private void Awake()
	{
		instance = this;
	}

	private void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
	}

	private void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
	}

	private void Start()
	{
		GoogleIAB.init(publicKey);
	}

	private void billingSupportedEvent()
	{
		GoogleIAB.queryInventory(skus);
	}

	private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skuInfos)
	{
		itemCosts.Clear();
		// Skus are walked in order so that the prices line up with the shop items. A sku the store
		// sent no info for adds nothing, which leaves itemCosts shorter than skus.
		foreach (string sku in skus)
		{
			foreach (GoogleSkuInfo info in skuInfos)
			{
				if (info.productId == sku)
				{
					itemCosts.Add(info.price);
				}
			}
		}
		Debug.Log("in app prices : " + itemCosts.Count);
	}

	public void BuyConsumable(int index)
	{
		Debug.Log("buy : " + skus[index]);
		GoogleIAB.purchaseProduct(skus[index]);
	}

	private void purchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("purchase succeeded : " + purchase.productId);
		GoogleIAB.consumeProduct(purchase.productId);
		// IndexOf maps the product back to its shop position, so "gems_600" gives 1 and an id not
		// in skus gives -1.
		ShopManager.Instance.ShopGems(System.Array.IndexOf(skus, purchase.productId));
	}

	private void purchaseFailedEvent(string error, int response)
	{
		Debug.Log("purchase failed : " + error);
	}
}
