// Stand-in for the Unibill store: items from the "unibillInventory" TextAsset; purchases fail unless a test sets paid.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using SimpleJSON;
using UnityEngine;

public class PurchasableItem
{
	public string Id;
	public string name;
	/// <summary>Store receipt of the last purchase: {"json":"{...developerPayload...}","signature":"..."}.</summary>
	public string receipt;
}

public enum BillerState { INITIALISED, INITIALISED_WITH_CRITICAL_ERROR }

public static class PurchaseCounter
{
	public static int GetPurchaseCount(PurchasableItem item) { return PlayerPrefs.GetInt("unibill.count." + item.Id, 0); }
}

/// <summary>
/// The store. Inventory (Resources/unibillInventory.*): a JSON array of {"id": "...", "name": "..."}.
/// Purchase results arrive on the next frame, as a real store answers later.
/// </summary>
public static class Biller
{
	public static event Action<PurchasableItem> onPurchased, onFailed, onCancelled;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<BillerState> onBillerReady;
	public static PurchasableItem[] AllPurchasableItems = new PurchasableItem[0];
	static bool paid;

	public static void SetPaidForTests(bool isPaid) { paid = isPaid; }

	public static void Initialise()
	{
		TextAsset inventory = Resources.Load("unibillInventory") as TextAsset;
		List<PurchasableItem> items = new List<PurchasableItem>();
		if (inventory != null)
		{
			foreach (JsonNode n in JsonParser.Parse(inventory.text).Children) items.Add(new PurchasableItem { Id = (string)n["id"], name = (string)n["name"] });
		}
		AllPurchasableItems = items.ToArray();
		if (onBillerReady != null) onBillerReady(inventory != null ? BillerState.INITIALISED : BillerState.INITIALISED_WITH_CRITICAL_ERROR);
	}

	public static void purchase(PurchasableItem item, string developerPayload = "")
	{
		Later(() =>
		{
			if (!paid)
			{
				if (onFailed != null) onFailed(item);
				return;
			}
			JsonObject json = new JsonObject();
			json["orderId"] = Guid.NewGuid().ToString("N");
			json["productId"] = item.Id;
			json["developerPayload"] = developerPayload;
			JsonObject receipt = new JsonObject();
			receipt["json"] = json.ToString();
			receipt["signature"] = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json.ToString())));
			item.receipt = receipt.ToString();
			PlayerPrefs.SetInt("unibill.count." + item.Id, PurchaseCounter.GetPurchaseCount(item) + 1);
			if (onPurchased != null) onPurchased(item);
		});
	}

	static void Later(Action act)
	{
		Action once = null;
		once = () => { Engine.OnFrame -= once; act(); };
		Engine.OnFrame += once;
	}
}
