/*
 * Sets up Unity IAP with six consumable coin packs and one non-consumable product, and turns
 * completed coin-pack purchases into gold. One persistent instance survives scene loads. The store
 * controller and extension provider are static and are set only in OnInitialized; until then
 * IsInitialized is false, and BuyProductID and RestorePurchases only log. For coin packs,
 * ProcessPurchase adds to Game.Gold, shows CoinShowDialog when one exists and posts a purchase
 * event. Its single return always reports Complete.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    private static Purchaser instance;
    // Unity IAP objects 
    private static IStoreController m_StoreController;
    /// <summary>
    /// Static like the controller, so they outlive any one Purchaser; Start skips initialization
    /// when an earlier instance already received them.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider;

    #region Mapping ID
    /// <summary>
    /// These IDs are passed to the store builder, and ProcessPurchase matches them with ordinal,
    /// case-sensitive comparison, so each must equal the purchased product's definition id exactly.
    /// </summary>
    public const string CoinPack01 = "stickmanarcherp1";
    public const string CoinPack02 = "stickmanarcherp2";
    public const string CoinPack03 = "stickmanarcherp3";
    public const string CoinPack04 = "stickmanarcherp4";
    public const string CoinPack05 = "stickmanarcherp5";
    public const string CoinPack06 = "stickmanarcherp6";
    public const string Remove_Ads_ID = "roaddraw.removeads";
    #endregion

    public static Purchaser Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Keeps the first instance across scene loads and destroys any later one, compared by instance
    /// ID.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance.GetInstanceID() != this.GetInstanceID())
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // Returns early once the store has called back, so repeated calls do not start a second
        // initialization.
        if (IsInitialized())
        {
            return;
        }
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);
        //Addd All
        builder.AddProduct(CoinPack01, ProductType.Consumable);
        builder.AddProduct(CoinPack02, ProductType.Consumable);
        builder.AddProduct(CoinPack03, ProductType.Consumable);
        builder.AddProduct(CoinPack04, ProductType.Consumable);
        builder.AddProduct(CoinPack05, ProductType.Consumable);
        builder.AddProduct(CoinPack06, ProductType.Consumable);
        // As a NonConsumable, this product is owned once rather than bought repeatedly like the
        // coin packs.
        builder.AddProduct(Remove_Ads_ID, ProductType.NonConsumable);

        // Initialization is asynchronous and reports back through OnInitialized or
        // OnInitializeFailed on this listener.
        UnityEngine.Purchasing.UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // WithID gives null for an ID the builder never added, which the next check catches
            // along with products the store marks unavailable.
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                // The outcome arrives later, in ProcessPurchase on success or OnPurchaseFailed
                // otherwise.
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

        // Restore runs only on iPhone and macOS players; other platforms only log.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback only reports whether restore ran; any restored products are delivered
            // through ProcessPurchase.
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


    //  
    // --- IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        // Storing both objects is what makes IsInitialized return true.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Each branch adds a fixed gold amount and reports a price in USD. For example, CoinPack04
        // adds 290000 gold, shows 290000 in the dialog and posts 10 USD. An ID that matches no
        // coin pack, including Remove_Ads_ID, changes nothing here but is still returned as
        // Complete.
        if (string.Equals(args.purchasedProduct.definition.id, CoinPack01, StringComparison.Ordinal))
        {
            Game.Gold += 18000;
            // When no dialog instance exists, the gold is still credited and nothing is shown.
            if (CoinShowDialog.Instance != null)
            {
                CoinShowDialog.Instance.Show(18000);
            }
            Singleton<FaceBookInit>.Instance.PostBuyInAppEvent(args.purchasedProduct.definition.id, 1f, "USD");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, CoinPack02, StringComparison.Ordinal))
        {
            Game.Gold += 42000;
            if (CoinShowDialog.Instance != null)
            {
                CoinShowDialog.Instance.Show(42000);
            }
            Singleton<FaceBookInit>.Instance.PostBuyInAppEvent(args.purchasedProduct.definition.id, 2f, "USD");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, CoinPack03, StringComparison.Ordinal))
        {
            Game.Gold += 120000;
            if (CoinShowDialog.Instance != null)
            {
                CoinShowDialog.Instance.Show(120000);
            }
            Singleton<FaceBookInit>.Instance.PostBuyInAppEvent(args.purchasedProduct.definition.id, 5f, "USD");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, CoinPack04, StringComparison.Ordinal))
        {
            Game.Gold += 290000;
            if (CoinShowDialog.Instance != null)
            {
                CoinShowDialog.Instance.Show(290000);
            }
            Singleton<FaceBookInit>.Instance.PostBuyInAppEvent(args.purchasedProduct.definition.id, 10f, "USD");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, CoinPack05, StringComparison.Ordinal))
        {
            Game.Gold += 650000;
            if (CoinShowDialog.Instance != null)
            {
                CoinShowDialog.Instance.Show(650000);
            }
            Singleton<FaceBookInit>.Instance.PostBuyInAppEvent(args.purchasedProduct.definition.id, 20f, "USD");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, CoinPack06, StringComparison.Ordinal))
        {
            Game.Gold += 1800000;
            if (CoinShowDialog.Instance != null)
            {
                CoinShowDialog.Instance.Show(1800000);
            }
            Singleton<FaceBookInit>.Instance.PostBuyInAppEvent(args.purchasedProduct.definition.id, 50f, "USD");
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific ID rather than the definition id used in ProcessPurchase.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
