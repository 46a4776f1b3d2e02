/*
 * Registers remove_ads as a non-consumable product with Unity IAP when Start runs, and the store
 * answers through this class's IStoreListener methods. OnInitialized keeps the controller and
 * extension provider, and RestoreProduct reads both, so a restore only works once initialization
 * has succeeded. A new purchase and a restored receipt both go through AddToInventory, which
 * records the product and saves the profile. Every outcome, success or failure, is tracked through
 * the event manager, with the product details built by PurchaseInfo.
 */
using System.Collections.Generic;
using App.Core.Purchasing;
using LanvaTia.App.Core;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;
using LanvaTia.App.InAppPurchaser.Events;
using UnityEngine.Purchasing;
using Zenject;

/// <summary>
/// The store of the remove-ads product: takes the store's purchases and restores, puts what is
/// paid for in the player's inventory and tracks each step.
/// </summary>
public class PurchaseManager : AbstractGameSystem, IStoreListener
{
    public const string REMOVE_ADS = "remove_ads";

    [Inject]
    private GameData _gameData;

    [Inject]
    private GameEventManager _eventManager;

    private IStoreController _controller;
    private IExtensionProvider _extensions;

    private void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(REMOVE_ADS, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Products the store still holds a receipt for are put back in the inventory.
    /// </summary>
    public void RestoreProduct()
    {
        // Apple's restore reports only whether it succeeded; on success, AddToInventory and a
        // Restore_Success event run for every product that holds a receipt, each time a restore is
        // made.
        _extensions.GetExtension<IAppleExtensions>().RestoreTransactions(success =>
        {
            if (!success)
            {
                _eventManager.Track(GameEvent.IAP.Restore_Failed);
                return;
            }
            foreach (Product product in _controller.products.all)
            {
                if (product.hasReceipt)
                {
                    AddToInventory(product);
                    _eventManager.Track(GameEvent.IAP.Restore_Success, PurchaseInfo(product));
                }
            }
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Both fields stay null until the store calls this, and RestoreProduct depends on them.
        _controller = controller;
        _extensions = extensions;
        _eventManager.Track(GameEvent.IAP.Init_Success);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        _eventManager.Track(GameEvent.IAP.Init_Failed, error.ToString());
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        AddToInventory(e.purchasedProduct);
        _eventManager.Track(GameEvent.IAP.Purchase_Success, PurchaseInfo(e.purchasedProduct));
        // Complete tells the store the purchase is finished; the inventory has already been saved
        // by then.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Dictionary<string, object> info = PurchaseInfo(product);
        // The store's reason is cast to the game's own enum by its numeric value, so the two enums
        // must line up member for member.
        info["reason"] = (PurchaseFailedReason)reason;
        _eventManager.Track(GameEvent.IAP.Purchase_Failed, info);
    }

    private void AddToInventory(Product product)
    {
        // The product id, upper-cased, becomes the item name, with a value of 1: remove_ads gives
        // REMOVE_ADS.
        _gameData.GetProfileData<PlayerInventory>().AddPurchase(product.definition.id, new InventoryItem { ItemName = product.definition.id.ToUpper(), Value = 1 });
        _gameData.SaveProfileData();
    }

    private Dictionary<string, object> PurchaseInfo(Product product)
    {
        var metadata = new LanvaTia.App.InAppPurchaser.Data.ProductMetadata
        {
            localizedTitle = product.metadata.localizedTitle,
            localizedPrice = product.metadata.localizedPrice,
            isoCurrencyCode = product.metadata.isoCurrencyCode
        };
        // The salestate entry is always empty, and defaultPrice is the store's localized price
        // cast to float.
        return new Dictionary<string, object>
        {
            { "productId", product.definition.id },
            { "metadata", metadata },
            { "salestate", string.Empty },
            { "defaultPrice", (float)product.metadata.localizedPrice }
        };
    }
}
