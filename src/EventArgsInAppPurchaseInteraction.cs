/*
 * Event payload that pairs a Unity IAP Product with an optional error message, which stays null
 * unless the constructor is given one.
 */
using UnityEngine.Purchasing;

public class EventArgsInAppPurchaseInteraction : EventManager.BaseEventArgs
{
    public EventArgsInAppPurchaseInteraction(Product product, string error = null)
    {
        Product = product;
        Error = error;
    }

    public Product Product
    {
        get;
        private set;
    }

    public string Error
    {
        get;
        private set;
    }
}
