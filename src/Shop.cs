/*
 * Drives the store screen. Each time it is enabled, it fills the prize and price labels, logs
 * store-open analytics, locks purchases the player already owns and re-sorts the item tiles from a
 * JSON order. Each buy handler checks connectivity, logs a "get" event and starts a store
 * purchase. The purchase callback hides the wait message and passes the result to a handler for
 * that product. Coin packs are consumed and only then credited, while remove-ads and the combo
 * write ownership flags to the player profile and end by refreshing the UI.
 */
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using SimpleJSON;
using System.Collections.Generic;

public class Shop : MonoBehaviour {

    public ShopItem[] Items;

    public Image CurrencyPanel;

    public GameObject MainMenu;

    public Text coinPack1Value;

    public Text coinPack2Value;

    public Text coinPack3Value;

    public Text coinPack1DollarCost;

    public Text coinPack2DollarCost;

    public Text coinPack3DollarCost;

    public Text removeAdsDollarCost;

    public Text comboDollarCost;

    public Button comboButton;

    public Button raButton;

    /// <summary>
    /// Product ids indexed by the index passed to OnBuyPack: 0–2 are the coin packs, 3 is
    /// remove-ads, 4 is the combo and 5–9 are further car entries.
    /// </summary>
    public static string[] SkusAndroid = new string[] { "com.ralnovan.rhcc.coinpack1", "com.ralnovan.rhcc.coinpack2", "com.ralnovan.rhcc.coinpack3", "com.ralnovan.rhcc.removeads", "com.ralnovan.rhcc.combo", "com.ralnovan.rhcc.car2", "com.ralnovan.rhcc.car3", "com.ralnovan.rhcc.car4", "com.ralnovan.rhcc.car5", "com.ralnovan.rhcc.car6" };

    bool storeOpenedFirstTime = false;

    /// <summary>
    /// Pairs a tile key with its sort position parsed from the order JSON.
    /// </summary>
    class OrderedItem
    {
        public string name;
        public int order;
    }

    /// <summary>
    /// Tiles are matched by the GameObject name "storeItem_" plus a key from the order JSON, and
    /// they are reattached under storeItemsPanel.
    /// </summary>
    public GameObject[] storeItems;
    public GameObject storeItemsPanel;

    List<OrderedItem> goOrders;

    /// <summary>
    /// Runs on every activation, so labels and ordering are refreshed each time the store is shown.
    /// </summary>
    void OnEnable() {
        for (int i = 0; i < Items.Length; i++) {
            Items[i].PrizeLabel.text = Items[i].Prize.ToString();
        }

        // Each pack label shows the amount and "COINS" on two lines, so a value of 500 renders as
        // "500\nCOINS".
        coinPack1Value.text = RALVENIXDynamicConstants.Coinpack1Value + "\n" + "COINS";

        coinPack2Value.text = RALVENIXDynamicConstants.Coinpack2Value + "\n" + "COINS";
        
        coinPack3Value.text = RALVENIXDynamicConstants.Coinpack3Value + "\n" + "COINS";

        // These are fallback prices from the dynamic constants, prefixed with "$ ". They are
        // overwritten below when store product data is available.
        coinPack1DollarCost.text = "$ " + RALVENIXDynamicConstants.Coinpack1DollarCost;

        coinPack2DollarCost.text = "$ " + RALVENIXDynamicConstants.Coinpack2DollarCost;

        coinPack3DollarCost.text = "$ " + RALVENIXDynamicConstants.Coinpack3DollarCost;

        removeAdsDollarCost.text = "$ " + RALVENIXDynamicConstants.RemoveAdsDollarCost;

        comboDollarCost.text = "$ " + RALVENIXDynamicConstants.ComboDollarCost;

        var skus = InAppManager.Instance.Skus;
        // Without product data the real store prices are unknown, so the currency panel is hidden
        // and the fallback labels stay.
        if (skus != null) {
            coinPack1DollarCost.text = RALVENIXHelper.GetStorePrice(skus, "com.ralnovan.rhcc.coinpack1");
            coinPack2DollarCost.text = RALVENIXHelper.GetStorePrice(skus, "com.ralnovan.rhcc.coinpack2");
            coinPack3DollarCost.text = RALVENIXHelper.GetStorePrice(skus, "com.ralnovan.rhcc.coinpack3");
            removeAdsDollarCost.text = RALVENIXHelper.GetStorePrice(skus, "com.ralnovan.rhcc.removeads");
            comboDollarCost.text = RALVENIXHelper.GetStorePrice(skus, "com.ralnovan.rhcc.combo");
        } else {
            CurrencyPanel.gameObject.SetActive(false);
        }

        // Must come after the price assignments, because it can overwrite the remove-ads and combo
        // labels with "Purchased".
        UpdatePurchaseUI();
        

        RALVENIXAnalyticsHelper.LogEvent("Open Store");

        // The source is the name of the current menu of the MenuLogic found in the scene at this
        // moment.
        RALVENIXAnalyticsHelper.LogEvent("Open Store Source", FindObjectOfType<MenuLogic>().CurrentMenu.name);

        RALVENIXAnalyticsHelper.SetFirebaseUserProperty("iap_viewed", true);

        if(RALVENIXHelper.IsDirectShop == false)
        {
            RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", "store", "source", FindObjectOfType<MenuLogic>().CurrentMenu.name.FormatForFirebase());
        }

        // The flag flips from 0 to 1 here, so this event is sent only while the flag still reads
        // 0.
        if(RALVENIXDynamicConstants.StoreOpenedFirstTime == 0)
        {
            RALVENIXDynamicConstants.StoreOpenedFirstTime = 1;
            RALVENIXAnalyticsHelper.LogFirebaseEvent("ftue_open_store", "tap", "tap");
        }
    }

