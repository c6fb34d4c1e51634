// Stand-in for the app-store billing script: it answers unpaid. A purchase or restore succeeds only
// for products that a test's own call marked owned; the player marks none. Not the real store.
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreScript : MonoBehaviour
{
    internal static readonly List<string> owned = new List<string>();

    public event Action<string> OnSuccessfullPurchase_Event;

    /// <summary>For tests only: the store answers that this product is paid for.</summary>
    public static void MarkOwnedForTest(string productId) => owned.Add(productId);

    public void PurchaseProduct(string productId)
    {
        if (owned.Contains(productId))
        {
            OnSuccessfullPurchase_Event?.Invoke(productId);
        }
        else
        {
            Console.WriteLine("store: " + productId + " not paid");
        }
    }

    public void RestoreProducts()
    {
        Console.WriteLine("store: restoring " + owned.Count + " products");
        foreach (var productId in owned.ToArray())
        {
            OnSuccessfullPurchase_Event?.Invoke(productId);
        }
    }
}
