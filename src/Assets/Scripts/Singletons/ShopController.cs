/*
 * Connects the game to Google in-app billing and turns consumed purchases into saved rewards.
 * Awake keeps one persistent instance across scenes, and Start subscribes the handlers and
 * initialises billing once. When billing is reported as supported, the inventory is queried and
 * every product in the Purchased state is consumed; a new purchase is consumed as soon as it
 * succeeds. Rewards are written to PlayerPrefs only in ConsumePurchaseSucceeded, so a purchase
 * grants nothing until its consume call succeeds.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopController : SingletonBehaviour<ShopController> {

    public bool debugMode = false;

    /// <summary>
    /// Product ids queried from the store; ConsumePurchaseSucceeded matches on these same strings,
    /// so a new id needs a case there to grant anything.
    /// </summary>
    public string[] productIdentifiers = { "coin_pack_1", "coin_pack_2", "coin_pack_3", "coin_pack_4", "remove_ads" };

    public string pendingProduct = string.Empty;

    public bool forcePromotionAll = false;

    private bool eventSet = false;

    public bool receivingProducts = false;
    
    public bool productsReceived = false;

    private static Dictionary<string, int> bg;

    /// <summary>
    /// Static, so it stays set across scene loads; any later instance sees true and destroys itself
    /// in Awake.
    /// </summary>
    static bool objectCreated = false;

    void Awake()
    {
        if (!objectCreated)
        {
            objectCreated = true;
            instance_ = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Already created, don't need another one	
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {
        // Guards against adding the billing handlers more than once on this object.
        if (!eventSet)
        {
            GoogleIABManager.purchaseSucceededEvent += PurchaseSuccesful;
            GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += GoogleIABpurchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceeded;
            GoogleIABManager.consumePurchaseFailedEvent += GoogleIABconsumePurchaseFailedEvent;

            GoogleIABManager.billingSupportedEvent += GoogleIABillingSupported;
            GoogleIABManager.billingNotSupportedEvent += GoogleIABillingNotSupported;
            GoogleIABManager.queryInventorySucceededEvent += GoogleIABQueryInventorySucceed;
            GoogleIABManager.queryInventoryFailedEvent += GoogleIABQueryInventoryFailed;

            GoogleIAB.setAutoVerifySignatures(true);
            GoogleIAB.init(PluginsConfig.googleKey);

            eventSet = true;
        }
    }

    /// <summary>
    /// Goes through the same query path as billing start-up, so any owned product still in the
    /// Purchased state is consumed, and that grants its reward.
    /// </summary>
    public void RestorePurchases()
    {
        GoogleIAB.queryInventory(productIdentifiers);
    }

    void GoogleIABillingSupported()
    {
        Debug.Log("GoogleIAB: Billing supported");
        GoogleIAB.queryInventory(productIdentifiers);
    }

    void GoogleIABillingNotSupported(string error)
    {
        Debug.Log("GoogleIAB: Billing not supported => " + error);
    }

    void GoogleIABQueryInventorySucceed(List<GooglePurchase> googlePurchase, List<GoogleSkuInfo> googleSkuInfo)
    {
        Debug.Log("GoogleIAB: Query inventory succeed");

        Debug.Log("Pruchases: " + googlePurchase.Count + " Skuses: " + googleSkuInfo.Count);

        // Only purchases in the Purchased state are collected; if there are none, no consume
        // request is sent.
        if (googlePurchase.Count > 0)
        {
            List<string> consumeIdentifier = new List<string>();

            foreach (var purchase in googlePurchase)
            {
                if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
                {
                    consumeIdentifier.Add(purchase.productId);
                }
            }

            if (consumeIdentifier.Count > 0)
            {
                GoogleIAB.consumeProducts(consumeIdentifier.ToArray());
            }
        }
    }

    void GoogleIABQueryInventoryFailed(string error)
    {
        Debug.Log("GoogleIAB: Query inventory failed => " + error);
    }

    void GoogleIABconsumePurchaseFailedEvent(string error)
    {
        Debug.Log("GoogleIAB: Consume error: " + error);
    }

    void GoogleIABpurchaseCompleteAwaitingVerificationEvent(string info, string token)
    {
        Debug.Log("GoogleIABpurchaseCompleteAwaitingVerificationEvent");
        Debug.Log(info);
        Debug.Log(token);
    }

    private void ConsumePurchaseSucceeded(GooglePurchase trans)
    {
        // Rewards add to the stored totals rather than replace them: for example, with "tg" at
        // 500, coin_pack_2 stores 18500. An id with no case grants nothing. BonusManager reads
        // "li", "nu" and "ni" only in its Start, so the extra items from packs 3 and 4 show up in
        // its counts when it next starts.
        switch (trans.productId)
        {
            case "coin_pack_1":

                PlayerPrefs.SetInt("tg", PlayerPrefs.GetInt("tg", 0) + 12000);

                PanelCash.instance.UpdateStats();

                break;

            case "coin_pack_2":

                PlayerPrefs.SetInt("tg", PlayerPrefs.GetInt("tg", 0) + 18000);

                PanelCash.instance.UpdateStats();

                break;

            case "coin_pack_3":

                PlayerPrefs.SetInt("tg", PlayerPrefs.GetInt("tg", 0) + 25000);
                PlayerPrefs.SetInt("li", PlayerPrefs.GetInt("li", 0) + 1);
                PlayerPrefs.SetInt("nu", PlayerPrefs.GetInt("nu", 0) + 2);
                PlayerPrefs.SetInt("ni", PlayerPrefs.GetInt("ni", 0) + 1);

                PanelCash.instance.UpdateStats();

                break;

            case "coin_pack_4":

                PlayerPrefs.SetInt("tg", PlayerPrefs.GetInt("tg", 0) + 32000);
                PlayerPrefs.SetInt("li", PlayerPrefs.GetInt("li", 0) + 5);
                PlayerPrefs.SetInt("nu", PlayerPrefs.GetInt("nu", 0) + 5);
                PlayerPrefs.SetInt("ni", PlayerPrefs.GetInt("ni", 0) + 5);

                PanelCash.instance.UpdateStats();

                break;

            // Only sets the "ra" flag; unlike the coin packs, this case does not refresh
            // PanelCash.
            case "remove_ads":
                PlayerPrefs.SetInt("ra", 1);
                break;
        }
    }
    void PurchaseFailed(string error)
    {
        Debug.Log("Purchase failed: " + error);
    }
    void PurchaseSuccesful(GooglePurchase trans)
    {
        Debug.Log("Bought: " + trans.productId);
        
        // Consuming right away sends the reward through ConsumePurchaseSucceeded, the same path
        // used for purchases found by an inventory query.
        GoogleIAB.consumeProduct(trans.productId);
    }
}
