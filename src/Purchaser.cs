/*
 * Connects the game to Unity IAP: it registers the remove-ads, hint-pack and level-unlock
 * products, starts purchases, and applies each completed purchase to PlayerPrefs, the ads object
 * and the hint displays. The store controller is kept in static fields, so initialization happens
 * once and later instances reuse it. Start begins initialization if needed and runs CheckProduct,
 * which waits for the controller and then syncs the remove-ads flag and ad state with the store
 * receipt. Buy methods only start a purchase; the result arrives later through ProcessPurchase or
 * OnPurchaseFailed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Product identifiers; the same strings are registered in InitializePurchasing and matched in
    /// ProcessPurchase, so both places must stay in step with the store listing.
    /// </summary>
    public static string PRODUCT_REMOVE_ADS = "com.dalsavo.lightpuzzle.removeads";
    public static string PRODUCT_BUY_12 = "com.dalsavo.lightpuzzle.pack1";
    public static string PRODUCT_BUY_30 = "com.dalsavo.lightpuzzle.pack2";
    public static string PRODUCT_BUY_50 = "com.dalsavo.lightpuzzle.pack3";
    public static string PRODUCT_BUY_200 = "com.dalsavo.lightpuzzle.pack4";
    public static string PRODUCT_UNLOCKLV3 = "com.dalsavo.lightpuzzle.unlock1";
    public static string PRODUCT_UNLOCKLV4 = "com.dalsavo.lightpuzzle.unlock2";
    public static string PRODUCT_UNLOCKLV5 = "com.dalsavo.lightpuzzle.unlock3";
    public static string PRODUCT_UNLOCKLV6 = "com.dalsavo.lightpuzzle.unlock4";
    public static string PRODUCT_UNLOCKLV7 = "com.dalsavo.lightpuzzle.unlock5";
    public static string PRODUCT_UNLOCKLV8 = "com.dalsavo.lightpuzzle.unlock6";

    /// <summary>
    /// Static so the store connection outlives this component across scene loads; both stay null
    /// until OnInitialized runs.
    /// </summary>
    private static IStoreController m_StoreController = null;          
    private static IExtensionProvider m_StoreExtensionProvider = null; 

    /// <summary>
    /// Receives StartAds and StopAds from ProcessPurchase and CheckProduct.
    /// </summary>
    public Ads ads;

    void Start()
    {
        // Skips setup when an earlier instance already received a controller.
        if (m_StoreController == null) InitializePurchasing();
        StartCoroutine(CheckProduct());
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Remove-ads and the six unlocks are non-consumable, so the store keeps their receipts;
        // the four hint packs are consumable and can be bought again.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(PRODUCT_REMOVE_ADS, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_BUY_12, ProductType.Consumable);
        builder.AddProduct(PRODUCT_BUY_30, ProductType.Consumable);
        builder.AddProduct(PRODUCT_BUY_50, ProductType.Consumable);
        builder.AddProduct(PRODUCT_BUY_200, ProductType.Consumable);
        builder.AddProduct(PRODUCT_UNLOCKLV3, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_UNLOCKLV4, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_UNLOCKLV5, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_UNLOCKLV6, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_UNLOCKLV7, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_UNLOCKLV8, ProductType.NonConsumable);

        // Asynchronous: the result is reported to OnInitialized or OnInitializeFailed on this
        // object.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both references are set together in OnInitialized, so this stays false until that callback
    /// has run.
    /// </summary>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyRemoveAds()
    {
        BuyProductID(PRODUCT_REMOVE_ADS);
    }

    public void Buy12Hint()
    {
        BuyProductID(PRODUCT_BUY_12);
    }

    public void Buy30Hint()
    {
        BuyProductID(PRODUCT_BUY_30);
    }

    public void Buy50Hint()
    {
        BuyProductID(PRODUCT_BUY_50);
    }

    public void Buy200Hint()
    {
        BuyProductID(PRODUCT_BUY_200);
    }

    public void BuyLV4()
    {
        BuyProductID(PRODUCT_UNLOCKLV4);
    }

    public void BuyLV3()
    {
        BuyProductID(PRODUCT_UNLOCKLV3);
    }

    /// <summary>
    /// Logs and returns when the store is not ready or the product is unknown or unavailable;
    /// otherwise the outcome comes back through ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id)); 
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore is only attempted on Apple platforms; restored products are delivered again
        // through ProcessPurchase.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Matches the purchased id by ordinal comparison and grants it; every branch, including an
    /// unrecognized id, returns Complete, which tells the store the purchase has been handled.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_REMOVE_ADS, StringComparison.Ordinal))
        {
            ads.StopAds();
            // Only the presence of this key matters; CheckProduct tests it with HasKey.
            PlayerPrefs.SetString("RemoveAds", string.Empty);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_BUY_12, StringComparison.Ordinal))
        {
            Controller.main.SoundPrizeReceive();
            // GetInt returns 0 for a missing key, so a first pack gives 12; with 5 already stored
            // the total becomes 17.
            PlayerPrefs.SetInt("Hint",PlayerPrefs.GetInt("Hint")+12);
            // The game's hint display and the shop label are refreshed only when those objects
            // exist.
            if (GameController.main) GameController.main.UpdateHint();
            if (Controller.main.canvasShop) Controller.main.canvasShop.GetComponent<Shop>().UpdateHintInfo();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_BUY_30, StringComparison.Ordinal))
        {
            Controller.main.SoundPrizeReceive();
            PlayerPrefs.SetInt("Hint", PlayerPrefs.GetInt("Hint") + 30);
            if (GameController.main) GameController.main.UpdateHint();
            if (Controller.main.canvasShop) Controller.main.canvasShop.GetComponent<Shop>().UpdateHintInfo();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_BUY_50, StringComparison.Ordinal))
        {
            Controller.main.SoundPrizeReceive();
            PlayerPrefs.SetInt("Hint", PlayerPrefs.GetInt("Hint") + 50);
            if (GameController.main) GameController.main.UpdateHint();
            if (Controller.main.canvasShop) Controller.main.canvasShop.GetComponent<Shop>().UpdateHintInfo();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_BUY_200, StringComparison.Ordinal))
        {
            Controller.main.SoundPrizeReceive();
            PlayerPrefs.SetInt("Hint", PlayerPrefs.GetInt("Hint") + 200);
            if (GameController.main) GameController.main.UpdateHint();
            if (Controller.main.canvasShop) Controller.main.canvasShop.GetComponent<Shop>().UpdateHintInfo();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_UNLOCKLV3, StringComparison.Ordinal))
        {
            // An existing value is kept, so a repeated or restored purchase never overwrites it.
            if (!PlayerPrefs.HasKey("lvdmk3")) PlayerPrefs.SetInt("lvdmk3", 1);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_UNLOCKLV4, StringComparison.Ordinal))
        {
            if (!PlayerPrefs.HasKey("lvdmk4")) PlayerPrefs.SetInt("lvdmk4", 1);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Until the store is ready, ads follow the cached flag; once the controller exists the receipt
    /// decides and the local flag is rewritten either way.
    /// </summary>
    IEnumerator CheckProduct()
    {
        if (!PlayerPrefs.HasKey("RemoveAds")) ads.StartAds();
        while (m_StoreController == null) yield return new WaitForSeconds(1);
        Product removeAds = m_StoreController.products.WithID(PRODUCT_REMOVE_ADS);
        print(removeAds.hasReceipt);
        // A receipt sets the flag and stops ads; without one the flag is deleted and ads start,
        // overriding whatever was stored locally.
        if(removeAds.hasReceipt)
        {
            PlayerPrefs.SetString("RemoveAds", string.Empty);
            ads.StopAds();
        }
        else
        {
            PlayerPrefs.DeleteKey("RemoveAds");
            ads.StartAds();
        }
    }
}
