// Stand-in for the Unibill billing plugin: no store here, so every purchase fails; only a test can make them pass.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unibill
{
    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem { get; }
        public PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
    }
}

public class PurchasableItem
{
    public string Id { get; }
    public PurchasableItem(string id) { Id = id; }
}

public static class Unibiller
{
    // For tests only: when true, initiatePurchase completes the purchase. Nothing in the game or the host sets it.
    internal static bool TestOnlyPaid;
    public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;
    static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();

    public static PurchasableItem[] AllPurchasableItems { get { var a = new PurchasableItem[items.Count]; items.Values.CopyTo(a, 0); return a; } }

    public static void Initialise() => Debug.Log("Unibill: initialised without a store; purchases will fail");

    public static PurchasableItem GetPurchasableItemById(string id)
    {
        if (id == null) return null;
        if (!items.TryGetValue(id, out var item)) items[id] = item = new PurchasableItem(id);
        return item;
    }

    public static void initiatePurchase(PurchasableItem item, string developerPayload)
    {
        string id = item == null ? "(none)" : item.Id;
        if (!TestOnlyPaid || item == null) { Debug.Log("Unibill: purchase of " + id + " failed (no store)"); return; }
        Debug.Log("Unibill: purchase of " + id + " completed (test)");
        onPurchaseCompleteEvent?.Invoke(new Unibill.PurchaseEvent(item));
    }
}
