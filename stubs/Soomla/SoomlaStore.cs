// Soomla store stand-in (not Soomla): holds the goods the game sets up and answers every purchase
// unpaid (OnMarketPurchaseCancelled). Only a test's own call of ReportPurchase makes it report one
// as paid; no setting, file or start option can.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public MarketItem (string productId, double price) { ProductId = productId; Price = price; }
	}

	public class PurchasableVirtualItem
	{
		public string Name;
		public string ItemId;
		public MarketItem PurchaseType;
		public PurchasableVirtualItem (string name, string itemId, MarketItem purchaseType) { Name = name; ItemId = itemId; PurchaseType = purchaseType; }
	}

	public interface IStoreAssets
	{
		PurchasableVirtualItem[] GetGoods ();
	}

	public static class StoreEvents
	{
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;

		internal static void MarketPurchase (PurchasableVirtualItem item, string payload)
		{
			if (OnMarketPurchase != null) OnMarketPurchase (item, payload, new Dictionary<string, string> ());
		}

		internal static void MarketPurchaseCancelled (PurchasableVirtualItem item)
		{
			if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled (item);
		}
	}

	public static class SoomlaStore
	{
		static readonly Dictionary<string, PurchasableVirtualItem> goods = new Dictionary<string, PurchasableVirtualItem> ();

		public static bool Initialized { get; private set; }
		public static bool IabServiceStarted { get; private set; }

		public static void Initialize (IStoreAssets storeAssets)
		{
			goods.Clear ();
			foreach (PurchasableVirtualItem item in storeAssets.GetGoods ()) goods [item.PurchaseType.ProductId] = item;
			Initialized = true;
		}

		public static void StartIabServiceInBg () { IabServiceStarted = true; }
		public static void StopIabServiceInBg () { IabServiceStarted = false; }

		/// <summary>Nobody pays here: the purchase is answered as cancelled.</summary>
		public static void BuyMarketItem (string productId, string payload)
		{
			PurchasableVirtualItem item = Good (productId);
			Debug.Log ("Soomla stand-in: " + productId + " (" + item.PurchaseType.Price + ") left unpaid");
			StoreEvents.MarketPurchaseCancelled (item);
		}

		/// <summary>Tests only: the store reports that productId was bought and paid.</summary>
		public static void ReportPurchase (string productId)
		{
			StoreEvents.MarketPurchase (Good (productId), "");
		}

		static PurchasableVirtualItem Good (string productId)
		{
			PurchasableVirtualItem item;
			if (!Initialized || !goods.TryGetValue (productId, out item)) throw new InvalidOperationException ("Soomla stand-in: no good " + productId + " was set up");
			return item;
		}
	}
}
