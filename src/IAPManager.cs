/*
 * Sells the seven consumable gem packs. Start registers the ids with Unity IAP, OnInitialized
 * stores the controller that BuyProductID needs, and ProcessPurchase credits PlayerData.Jewel.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store's gem packs (Menu_Store slots 3 to 9) through Unity IAP. The gems of a pack are the
/// number in its product id.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager instance;

    static readonly string[] productIds = new string[] {
        "dreamgems_200", "dreamgems_500", "dreamgems_1500", "dreamgems_3500",
        "dreamgems_8000", "dreamgems_24000", "dreamgems_50000"
    };

    IStoreController storeController;

    private IAPManager()
    {
    }

    void Awake()
    {
        // The last IAPManager to wake is the one other scripts reach.
        instance = this;
    }

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string id in productIds)
            builder.AddProduct(id, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProductID(string productId)
    {
        // The controller stays null until OnInitialized, and also after a failed initialisation,
        // so every buy request only shows this message.
        if (storeController == null)
        {
            GlobalMessageSystem.instance.ShowMessage("Store is not ready\nretry after few second");
            return;
        }
        storeController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("IAP initialize failed : " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // "dreamgems_200" gives 200 gems.
        string id = e.purchasedProduct.definition.id;
        PlayerData.Jewel += int.Parse(id.Substring(id.IndexOf('_') + 1));
        // Complete tells Unity IAP the pack is delivered, so this purchase is not processed again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        GlobalMessageSystem.instance.ShowMessage("Purchase failed\n(" + reason + ")");
    }
}
