// Stand-in for the Android plugin's store billing: no store is reached (see README.md). It answers
// unpaid: a purchase fails unless a test's own call has put the product in Paid. A paid product is
// owned until consumed; the account (Paid, Owned) outlives an app restart.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class BillingResult
{
    public bool isSuccess;
    public string message;
    public GooglePurchaseTemplate purchase;

    public BillingResult(bool isSuccess, string message, string sku = null)
    {
        this.isSuccess = isSuccess;
        this.message = message;
        if (sku != null) purchase = new GooglePurchaseTemplate { SKU = sku };
    }
}

public class AndroidInventory
{
    public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    /// <summary>Products whose purchase is paid. Only tests add to it.</summary>
    public static readonly HashSet<string> Paid = new HashSet<string>();
    public static readonly HashSet<string> Owned = new HashSet<string>();

    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    public AndroidInventory Inventory = new AndroidInventory();
    readonly List<string> products = new List<string>();

    public void AddProduct(string sku) { products.Add(sku); }

    public void LoadStore()
    {
        Later(() => ActionBillingSetupFinished?.Invoke(new BillingResult(true, "billing set up")));
    }

    /// <summary>Inventory.Purchases becomes the added products that the account owns.</summary>
    public void RetrieveProducDetails()
    {
        Later(() =>
        {
            Inventory.Purchases = products.Where(Owned.Contains).Select(s => new GooglePurchaseTemplate { SKU = s }).ToList();
            ActionRetrieveProducsFinished?.Invoke(new BillingResult(true, "products retrieved"));
        });
    }

    public void Purchase(string sku)
    {
        Engine.Say("store: purchase of " + sku + " asked");
        Later(() =>
        {
            string answer = Owned.Contains(sku) ? "already owned" : Paid.Contains(sku) ? "paid" : "not paid";
            if (answer == "paid") Owned.Add(sku);
            Engine.Say("store: " + sku + " " + answer);
            ActionProductPurchased?.Invoke(new BillingResult(answer == "paid", answer, sku));
        });
    }

    public void Consume(string sku)
    {
        Later(() =>
        {
            bool owned = Owned.Remove(sku);
            Engine.Say("store: " + sku + (owned ? " consumed" : " not owned"));
            ActionProductConsumed?.Invoke(new BillingResult(owned, owned ? "consumed" : "not owned", sku));
        });
    }
}
