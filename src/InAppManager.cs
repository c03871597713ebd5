using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent Google Play billing front: queries the store for the game's SKUs, buys and consumes
/// products, and reports each purchase as a PurchaseResponse.
/// </summary>
public class InAppManager : MonoBehaviour
{
	static InAppManager instance;

	public static InAppManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("InAppManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<InAppManager>();
			}
			return instance;
		}
	}

	// Store details of the game's products; null until the store has answered the query.
	public List<GoogleSkuInfo> Skus { get; private set; }

	string[] productIds;
	Action<PurchaseResponse> onPurchase;
	Action<bool> onConsume;

	// Google Play billing response codes the game tells apart.
	const int USER_CANCELED = 1;
	const int ITEM_ALREADY_OWNED = 7;

	void Awake()
	{
		instance = this;
		GoogleIABManager.billingSupportedEvent += OnBillingSupported;
		GoogleIABManager.queryInventorySucceededEvent += OnInventory;
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += OnConsumeSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += OnConsumeFailed;
	}

	void OnDestroy()
	{
		GoogleIABManager.billingSupportedEvent -= OnBillingSupported;
		GoogleIABManager.queryInventorySucceededEvent -= OnInventory;
		GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent -= OnConsumeSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent -= OnConsumeFailed;
	}

	/// <summary>
	/// Connects to the store; once billing is supported the given SKUs are queried.
	/// </summary>
	public void Init(ref string[] skus)
	{
		productIds = skus;
		GoogleIAB.init(RALVENIXHelper.IAP_API_KEY);
	}

	public void PurchaseProduct(string sku, bool consumable, Action<PurchaseResponse> callback)
	{
		Debug.Log("Purchase " + sku + (consumable ? " (consumable)" : string.Empty));
		onPurchase = callback;
		RALVENIXHelper.ShowWaitMessage();
		GoogleIAB.purchaseProduct(sku);
	}

	public void ConsumeProduct(string sku, Action<bool> callback)
	{
		onConsume = callback;
		GoogleIAB.consumeProduct(sku);
	}

	void OnBillingSupported()
	{
		if (productIds != null)
			GoogleIAB.queryInventory(productIds);
	}

	void OnInventory(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		Skus = skus;
	}

	void OnPurchaseSucceeded(GooglePurchase purchase)
	{
		RALVENIXHelper.IAPsBoughtCount++;
		Answer(PurchaseResponse.RESULT_OK);
	}

	void OnPurchaseFailed(string error, int response)
	{
		Debug.Log("Purchase failed: " + error);
		if (response == USER_CANCELED)
			Answer(PurchaseResponse.RESULT_USER_CANCEL);
		else if (response == ITEM_ALREADY_OWNED)
			Answer(PurchaseResponse.RESULT_ITEM_ALREADY_OWNED);
		else
			Answer(PurchaseResponse.RESULT_ERROR);
	}

	void Answer(PurchaseResponse response)
	{
		Action<PurchaseResponse> cb = onPurchase;
		onPurchase = null;
		if (cb != null)
			cb(response);
	}

	void OnConsumeSucceeded(GooglePurchase purchase)
	{
		Consumed(true);
	}

	void OnConsumeFailed(string error)
	{
		Consumed(false);
	}

	void Consumed(bool success)
	{
		Action<bool> cb = onConsume;
		onConsume = null;
		if (cb != null)
			cb(success);
	}
}
