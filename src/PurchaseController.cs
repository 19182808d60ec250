using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class PurchaseController : MonoBehaviour
{
    public bool m_enableLogs = false;

    public string m_androidPublicKey = string.Empty;

    public string m_productIDLives = string.Empty;
    public string m_productIDMoves = string.Empty;
    public string m_productIDRemoveAds = string.Empty;

    bool m_billingIsSupported;
    bool m_lateInit = true;

    string[] m_productIDs;

    //Start Singleton code
    static public PurchaseController Instance { get; private set; }
    //End Singleton code

    void Awake()
    {
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            m_productIDs = new string[] {
                m_productIDLives,
                m_productIDMoves,
                m_productIDRemoveAds
            };
        }
    }

    void Update()
    {
        if (Instance != this)
            return;

        if (m_lateInit)
        {
            StartCoroutine(Setup());
            m_lateInit = false;
        }
    }

    IEnumerator Setup()
    {
        if (Instance == this)
        {
            bool skipSetup = false;
            if (ConstantObj.Instance)
            {
                bool recheckInternet = true;
                while (!ConstantObj.Instance.IsConnectedToInternet() && recheckInternet)
                {
                    ConstantObj.Instance.RefreshCheckInternetConnection();
                    yield return new WaitForSeconds(0.5f);
                    recheckInternet = false;
                }

                if (!ConstantObj.Instance.IsConnectedToInternet())
                {
                    Debug.Log("Skipping Billing Setup, no internet connection");
                    skipSetup = true;
                }
            }

            if (!skipSetup)
            {
                GoogleIAB.init(m_androidPublicKey);
                if (m_enableLogs)
                {
                    GoogleIAB.enableLogging(m_enableLogs);
                }
                yield return new WaitForSeconds(2.0f);

                if (m_billingIsSupported == true)
                {
                    GoogleIAB.queryInventory(m_productIDs);
                }
            }
        }
    }

    public void RestoreTransactions()
    {
    }

    public void PurchaseProduct(string a_productID, string a_payload = "", bool a_consume = true)
    {
        if (!m_billingIsSupported)
            return;

        GoogleIAB.purchaseProduct(a_productID, a_payload);
    }
    public void ConsumeProduct(string a_productID)
    {
        if (!m_billingIsSupported)
            return;

        GoogleIAB.consumeProduct(a_productID);
    }
    public void ConsumeMultipleProducts(string[] a_productIDs)
    {
        if (!m_billingIsSupported)
            return;

        GoogleIAB.consumeProducts(a_productIDs);
    }

    public void PurchaseTest()
    {
        if (!m_billingIsSupported)
            return;

        PurchaseProduct("android.test.purchased");
    }
    public void ConsumeTest()
    {
        if (!m_billingIsSupported)
            return;

        ConsumeProduct("android.test.purchased");
    }
    public void ProductUnavailableTest()
    {
        if (!m_billingIsSupported)
            return;

        PurchaseProduct("android.test.item_unavailable");
    }

    void ProcessProductID(string a_productID)
    {
        if (a_productID == m_productIDLives)
        {
            print("Purchase Lives");
        }
        else if (a_productID == m_productIDMoves)
        {
            print("Purchase Moves");
        }
        else if (a_productID == m_productIDRemoveAds)
        {
            print("Remove Adverts");

            if (AdCompanyController.Instance)
            {
                AdCompanyController.Instance.RemoveAds();
            }

            RemoveAdBtn[] a_removeBtns = FindObjectsOfType(typeof(RemoveAdBtn)) as RemoveAdBtn[];
            foreach (RemoveAdBtn a_btn in a_removeBtns)
            {
                a_btn.Kill();
            }
        }
    }


    //Android billing service events
#if UNITY_ANDROID

    void OnEnable()
    {
        OnEnableAndroidIAP();
    }
    void OnDisable()
    {
        OnDisableAndroidIAP();
    }

    void OnEnableAndroidIAP()
    {
        // Listen to all billing events
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }
    void OnDisableAndroidIAP()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    void billingSupportedEvent()
    {
        m_billingIsSupported = true;
        Debug.Log("billingSupportedEvent");
    }
    void billingNotSupportedEvent(string error)
    {
        m_billingIsSupported = false;
        Debug.Log("billingNotSupportedEvent: " + error);
    }
    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        Utils.logObject(purchases);
        Utils.logObject(skus);

        foreach (GooglePurchase purchase in purchases)
        {
            if (purchase.productId == m_productIDRemoveAds)
            {
                if (AdCompanyController.Instance && !AdCompanyController.Instance.AreAdsRemoved())
                {
                    print("queryInventorySucceededEvent - ProcessProductID: " + purchase.productId);
                    ProcessProductID(purchase.productId);
                }
            }
            else
            {
                print("queryInventorySucceededEvent - ConsumeProduct: " + purchase.productId);
                ConsumeProduct(purchase.productId);
            }
        }
    }
    void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }
    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
    }
    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);
        Debug.Log("purchaseSucceededEvent Product ID: " + purchase.productId);
        Debug.Log("purchaseSucceededEvent Payload: " + purchase.developerPayload);

        if (purchase.productId != m_productIDRemoveAds)
        {
            // consume the product right away
            ConsumeProduct(purchase.productId);
        }
        else
        {
            ProcessProductID(purchase.productId);
        }
    }
    void purchaseFailedEvent(string error)
    {
        Debug.Log("purchaseFailedEvent: " + error);
    }

    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
        Debug.Log("consumePurchaseSucceededEvent Product ID: " + purchase.productId);
        Debug.Log("consumePurchaseSucceededEvent Payload: " + purchase.developerPayload);

        ProcessProductID(purchase.productId);
    }
    void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }
#endif
}
