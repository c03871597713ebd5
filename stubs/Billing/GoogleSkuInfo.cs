// Stand-in for the Google Play billing plugin's product details (global namespace): what a store query returns
// for one SKU. Only tests make these (see GoogleIAB.TestSkus); the stand-in store has no catalogue of its own.
public class GoogleSkuInfo
{
    public string productId { get; set; }
    /// <summary>The formatted price, e.g. "$1.99".</summary>
    public string price { get; set; }
    public string priceCurrencyCode { get; set; }
}

/// <summary>A completed purchase (stand-in for the billing plugin's purchase record).</summary>
public class GooglePurchase
{
    public string productId { get; set; }
}
