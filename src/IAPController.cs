/*
 * Wraps Unity IAP as a store listener guarded by a small state machine. InitializeManually
 * registers each hard-currency bundle's product id as a consumable and starts initialisation once,
 * and OnInitialized stores the store controller and marks the shop ready. BuyItem needs the ready
 * state and moves to pending until ProcessPurchase or OnPurchaseFailed returns it to ready. Each
 * outcome is logged, broadcast through EventManager and forwarded to the matching C# event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPController : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Starts as CREATED; only INITIALIZED allows buying or listing products.
    /// </summary>
    private State m_State;
    private IStoreController m_StoreController;
    private IExtensionProvider m_ExtensionProvider;
    public event Action OnInitializationSucceeded;
    public event Action<InitializationFailureReason> OnInitializationFailure;
    public event Action<Product, PurchaseFailureReason> OnPurchaseFailure;
    public event Action<Product> OnPurchaseSucceeded;

    public const string inAppPurchaseInteractionEvent = "InAppPurchaseInteractionEventKey";

    public void InitializeManually(List<HCBundle> bundles)
    {
        // Prevents a second initialisation: any state other than CREATED returns at once.
        if(m_State != State.CREATED) return;
        m_State = State.INITIALIZING;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach(HCBundle bundleData in bundles)
        {
            builder.AddProduct(bundleData.ProductID, ProductType.Consumable);
        }

        // Writes the product list for the Amazon store's sandbox testing.
        builder.Configure<IAmazonConfiguration>().WriteSandboxJSON(builder.products);
        UnityPurchasing.Initialize(this, builder);
    }

    private void OnDestroy()
    {
        m_State = State.DESTROYED;
    }

    public void BuyItem(Product product)
    {
        if(!IsInitialized())
            throw new InvalidOperationException("Can't purchase item while shop is offline!");
        // While pending, IsInitialized is false, so another BuyItem call throws until a result
        // callback arrives.
        m_State = State.PENDING_FOR_PRODUCT;

        Debug.LogError("Trying to buy: " + product.availableToPurchase + " product id: " + product.definition.id);
        m_StoreController.InitiatePurchase(product);
    }

    /// <summary>
    /// Checks the state of the shop.
    /// </summary>
    public bool IsInitialized()
    {
        return (m_State == State.INITIALIZED);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("Initialization failed due to [" + error + "]");
        NullCheckCall(OnInitializationFailure, error);
    }

    /// <summary>
    /// Returning Complete tells Unity IAP the purchase is finished and the consumable is not
    /// delivered again, so subscribers such as the currency handler wired in GameController must
    /// grant it during this call.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        m_State = State.INITIALIZED;
        Debug.LogError("Purchase proceeded: " + e.purchasedProduct.metadata.localizedTitle + " " + e.purchasedProduct.metadata.localizedPriceString);
        EventArgsInAppPurchaseInteraction args = new EventArgsInAppPurchaseInteraction(e.purchasedProduct, null);
        EventManager.TriggerEvent(inAppPurchaseInteractionEvent, args);
        NullCheckCall(OnPurchaseSucceeded, e.purchasedProduct);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        m_State = State.INITIALIZED;
        Debug.LogError("Failed: " + i.metadata.localizedTitle + " " + p);
        EventArgsInAppPurchaseInteraction args = new EventArgsInAppPurchaseInteraction(i, p.ToString());
        EventManager.TriggerEvent(inAppPurchaseInteractionEvent, args);
        if(OnPurchaseFailure != null)
            OnPurchaseFailure(i, p);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_ExtensionProvider = extensions;
        m_State = State.INITIALIZED;
        if(OnInitializationSucceeded != null)
            OnInitializationSucceeded();
    }

    /// <summary>
    /// Lists only the products the store marks as available to purchase; throws unless the shop is
    /// initialised.
    /// </summary>
    public List<UnityEngine.Purchasing.Product> GetAvailableInAppPurchases()
    {
        if(!IsInitialized())
            throw new InvalidOperationException("Can't return products when the shop is offline!");
        List<UnityEngine.Purchasing.Product> returnable = new List<Product>();
        foreach(var product in m_StoreController.products.all)
        {
            if(product.availableToPurchase)
                returnable.Add(product);
        }
        return returnable;
    }

    /// <summary>
    /// Invokes the callback only when it has subscribers.
    /// </summary>
    private static void NullCheckCall<T>(Action<T> call, T item)
    {
        if(call != null)
            call(item);
    }

    private enum State
    {
        CREATED,
        INITIALIZING,
        INITIALIZED,
        PENDING_FOR_PRODUCT,
        DESTROYED
    }
}