    /// <summary>
    /// Combo ownership covers remove-ads too, so both labels and buttons are locked. A ShowAds
    /// value of 0 locks only the remove-ads entry. Nothing here sets interactable back to true.
    /// </summary>
    private void UpdatePurchaseUI() {
        if (PlayerProfile.Instance.ComboPurchased) {
            removeAdsDollarCost.text = comboDollarCost.text = "Purchased";
            comboButton.interactable = raButton.interactable = false;
        }

        if (PlayerProfile.Instance.ShowAds == 0) {
            removeAdsDollarCost.text = "Purchased";
            raButton.interactable = false;
        }

        StoreOrder();
    }

    /// <summary>
    /// Reorders the tiles under storeItemsPanel to match the order JSON, whose keys are tile name
    /// suffixes and whose values are integer positions.
    /// </summary>
    void StoreOrder()
    {
        JSONNode itemsOrder = JSON.Parse(RALVENIXDynamicConstants.StoreOrderJSON);

        goOrders = new List<OrderedItem>();

        foreach (var go in storeItems)
        {
            // Detaching every tile and then re-adding them in sorted order makes the sibling order
            // follow the JSON. Tiles with no matching key stay detached.
            go.transform.SetParent(null);
        }

        foreach (var entry in itemsOrder)
        {
            goOrders.Add(new OrderedItem { name = entry.Key , order = entry.Value.AsInt});
        }

        // OrderBy is stable, so equal positions keep the JSON enumeration order. For example,
        // {"coins":2,"ads":1} reattaches storeItem_ads first, then storeItem_coins.
        goOrders = goOrders.OrderBy(o => o.order).ToList();

        foreach(OrderedItem item in goOrders)
        {
            // SingleOrDefault yields null for a key with no tile, which is then skipped. It throws
            // if two tiles share a name.
            GameObject go = storeItems.SingleOrDefault(x => x.name == "storeItem_" + item.name);

            if(go != null)
            go.transform.SetParent(storeItemsPanel.transform);
        }

    }

    /// <summary>
    /// Used in this class only as the pack label in analytics events, and nothing here sets it.
    /// </summary>
    public string packName { get; set; }

    /// <summary>
    /// Buys the product at SkusAndroid[index]. With no network it shows the no-network message and
    /// returns before any logging or purchase.
    /// </summary>
    public void OnBuyPack(int index) {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            RALVENIXHelper.NoNetwork();
            return;
        }

        RALVENIXAnalyticsHelper.LogEvent("Get IAP " + packName, GetDynamicCoinpackValue(index) + "");
        RALVENIXAnalyticsHelper.LogFirebaseEvent("iap_get", "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH, "session", RALVENIXHelper.SessionCount, "gameplays", RALVENIXHelper.LaunchCount, "chapter_name", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[1], "level_played", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[3], "source", "store", "product_id", SkusAndroid[index], "iap_name", packName);

        // Only this path passes true, while remove-ads and the combo pass false. The callback
        // hides the wait message before the result is handled.
        InAppManager.Instance.PurchaseProduct(SkusAndroid[index], true, result => {
            RALVENIXHelper.HideWaitMessage();
            CoinPackPurchaseHandler(index, result);
        });
    }

