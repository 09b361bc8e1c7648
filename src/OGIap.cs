/*
 * Stores the billing key and the product list that Init receives, and exposes purchase and restore
 * callbacks as settable properties. Init replaces the list and, with logging on, reports the
 * product count and whether a key was given.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the billing key and products. OGKey switches IAP off, so nothing is bought.
/// </summary>
public class OGIap : Singleton<OGIap>
{
    #region properties

    private bool m_logEnabled = false;
    private string m_publicKey = string.Empty;
    private List<OGIapProductData> m_productDataList = new List<OGIapProductData>();

    public bool LogEnabled
    {
        get{ return m_logEnabled; }
        set{ m_logEnabled = value; }
    }

    public OGIapDelegate OnPurchaseProductComplete { get; set; }
    public OGIapDelegate OnRestoreProductComplete { get; set; }

    #endregion

    public void Init(string inAppBillingBase64EncodedRSAPublicKey, List<OGIapProductData> productDataList)
    {
        m_publicKey = inAppBillingBase64EncodedRSAPublicKey;
        m_productDataList = productDataList;
        if (m_logEnabled)
        {
            // Logs only whether the key is non-empty, never the key itself.
            Debug.LogFormat("[OGIap] Init: {0} products, key set = {1}", m_productDataList.Count, m_publicKey.Length > 0);
        }
    }
}
