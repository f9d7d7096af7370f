// Stand-in for Ultimate Mobile's billing (Google Play on Android): a store that answers unpaid.
// Only a test's own call to PayWith sets it to pay, with the transaction id that the test gives.
// Results arrive in the next frame's update, as a store's answer comes after the request.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_BaseResult
{
    public bool IsSucceeded;
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UM_InAppProductTemplate
{
    public string id;
    public string DisplayName;
    public string LocalizedPrice;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public string TransactionId;
    public UM_InAppProductTemplate product;
}

public class UM_BillingClient
{
    readonly List<string> paid = new List<string>();
    string paymentTransaction;

    public event Action<UM_BillingConnectionResult> OnServiceConnected;
    public event Action<UM_PurchaseResult> OnPurchaseFinished;
    public event Action<UM_BaseResult> OnRestoreFinished;

    public bool IsConnected { get; set; }

    /// <summary>Test control: purchases from now on are paid, under this transaction id.</summary>
    public void PayWith(string transactionId) { paymentTransaction = transactionId; }

    static void Later(Action action)
    {
        Action once = null;
        once = () =>
        {
            Engine.Tick -= once;
            action();
        };
        Engine.Tick += once;
    }

    public void Connect()
    {
        IsConnected = true;
        Later(() => OnServiceConnected?.Invoke(new UM_BillingConnectionResult { isSuccess = true }));
    }

    public bool IsProductPurchased(string productId) { return paid.Contains(productId); }

    public void Purchase(string productId)
    {
        bool pays = IsConnected && paymentTransaction != null;
        if (pays) paid.Add(productId);
        var result = new UM_PurchaseResult { isSuccess = pays, TransactionId = pays ? paymentTransaction : "", product = UM_InAppPurchaseManager.GetProductById(productId) };
        Later(() => OnPurchaseFinished?.Invoke(result));
    }

    public void RestorePurchases()
    {
        bool connected = IsConnected;
        Later(() =>
        {
            if (connected)
                foreach (var id in paid.ToArray())
                    OnPurchaseFinished?.Invoke(new UM_PurchaseResult { isSuccess = true, TransactionId = paymentTransaction, product = UM_InAppPurchaseManager.GetProductById(id) });
            OnRestoreFinished?.Invoke(new UM_BaseResult { IsSucceeded = connected });
        });
    }
}

public static class UM_InAppPurchaseManager
{
    static UM_BillingClient client;

    public static UM_BillingClient Client { get { return client ?? (client = new UM_BillingClient()); } }

    /// <summary>The store stand-in has no price list: the name is the id and the price is empty.</summary>
    public static UM_InAppProductTemplate GetProductById(string id)
    {
        return new UM_InAppProductTemplate { id = id, DisplayName = id, LocalizedPrice = "" };
    }
}
