// Stand-in for the Google Play in-app billing plugin (global namespace) that the game's InAppManager calls.
// Every call answers at once through a GoogleIABManager event. By default the store is unpaid: the inventory
// query fails, purchases fail with RESPONSE_BILLING_UNAVAILABLE, nothing is owned so consuming fails.
// Only a test's own call changes that (stand-in's own hooks): GoogleIAB.TestSkus (product details the query
// returns) and GoogleIAB.TestPaid (purchases succeed). SdkHost.Reset puts both back.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GoogleIAB
{
    public const int RESPONSE_BILLING_UNAVAILABLE = 3;
    public const int RESPONSE_ITEM_ALREADY_OWNED = 7;

    static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

    /// <summary>Test hook: when true a purchase of an item not owned succeeds. Never set by the game or the host.</summary>
    public static bool TestPaid { get; set; }
    /// <summary>Test hook: the product details queryInventory returns; null makes the query fail.</summary>
    public static List<GoogleSkuInfo> TestSkus { get; set; }
    /// <summary>Purchases made and not consumed (stand-in's own record).</summary>
    public static IReadOnlyList<GooglePurchase> Owned { get { return owned; } }

    public static void init(string publicKey)
    {
        Debug.Log("[Billing] init");
        GoogleIABManager.RaiseBillingSupported();
    }

    public static void queryInventory(string[] skus)
    {
        Debug.Log("[Billing] queryInventory " + string.Join(",", skus ?? new string[0]));
        if (TestSkus == null)
        {
            GoogleIABManager.RaiseQueryInventoryFailed("Billing service unavailable");
            return;
        }
        var wanted = new HashSet<string>(skus ?? new string[0]);
        GoogleIABManager.RaiseQueryInventorySucceeded(
            owned.Where(p => wanted.Contains(p.productId)).ToList(),
            TestSkus.Where(s => wanted.Contains(s.productId)).ToList());
    }

    public static void purchaseProduct(string sku, string developerPayload = "")
    {
        Debug.Log("[Billing] purchaseProduct " + sku);
        if (!TestPaid)
            GoogleIABManager.RaisePurchaseFailed("Billing service unavailable", RESPONSE_BILLING_UNAVAILABLE);
        else if (owned.Any(p => p.productId == sku))
            GoogleIABManager.RaisePurchaseFailed("Item already owned", RESPONSE_ITEM_ALREADY_OWNED);
        else
        {
            var purchase = new GooglePurchase { productId = sku };
            owned.Add(purchase);
            GoogleIABManager.RaisePurchaseSucceeded(purchase);
        }
    }

    public static void consumeProduct(string sku)
    {
        Debug.Log("[Billing] consumeProduct " + sku);
        GooglePurchase purchase = owned.FirstOrDefault(p => p.productId == sku);
        if (purchase == null)
            GoogleIABManager.RaiseConsumeFailed("Item not owned");
        else
        {
            owned.Remove(purchase);
            GoogleIABManager.RaiseConsumeSucceeded(purchase);
        }
    }

    internal static void Reset()
    {
        TestPaid = false;
        TestSkus = null;
        owned.Clear();
    }
}
