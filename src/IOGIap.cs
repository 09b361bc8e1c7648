/*
 * Contract for purchases: Init takes the billing public key and the product list. Purchase and
 * restore take a product id and a consumable flag.
 */
using System.Collections.Generic;

public interface IOGIap
{
    void Init(string inAppBillingBase64EncodedRSAPublicKey, List<OGIapProductData> productDataList);

    void PurchaseProduct(string productId, bool isConsumable);
    void RestoreProduct(string productId, bool isConsumable = false);

    bool LogEnabled { get; set; }

    List<OGIapProductData> ProductDataList { get; }

    /// <summary>
    /// Completion delegates receive the product id and a success flag.
    /// </summary>
    OGIapDelegate OnPurchaseProductComplete { get; set; }
    OGIapDelegate OnRestoreProductComplete { get; set; }
}
