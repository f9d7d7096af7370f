/*
 * Wraps the in-app purchase client: it connects on start, starts purchases and restores, and turns
 * successful purchases into game unlocks. A successful result whose transaction id lacks the
 * "GPA." prefix is refused with OnIAPHacked. A granted product calls the matching GlobalManager or
 * GlobalStatsManager method, saves, and raises OnIAPDone. During a restore, granted products are
 * only counted, and the total is reported through OnIAPRestored once the client signals the
 * restore finished.
 */
using System;
using UnityEngine;

public class Purchaser : MonoBehaviour
{

    #region ConsumableIDs
    #region OPEN_CASE_IDS
    /// <summary>
    /// SetupProduct matches these ids exactly against the product id in each purchase result.
    /// </summary>
    public const string BETTERCASES1_PRODUCTID = "cm_bettercases1";


    public const string BETTERCASES2_PRODUCTID = "cm_bettercases2";


    public const string BETTERCASES3_PRODUCTID = "cm_bettercases3";


    public const string FASTERCASES_PRODUCTID = "cm_fastercases";


    public const string MOREMYSTERY1_PRODUCTID = "cm_moremystery1";

    public const string MOREMYSTERY2_PRODUCTID = "cm_moremystery2";

    public const string SMGSCASE_PRODUCTID = "cm_smgscase";


    public const string RIFLESCASE_PRODUCTID = "cm_riflescase";


    public const string SNIPERSCASE_PRODUCTID = "cm_sniperscase";


    public const string KNIVESCASE_PRODUCTID = "cm_knivescase";


    public const string PREMIUMCASES_PRODUCTID = "cm_premiumcases";




    #endregion


    #endregion
    /// <summary>
    /// Receives the product's display name, not its id.
    /// </summary>
    public delegate void IAPDone(string ProductName);
    public static event IAPDone OnIAPDone;

    public static event IAPFailed OnIAPFailed;
    public delegate void IAPFailed();

    public static event InitiatePurchase OnInitiatePurchase;
    public delegate void InitiatePurchase();

    public static event IAPHacked OnIAPHacked;
    public delegate void IAPHacked();

    public static event IAPRestored OnIAPRestored;
    public delegate void IAPRestored(int count);

    public static event IAPRestoreFailed OnIAPRestoreFailed;
    public delegate void IAPRestoreFailed();


    public static Purchaser Instance;
    /// <summary>
    /// Set after any granted product and never reset in this class.
    /// </summary>
    public bool IapDone;
    /// <summary>
    /// True from RestorePurchases until OnRestoreFinished; while set, SetupProduct counts products
    /// in Restored instead of raising OnIAPDone.
    /// </summary>
    bool Restoring;
    int Restored;
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Handlers are attached before Connect so that a result reported during the call reaches
        // them; OnDestroy detaches them.
        UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
        UM_InAppPurchaseManager.Client.OnRestoreFinished += OnRestoreFinished;
        UM_InAppPurchaseManager.Client.Connect();
    }

    //When connection finished
    void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        if (result.isSuccess)
        {
        }
        else
        {
            Debug.Log("Failed to connect");
        }
    }

    public string LocalizedPrice(string productId)
    {
        return UM_InAppPurchaseManager.GetProductById(productId).LocalizedPrice;
    }

    public bool IsPurchased(string productId)
    {
        return UM_InAppPurchaseManager.Client.IsProductPurchased(productId);
    }

    void OnDestroy()
    {
        UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
        UM_InAppPurchaseManager.Client.OnRestoreFinished -= OnRestoreFinished;

    }

    public bool IsConnected()
    {
        return UM_InAppPurchaseManager.Client.IsConnected;

    }


    public void BuyProductID(string productId)
    {

        if (OnInitiatePurchase != null)
            OnInitiatePurchase();
        // The outcome arrives later through OnPurchaseFlowFinishedAction.
        UM_InAppPurchaseManager.Client.Purchase(productId);

    }

    public void RestorePurchases()
    {
        // The counter is reset before the request, so the reported total covers only this restore.
        Restoring = true;
        Restored = 0;
        UM_InAppPurchaseManager.Client.RestorePurchases();

        if (OnInitiatePurchase != null)
            OnInitiatePurchase();
    }

    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        if (result.isSuccess)
        {
            // The ordinal comparison makes the prefix test independent of culture. Results without
            // the prefix raise OnIAPHacked, play the failure sound and grant nothing.
            if (!result.TransactionId.StartsWith("GPA.", StringComparison.Ordinal)) // HACKED!
            {
                if (OnIAPHacked != null)
                    OnIAPHacked();
                SfxManager.Instance.IAPFailure.Play();
                return;
            }
            Debug.Log("Product " + result.product.id + " purchase Success");
            // The display name is passed along for OnIAPDone listeners.
            SetupProduct(result.product.id, result.product.DisplayName);
            SfxManager.Instance.IAPSuccess.Play();

        }
        else
        {
            Debug.Log("Product " + result.product.id + " purchase Failed");
            if (OnIAPFailed != null)
                OnIAPFailed();
            SfxManager.Instance.IAPFailure.Play();
        }
    }

    void SetupProduct(string productID, string productName)
    {
        // Case products map in order to OpenCase 1 to 5; an unrecognised id unlocks nothing but
        // still saves and counts as done.
        switch (productID)
        {
            case BETTERCASES1_PRODUCTID:
                GlobalManager.Instance.BoughtBetterCases1();
                break;
            case BETTERCASES2_PRODUCTID:
                GlobalManager.Instance.BoughtBetterCases2();
                break;
            case BETTERCASES3_PRODUCTID:
                GlobalManager.Instance.BoughtBetterCases3();
                break;
            case FASTERCASES_PRODUCTID:
                GlobalManager.Instance.BoughtFasterCases();
                break;
            case MOREMYSTERY1_PRODUCTID:
                GlobalManager.Instance.BoughtMoreMystery1();
                break;
            case MOREMYSTERY2_PRODUCTID:
                GlobalManager.Instance.BoughtMoreMystery2();
                break;
            case SMGSCASE_PRODUCTID:
                GlobalStatsManager.Instance.OpenCase(1);
                break;
            case RIFLESCASE_PRODUCTID:
                GlobalStatsManager.Instance.OpenCase(2);
                break;
            case SNIPERSCASE_PRODUCTID:
                GlobalStatsManager.Instance.OpenCase(3);
                break;
            case KNIVESCASE_PRODUCTID:
                GlobalStatsManager.Instance.OpenCase(4);
                break;
            case PREMIUMCASES_PRODUCTID:
                GlobalStatsManager.Instance.OpenCase(5);
                break;

            default:
                break;
        }
        IapDone = true;
        // Saved after each grant so the unlock persists.
        GlobalManager.Instance.Save();
        if (!Restoring)
        {
            if (OnIAPDone != null)
                OnIAPDone(productName);
        }
        else
        {
            Restored += 1;
        }
    }

    void OnRestoreFinished(UM_BaseResult result)
    {
        // Cleared first, on success or failure, so later purchases raise OnIAPDone again.
        Restoring = false;

        if (result.IsSucceeded)
        {
            Debug.Log("Restore Fnished Successfully");
            // Restored holds the products granted since RestorePurchases reset it.
            Debug.LogFormat("Restored {0} purchases",Restored);
            if (OnIAPRestored != null)
                OnIAPRestored(Restored);

        }
        else
        {
            Debug.Log("Restore Failed");
            if (OnIAPRestoreFailed != null)
                OnIAPRestoreFailed();
        }
    }



}