    /// <summary>
    /// Coins are credited only inside the consume callback, after it reports success. A failed
    /// consume in the OK case adds nothing and shows no alert.
    /// </summary>
    private void CoinPackPurchaseHandler(int index, PurchaseResponse result) {
        switch (result) {
            case PurchaseResponse.RESULT_OK:
                InAppManager.Instance.ConsumeProduct(SkusAndroid[index],
                    success => {
                        if (success) {
                            // Read when consumption completes, so the value reflects the constants
                            // at that moment. Indices above 2 give 0 coins.
                            int coins = GetDynamicCoinpackValue(index);
                            RALVENIXAnalyticsHelper.LogEvent("Buy IAP " + packName, "Gameplays", RALVENIXHelper.LaunchCount + "");
                            RALVENIXAnalyticsHelper.LogEvent("Buy IAP " + packName, "Current level played", RALVENIXHelper.GetChapterStringGA(GameSettings.Instance.lastEventForGA));
                            RALVENIXAnalyticsHelper.LogEvent("Buy IAP " + packName, "Session", RALVENIXHelper.SessionCount + "");
                            RALVENIXAnalyticsHelper.LogEvent("Buy IAP " + packName, "Source", "Store");
                            RALVENIXAnalyticsHelper.LogFirebaseEvent("iap_buy", "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH, "session", RALVENIXHelper.SessionCount, "gameplays", RALVENIXHelper.LaunchCount, "chapter_name", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[1], "level_played", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[3], "source", "store", "product_id", SkusAndroid[index], "iap_name", packName);
                            PlayerProfile.Instance.Coins += coins;
                            PlayerProfile.Instance.Save();
                        }
                    });
                break;
            // An already-owned product is consumed first. On success the handler re-enters with
            // RESULT_OK, and that branch issues its own consume call before crediting coins.
            case PurchaseResponse.RESULT_ITEM_ALREADY_OWNED:
                InAppManager.Instance.ConsumeProduct(SkusAndroid[index], success => {
                    if (success) {
                        CoinPackPurchaseHandler(index, PurchaseResponse.RESULT_OK);
                    } else {
                        RALVENIXHelper.ShowAlert(Locale.Get("dialog.title.Purchaseerror"), Locale.Get("dialog.message.Purchaseerror"));
                    }
                });
                break;
            case PurchaseResponse.RESULT_USER_CANCEL:
                Debug.Log("User Cancel");
                break;
            default:
                RALVENIXHelper.ShowAlert(Locale.Get("dialog.title.Purchaseerror"), Locale.Get("dialog.message.Purchaseerror"));
                break;
        }
    }

    /// <summary>
    /// Maps pack indices 0, 1 and 2 to the three coin-pack values. Any other index, including the
    /// non-coin products, returns 0.
    /// </summary>
    public static int GetDynamicCoinpackValue(int index) {
        int coins = 0;
        switch (index) {
            case 0:
                coins = RALVENIXDynamicConstants.Coinpack1Value;
                break;
            case 1:
                coins = RALVENIXDynamicConstants.Coinpack2Value;
                break;
            case 2:
                coins = RALVENIXDynamicConstants.Coinpack3Value;
                break;
        }
        return coins;
    }

    /// <summary>
    /// Uses the same guard and logging as OnBuyPack. The logged price is the label's current text,
    /// which is either the "$ " fallback or the store price.
    /// </summary>
    public void OnBuyRemoveAds() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            RALVENIXHelper.NoNetwork();
            return;
        }

        RALVENIXAnalyticsHelper.LogEvent("Get IAP Remove Ads", "Source", "Store");
        RALVENIXAnalyticsHelper.LogFirebaseEvent("iap_get", "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH, "session", RALVENIXHelper.SessionCount, "gameplays", RALVENIXHelper.LaunchCount, "chapter_name", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[1], "level_played", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[3], "source", "store", "product_id", "com.ralnovan.rhcc.removeads", "iap_price", removeAdsDollarCost.text, "iap_name", "essential");

        InAppManager.Instance.PurchaseProduct("com.ralnovan.rhcc.removeads", false, r => {
            RALVENIXHelper.HideWaitMessage();
            RemoveAdsHandler(r);
        });
    }

