/*
 * Static glue between the game and AndroidInAppPurchaseManager for Google Play billing. init
 * registers the product SKUs, subscribes the purchase, consume and setup callbacks once, and loads
 * the store. When setup succeeds, product details are requested; when they arrive, isInited
 * becomes true and each owned purchase in the inventory is replayed through SKUApply. PURCHAS_1,
 * PURCHAS_5, PURCHAS_10 and PURCHAS_25 are consumed after purchase, and their reward via
 * Core.ShopBuySuccess is granted only from the consume callback. The remove-ads SKU and PURCHAS_50
 * set the "Ads" PlayerPrefs key to 1, which GoogleAdMobManager reads to suppress ads.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoogleBillingManager : MonoBehaviour {

    public const string PURCHAS_REMOVE_ADS = "remove_ad";
    public const string PURCHAS_1          = "pay_1";
    public const string PURCHAS_5          = "pay_2";
    public const string PURCHAS_10         = "pay_3";
    public const string PURCHAS_25         = "pay_4";
    public const string PURCHAS_50         = "pay_5";
    public const string PURCHAS_TEST       = "android.test.purchased";

    /// <summary>
    /// Guards init so products and handlers are registered only once while this static keeps its
    /// value, however many times init is called.
    /// </summary>
    private static bool ListenersAdded = false;

    /// <summary>
    /// Set only after product details load successfully; it stays false if setup or retrieval
    /// fails.
    /// </summary>
    private static bool _isInited = false;

    public static void init() {

        if (ListenersAdded) { return;  }

        AndroidInAppPurchaseManager.Instance.AddProduct(PURCHAS_REMOVE_ADS);
        AndroidInAppPurchaseManager.Instance.AddProduct(PURCHAS_1);
        AndroidInAppPurchaseManager.Instance.AddProduct(PURCHAS_5);
        AndroidInAppPurchaseManager.Instance.AddProduct(PURCHAS_10);
        AndroidInAppPurchaseManager.Instance.AddProduct(PURCHAS_25);
        AndroidInAppPurchaseManager.Instance.AddProduct(PURCHAS_50);


        AndroidInAppPurchaseManager.ActionProductPurchased   += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed    += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

        // Starts the billing connection; its outcome arrives in OnBillingConnected.
        AndroidInAppPurchaseManager.Instance.LoadStore();
        ListenersAdded = true;
    }

    public static void purchase (string SKU) {
        AndroidInAppPurchaseManager.Instance.Purchase(SKU);
    }

    public static void consume (string SKU) {
        AndroidInAppPurchaseManager.Instance.Consume(SKU);
    }

    public static bool isInited
    {
        get {
            return _isInited;
        }
    }

    /// <summary>
    /// Handles a fresh purchase. Consumables are only consumed here and rewarded later in
    /// OnProcessingConsumeProduct once the consume succeeds. PURCHAS_50 and remove-ads are applied
    /// directly and never consumed.
    /// </summary>
    private static void OnProcessingPurchasedProduct (GooglePurchaseTemplate purchase) {
        if (purchase.SKU == PURCHAS_1) {
            consume(PURCHAS_1);

        } else if (purchase.SKU == PURCHAS_5) {
            consume(PURCHAS_5);

        } else if (purchase.SKU == PURCHAS_10) {
            consume(PURCHAS_10);

        } else if (purchase.SKU == PURCHAS_25) {
            consume(PURCHAS_25);

        } else if (purchase.SKU == PURCHAS_50) {
            // PURCHAS_50 both removes ads and grants its reward at once, with no consume step.
            PlayerPrefs.SetInt("Ads", 1);
            Core.GetInstance().ShopBuySuccess(PURCHAS_50);

        } else if (purchase.SKU == PURCHAS_REMOVE_ADS) {

            PlayerPrefs.SetInt("Ads", 1);
        }
    }

    /// <summary>
    /// Grants the reward for a consumed SKU. Other SKUs, such as remove-ads, lead to no call.
    /// </summary>
    private static void OnProcessingConsumeProduct (GooglePurchaseTemplate purchase) {
        if (purchase.SKU == PURCHAS_1) {
            Core.GetInstance().ShopBuySuccess(PURCHAS_1);

        } else if (purchase.SKU == PURCHAS_5) {
            Core.GetInstance().ShopBuySuccess(PURCHAS_5);

        } else if (purchase.SKU == PURCHAS_10) {
            Core.GetInstance().ShopBuySuccess(PURCHAS_10);

        } else if (purchase.SKU == PURCHAS_25) {
            Core.GetInstance().ShopBuySuccess(PURCHAS_25);
        }
    }

    /// <summary>
    /// Failed purchases are ignored, so nothing is granted and no consume is attempted.
    /// </summary>
    private static void OnProductPurchased(BillingResult result) {
        if (result.isSuccess) {

            OnProcessingPurchasedProduct(result.purchase);
        } else {
        }

    }

    private static void OnProductConsumed(BillingResult result) {
        if (result.isSuccess) {
            OnProcessingConsumeProduct(result.purchase);
        } else {
        }

    }

    private static void OnBillingConnected(BillingResult result) {

        // Unsubscribes first so this handler reacts to only one setup result.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        if (result.isSuccess) {
            // On failure nothing further runs, leaving isInited false.
            AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
        } 
    }

    private static void OnRetrieveProductsFinished(BillingResult result) {

        // One-shot handler, detached before handling the result, like OnBillingConnected.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;
        if (result.isSuccess) {
            _isInited = true;

            // Replays the purchases the store reports as owned at startup. Consumables are
            // consumed here and rewarded through the consume callback.
            foreach (GooglePurchaseTemplate purchase in AndroidInAppPurchaseManager.Instance.Inventory.Purchases) {
                SKUApply(purchase.SKU);
            }

        } else {
        }
    }

    /// <summary>
    /// Same SKU mapping as OnProcessingPurchasedProduct, applied to the restored inventory; unknown
    /// SKUs are ignored.
    /// </summary>
    private static void SKUApply(string _SKU) {
        if (_SKU == PURCHAS_1) {
            consume(PURCHAS_1);

        } else if (_SKU == PURCHAS_5) {
            consume(PURCHAS_5);

        } else if (_SKU == PURCHAS_10) {
            consume(PURCHAS_10);

        } else if (_SKU == PURCHAS_25) {
            consume(PURCHAS_25);

        } else if (_SKU == PURCHAS_50) {
            PlayerPrefs.SetInt("Ads", 1);
            Core.GetInstance().ShopBuySuccess(PURCHAS_50);

        } else if (_SKU == PURCHAS_REMOVE_ADS) {

            PlayerPrefs.SetInt("Ads", 1);
        }
    }
}
