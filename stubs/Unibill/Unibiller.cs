// Stand-in for the Unibill billing kit: reads the inventory, never takes payment, so purchases are cancelled unless a test completes one.
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

/// <summary>
/// The inventory is the text resource "unibillInventory.json":
/// {"items":[{"id":"com.example.gems1"}, ...]} (other keys of an item are ignored).
/// Purchase counts are kept in memory and cleared by Engine.Reset.
/// </summary>
public static class Unibiller
{
	private const string INVENTORY = "unibillInventory.json";

	private static PurchasableItem[] s_items = new PurchasableItem[0];
	private static string[] s_errors = new string[0];
	internal static readonly Dictionary<string, int> s_counts = new Dictionary<string, int>();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
#pragma warning disable CS0067 // Deferred and failed payments and restores come from a real store only.
	public static event Action<PurchasableItem> onPurchaseDeferred;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;
#pragma warning restore CS0067

	public static PurchasableItem[] AllPurchasableItems
	{
		get { return s_items; }
	}

	public static string[] Errors
	{
		get { return s_errors; }
	}

	/// <summary>
	/// Reads the inventory and raises onBillerReady at once.
	/// </summary>
	public static void Initialise(List<PurchasableItem> runtimeItems)
	{
		List<PurchasableItem> items = new List<PurchasableItem>();
		List<string> errors = new List<string>();
		TextAsset inventory = Resources.Load(INVENTORY) as TextAsset;
		if (inventory == null)
		{
			errors.Add("No inventory resource " + INVENTORY);
		}
		else
		{
			try
			{
				Dictionary<string, object> root = (Dictionary<string, object>)Json.Deserialize(inventory.text);
				foreach (object entry in (List<object>)root["items"])
				{
					items.Add(new PurchasableItem((string)((Dictionary<string, object>)entry)["id"]));
				}
			}
			catch (Exception e)
			{
				errors.Add("Unreadable inventory " + INVENTORY + ": " + e.Message);
			}
		}
		s_items = items.ToArray();
		s_errors = errors.ToArray();
		UnibillState state = errors.Count == 0 ? UnibillState.SUCCESS : (items.Count > 0 ? UnibillState.SUCCESS_WITH_ERRORS : UnibillState.CRITICAL_ERROR);
		Debug.Log("Unibill: ready, " + s_items.Length + " items, " + state);
		Raise(ref onBillerReady, state);
	}

	/// <summary>
	/// No payment can be taken here, so the purchase is cancelled.
	/// </summary>
	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		Debug.Log("Unibill: purchase of " + item.Id + " cancelled, no payment taken");
		Raise(ref onPurchaseCancelled, item);
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		int count;
		return s_counts.TryGetValue(item.Id, out count) ? count : 0;
	}

	/// <summary>
	/// For tests only: completes a paid purchase of the item with this id, counts it and raises
	/// onPurchaseCompleteEvent. Nothing else grants a purchase.
	/// </summary>
	public static void CompletePurchaseForTest(string id)
	{
		PurchasableItem item = Array.Find(s_items, candidate => candidate.Id == id);
		if (item == null)
		{
			throw new ArgumentException("No purchasable item " + id);
		}
		s_counts[id] = GetPurchaseCount(item) + 1;
		Debug.Log("Unibill: purchase of " + id + " completed");
		Raise(ref onPurchaseCompleteEvent, new PurchaseEvent(item));
	}

	/// <summary>
	/// Handlers of destroyed components are dropped, so a store left by an unloaded scene grants nothing.
	/// </summary>
	private static void Raise<T>(ref Action<T> handlers, T argument)
	{
		if (handlers == null)
		{
			return;
		}
		foreach (Action<T> handler in handlers.GetInvocationList())
		{
			UnityEngine.Object owner = handler.Target as UnityEngine.Object;
			if (owner is not null && owner == null)
			{
				handlers -= handler;
			}
			else
			{
				handler(argument);
			}
		}
	}
}
