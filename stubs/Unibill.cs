// Stand-in for the Unibill billing plug-in. It reads the inventory (id and name of each item) that
// the game ships in Resources and answers every purchase unpaid: onPurchaseFailed with the item.
// Only a test's own call raises onPurchaseCompleteEvent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Unibill {

public enum UnibillState { SUCCESS, CRITICAL_ERROR }

public class PurchasableItem {
	public string Id;
	public string name;
}

public class PurchaseEvent {
	public PurchasableItem PurchasedItem;
}

public static class Unibiller {
	public static Action<UnibillState> onBillerReady;
	public static Action<bool> onTransactionsRestored;
	public static Action<PurchasableItem> onPurchaseCancelled;
	public static Action<PurchasableItem> onPurchaseFailed;
	public static Action<PurchasableItem> onPurchaseDeferred;
	public static Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static bool Initialised;
	static List<PurchasableItem> items;

	public static void Initialise() {
		TextAsset inventory = (TextAsset) UnityEngine.Resources.Load("unibillInventory.json");
		items = JsonSerializer.Deserialize<List<PurchasableItem>>(inventory.text, new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true });
		Initialised = true;
		onBillerReady?.Invoke(UnibillState.SUCCESS);
	}

	public static void initiatePurchase(string id) {
		Debug.Log("billing: " + id + " not paid");
		onPurchaseFailed?.Invoke(items.First(i => i.Id == id));
	}
}
}
