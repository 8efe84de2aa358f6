/*
 * Wraps Unity IAP: registers three consumable coin packs and two non-consumable products, starts
 * purchases from button handlers, and applies completed purchases to GameManager's coins and ad
 * flags before saving them. The store controller and extension provider are static, so an
 * initialization done by one instance is shared and not repeated. Purchases can only start after
 * OnInitialized has stored both objects; before that, or after a failed initialization, buy calls
 * do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Null until OnInitialized; Start checks it to skip a second initialization.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public static string PRODUCT_NO_ADS = "bowling3d.no_ads.1.49";
    public static string PRODUCT_300_GOLD = "bowling3d.300.mobi.coins.0.99";
    public static string PRODUCT_900_GOLD = "bowling3d.900.mobi.coins.1.99";
    public static string PRODUCT_1500_GOLD = "bowling3d.1500.mobi.coins.2.99";
    public static string PRODUCT_PREMIUM = "bowling3d.3000.mobi.coins.no_ads.3.99";

    GameManager gManager;

    void Start()
    {
        if(m_StoreController == null)
        {
            InitializePurchasing();
        }

        gManager = GameManager.instance;
    }

    public void InitializePurchasing()
    {
        if(IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(PRODUCT_300_GOLD, ProductType.Consumable);
        builder.AddProduct(PRODUCT_900_GOLD, ProductType.Consumable);
        builder.AddProduct(PRODUCT_1500_GOLD, ProductType.Consumable);
        builder.AddProduct(PRODUCT_PREMIUM, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_NO_ADS, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both must be set, and only OnInitialized sets them.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy300Gold()
    {
        gManager.GetFirebase().LogFirebaseEvent("PRODUCT_300_GOLD_BUTTON");
        BuyProductID(PRODUCT_300_GOLD);
    }

    public void Buy900Gold()
    {
        gManager.GetFirebase().LogFirebaseEvent("PRODUCT_900_GOLD_BUTTON");
        BuyProductID(PRODUCT_900_GOLD);
    }

    public void Buy1500Gold()
    {
        gManager.GetFirebase().LogFirebaseEvent("PRODUCT_1500_GOLD_BUTTON");
        BuyProductID(PRODUCT_1500_GOLD);
    }

    public void BuyPremium()
    {
        gManager.GetFirebase().LogFirebaseEvent("PRODUCT_PREMIUM_BUTTON");
        BuyProductID(PRODUCT_PREMIUM);
    }

    public void BuyNoAds()
    {
        // Reads UIManager's static gameQuit flag, not GameManager's field of the same name.
        if(UIManager.gameQuit == false)
        {
            gManager.GetFirebase().LogFirebaseEvent("PRODUCT_NO_ADS_BUTTON");
            BuyProductID(PRODUCT_NO_ADS);
        }
    }

    /// <summary>
    /// Does nothing when the store is not ready or the id is unknown or not currently purchasable.
    /// </summary>
    void BuyProductID(string productId)
    {
        if(IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if(product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
        }
    }

    public void RestorePurchases()
    {
        if(UIManager.gameQuit == false)
        {
            if(!IsInitialized())
            {
                return;
            }

            // Restoring is requested only on Apple platforms; elsewhere this call does nothing,
            // and the restore result is not used.
            if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) =>
                {
                });
            }
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// Leaves the static controller null, so IsInitialized stays false and a later Start can try
    /// again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Ids are matched exactly with an ordinal comparison; each branch changes GameManager's
        // values and calls SaveSettings, which stores them and refreshes the coin display, e.g.
        // 100 coins plus the 900 pack become 1000.
        if(String.Equals(args.purchasedProduct.definition.id, PRODUCT_300_GOLD, StringComparison.Ordinal))
        {
            gManager.coins += 300;
            gManager.SaveSettings();
            gManager.GetFirebase().LogFirebaseEvent("300_GOLD_BOUGHT");
        }
        else if(String.Equals(args.purchasedProduct.definition.id, PRODUCT_900_GOLD, StringComparison.Ordinal))
        {
            gManager.coins += 900;
            gManager.SaveSettings();
            gManager.GetFirebase().LogFirebaseEvent("900_GOLD_BOUGHT");
        }
        else if(String.Equals(args.purchasedProduct.definition.id, PRODUCT_1500_GOLD, StringComparison.Ordinal))
        {
            gManager.coins += 1500;
            gManager.SaveSettings();
            gManager.GetFirebase().LogFirebaseEvent("1500_GOLD_BOUGHT");
        }
        else if(String.Equals(args.purchasedProduct.definition.id, PRODUCT_PREMIUM, StringComparison.Ordinal))
        {
            // Premium adds 3000 coins and sets both NO_ADS and PREMIUM, then disables the no-ads
            // button as GameManager.Start does and hides the premium button.
            gManager.coins += 3000;
            gManager.NO_ADS = 1;
            gManager.PREMIUM = 1;
            gManager.SaveSettings();
            gManager.GetUIManager().buttonNoAds.transition = Selectable.Transition.None;
            gManager.GetUIManager().buttonNoAds.interactable = false;
            gManager.GetUIManager().buttonNoAds.image.sprite = Resources.Load<Sprite>("Sprites/adsFree");
            gManager.GetFirebase().LogFirebaseEvent("PREMIUM_BOUGHT");
            gManager.GetUIManager().premiumButton.gameObject.SetActive(false);
        }
        else if(String.Equals(args.purchasedProduct.definition.id, PRODUCT_NO_ADS, StringComparison.Ordinal))
        {
            gManager.NO_ADS = 1;
            gManager.SaveSettings();
            gManager.GetUIManager().buttonNoAds.transition = Selectable.Transition.None;
            gManager.GetUIManager().buttonNoAds.interactable = false;
            gManager.GetUIManager().buttonNoAds.image.sprite = Resources.Load<Sprite>("Sprites/adsFree");
            gManager.GetFirebase().LogFirebaseEvent("NO_ADS_BOUGHT");
        }

        // Every id, including one that matches no branch, is reported complete, so the store
        // treats the transaction as finished.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Coins and flags are changed only in ProcessPurchase, so a failure leaves them as they were.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
    }
}