    /// <summary>
    /// A new purchase and an owned product give the same result: ads are turned off and destroyed,
    /// and the profile is saved after logging.
    /// </summary>
    private void RemoveAdsHandler(PurchaseResponse r) {
        switch (r) {
            case PurchaseResponse.RESULT_OK:
            case PurchaseResponse.RESULT_ITEM_ALREADY_OWNED:
                PlayerProfile.Instance.ShowAds = 0;
                RALVENIXAdHelper.DestroyAds();
                RALVENIXAnalyticsHelper.LogEvent("Buy IAP Remove Ads", "Current level played", RALVENIXHelper.GetChapterStringGA(GameSettings.Instance.lastEventForGA));
                RALVENIXAnalyticsHelper.LogEvent("Buy IAP Remove Ads", "Source", "Store");
                RALVENIXAnalyticsHelper.LogEvent("Buy IAP Remove Ads", "Gameplays", RALVENIXHelper.LaunchCount + "");
                RALVENIXAnalyticsHelper.LogEvent("Buy IAP Remove Ads", "Session", RALVENIXHelper.SessionCount + "");
                RALVENIXAnalyticsHelper.LogFirebaseEvent("iap_buy", "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH, "session", RALVENIXHelper.SessionCount, "gameplays", RALVENIXHelper.LaunchCount, "chapter_name", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[1], "level_played", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[3], "source", "store", "product_id", "com.ralnovan.rhcc.removeads", "iap_price", removeAdsDollarCost.text, "iap_name", "essential");
                PlayerProfile.Instance.Save();
                break;
            case PurchaseResponse.RESULT_USER_CANCEL:
                break;
            default:
                RALVENIXHelper.ShowAlert(Locale.Get("dialog.title.Purchaseerror"), Locale.Get("dialog.message.Purchaseerror"));
                break;
        }

        // Runs for every outcome, including cancel and error, so the UI always re-reads the
        // profile.
        UpdatePurchaseUI();
    }

    public void OnBuyCombo() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            RALVENIXHelper.NoNetwork();
            return;
        }

        RALVENIXAnalyticsHelper.LogEvent("Get IAP All Cars + No Ads", "Source", "Store");
        RALVENIXAnalyticsHelper.LogFirebaseEvent("iap_get", "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH, "session", RALVENIXHelper.SessionCount, "gameplays", RALVENIXHelper.LaunchCount, "chapter_name", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.GameType)[1], "level_played", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.GameType)[3], "source", "store", "product_id", "com.ralnovan.rhcc.combo", "iap_price", comboDollarCost.text, "iap_name", "musthave");

        InAppManager.Instance.PurchaseProduct("com.ralnovan.rhcc.combo", false, r => {
            RALVENIXHelper.HideWaitMessage();
            ComboPurchaseHandler(r);
        });
    }

    /// <summary>
    /// On OK or already-owned it turns ads off, unlocks car indices 0 through 5, sets
    /// ComboPurchased and saves, all before the analytics calls.
    /// </summary>
    public void ComboPurchaseHandler(PurchaseResponse r) {
        switch (r) {
            case PurchaseResponse.RESULT_OK:
            case PurchaseResponse.RESULT_ITEM_ALREADY_OWNED:
                PlayerProfile.Instance.ShowAds = 0;
                RALVENIXAdHelper.DestroyAds();
                for (int i = 0; i < 6; i++) {
                    PlayerProfile.Instance.UnlockCar(i, false, true);
                }
                PlayerProfile.Instance.ComboPurchased = true;
                PlayerProfile.Instance.Save();
                RALVENIXAnalyticsHelper.LogEvent("Buy IAP All Cars + No Ads", "Current level played", RALVENIXHelper.GetChapterStringGA(GameSettings.Instance.lastEventForGA));
                RALVENIXAnalyticsHelper.LogEvent("Buy IAP All Cars + No Ads", "Source", "Store");
                RALVENIXAnalyticsHelper.LogEvent("Buy IAP All Cars + No Ads", "Gameplays", RALVENIXHelper.LaunchCount + "");
                RALVENIXAnalyticsHelper.LogEvent("Buy IAP All Cars + No Ads", "Session", RALVENIXHelper.SessionCount + "");
                RALVENIXAnalyticsHelper.LogFirebaseEvent("iap_buy", "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH, "session", RALVENIXHelper.SessionCount, "gameplays", RALVENIXHelper.LaunchCount, "chapter_name", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.GameType)[1], "level_played", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.GameType)[3], "source", "store", "product_id", "com.ralnovan.rhcc.combo", "iap_price", comboDollarCost.text, "iap_name", "musthave");
                break;
            case PurchaseResponse.RESULT_USER_CANCEL:
                break;
            default:
                RALVENIXHelper.ShowAlert(Locale.Get("dialog.title.Purchaseerror"), Locale.Get("dialog.message.Purchaseerror"));
                break;
        }
        // As with remove-ads, this runs for every outcome. Once ComboPurchased is set, both the
        // combo and remove-ads buttons are locked.
        UpdatePurchaseUI();
    }

    /// <summary>
    /// Hides the store and shows the main menu if one is assigned. Showing the store again later
    /// runs OnEnable again.
    /// </summary>
    public void OnBack() {
        if (MainMenu) {
            MainMenu.SetActive(true);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds a fixed 2500 coins directly to the profile, with no purchase, connectivity check or
    /// Save call here.
    /// </summary>
    public void GetFreeCoins() {
        PlayerProfile.Instance.Coins += 2500;
    }
}
