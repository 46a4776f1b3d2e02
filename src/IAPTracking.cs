/*
 * Reports in-app purchase events to analytics. HandleEvent reacts to begin, failure, success and
 * restore ids, each with its own payload shape. It sends flat analytics events through the
 * injected manager. Purchase results and restores also go through LogPurchase, which packs a
 * status, product id and default price into a custom event.
 */
using UnityEngine;
using LanvaTia.App.Core.Event;
using Zenject;
using System.Collections.Generic;
using Jalnodor.Libraries.DarkMatter;
using LanvaTia.App.Core.Analytic;
using LanvaTia.App.Core.Data;
using LanvaTia.TrickBasedCardGame;
using TinyJSON;
using Fabric;
using LanvaTia.App.Localization;
using LanvaTia.App.InAppPurchaser.Data;
using LanvaTia.App.InAppPurchaser.Events;

public class IAPTracking : MonoBehaviour, IGameEventHandler
{
    [Inject]
    private GameEventManager _eventManager;
    
    [Inject]
    private AnalyticManager _analyticManager;


    public IAPTracking()
        
    {
    }

    void Start()
    {
        _eventManager.AddListener(this);
    }

    public void HandleEvent(int eventId, object data)
    {
        switch (eventId)
        {

            case GameEvent.IAP.Begin_Purchase:
                // Begin payloads must be a Dictionary<string, object> with a "productId" string.
                // The id is sent as the fifth argument, after four fixed strings.
                Dictionary<string, object> initInfo = (Dictionary<string, object>)data;
                string productIdInit = (string)initInfo["productId"];
                _analyticManager.SendAnalyticsEvent("Initiated Checkout", string.Empty, string.Empty, string.Empty, productIdInit);
                break;

            case GameEvent.Button.Remove_Ads:
                
                break;

            case GameEvent.IAP.Clicked_Voucher_Button:
               

                break;

            case GameEvent.IAP.Purchase_Failed:
                {
                    // Failure payloads must hold "productId", "reason", "metadata", "salestate"
                    // and a boxed float under "defaultPrice". A missing key or a different boxed
                    // type throws.
                    Dictionary<string, object> info = (Dictionary<string, object>)data;
                    string productIdFailed = (string)info["productId"];
                    PurchaseFailedReason reason = (PurchaseFailedReason)info["reason"];
                    ProductMetadata failedMetadata = (ProductMetadata)info["metadata"];
                    string failedEventName = "purchase_fail";

                    // A user cancel is reported twice: once as its own "Purchase Cancelled" event,
                    // and again in the shared iapu event with the name "purchase_cancelled"
                    // instead of "purchase_fail".
                    if (reason == PurchaseFailedReason.UserCancelled)
                    {  
                        failedEventName = "purchase_cancelled";

                        _analyticManager.SendAnalyticsEvent("Purchase Cancelled", string.Empty, string.Empty, string.Empty, productIdFailed);
                    }

                    string salestateFailedContent = (string)info["salestate"];
                    string failedPrice = failedMetadata.localizedPrice.ToString( );       
                    string failedPositionContent = "main_menu_view";
                    
                    // The argument order is position, product id, an empty slot, localized price,
                    // event name, sale state and default price.
                    _analyticManager.SendAnalyticsEvent("iapu", failedPositionContent, productIdFailed,string.Empty,failedPrice, failedEventName, salestateFailedContent, ((float)info["defaultPrice"]).ToString());
                    LogPurchase("Purchase Event", failedEventName, productIdFailed, ((float)info["defaultPrice"]).ToString());
                }
                

                break;

            case GameEvent.IAP.Purchase_Success:
                {
                    // Success uses the same payload keys as failure except "reason", and it sends
                    // the same iapu layout with the success event name.
                    Dictionary<string, object> info = (Dictionary<string, object>)data;
                    string positionContent = "main_menu_view";
                    string productIdSuccessful = (string)info["productId"];
                    ProductMetadata metadata = (ProductMetadata)info["metadata"];
                    string priceSuccessful = metadata.localizedPrice.ToString();
                    string eventSuccessful = "purchase_succesful";
                    string salestateSuccessfulContent = (string)info["salestate"];
                    string defaultPrice = ((float)info["defaultPrice"]).ToString();
                    _analyticManager.SendAnalyticsEvent("iapu", positionContent,productIdSuccessful,string.Empty,priceSuccessful, eventSuccessful, salestateSuccessfulContent,  defaultPrice);
                    LogPurchase("Purchase Event", eventSuccessful, productIdSuccessful, defaultPrice);
                    
                }
                break;

            case GameEvent.IAP.Restore_Success:
                {
                    Dictionary<string, object> restoredInfo = (Dictionary<string, object>)data;

                    string eventRestoredSuccessful = "success";
                    // Restores pass only the product id and default price to LogPurchase, and they
                    // send no iapu event.
                    string restoredPrice = ((float)restoredInfo["defaultPrice"]).ToString();
                    string restoredProductId = (string)restoredInfo["productId"];

                    LogPurchase("Restore Purchase", eventRestoredSuccessful, restoredProductId, restoredPrice);
                }

                break;

            case GameEvent.IAP.Restore_Failed:
                {
                    string content = "failed";
                    // A failed restore has no payload data, so both the id and the price fields
                    // are empty.
                    LogPurchase("Restore Purchase", content, string.Empty, string.Empty);
                }
                break;

        }
    }

    /// <summary>
    /// Packs the status, product id and default price under fixed keys and sends them as a custom
    /// event named by eventName. For example, a failed purchase gives "Purchase Event" with Status
    /// "purchase_fail".
    /// </summary>
    private void LogPurchase(string eventName, string status, string productID, string defaultPrice)
    {
        Dictionary<string, object> content = new Dictionary<string, object>();
        content["Status"] = status;
        content["productID"] = productID;
        content["defaultPrice"] = defaultPrice;

        _analyticManager.LogCustomEvent(eventName, content);
    }
}
