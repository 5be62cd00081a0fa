/*
 * Builds the store's goods from the static pack table and starts a purchase by product id. A paid
 * purchase is matched back to its pack, and that pack's amount, currency flag and price go to the
 * server. A cancel sends nothing. GameManager.isPurchase is set while the store's dialog is open
 * and cleared by either handler.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

/// <summary>
/// The shop's chip and gold packs in the Soomla store. A purchase the store reports as paid is sent
/// to the server (REQUEST_BUY_CHIP), whose reply credits the player.
/// </summary>
public class StoreManager : MonoBehaviour, IStoreAssets
{
	class Pack
	{
		public string id;
		public int amount;
		/// <summary>
		/// 1 for a gold pack, 0 for chips; it is sent to the server as it stands.
		/// </summary>
		public int isGold;
		/// <summary>
		/// For chip_600k, 600000 chips at 6.5 THB per 100K is 6 × 6.5 = 39.
		/// </summary>
		public float price;

		public Pack (string _id, int _amount, int _isGold, float _price)
		{
			id = _id;
			amount = _amount;
			isGold = _isGold;
			price = _price;
		}
	}

	/// <summary>
	/// Prices in THB as ButtonSellChip shows them: 6.5 THB a 100K chips, 13 THB a 1K gold.
	/// </summary>
	static readonly Pack[] packs = {
		new Pack ("chip_600k", 600000, 0, 39f),
		new Pack ("chip_2000k", 2000000, 0, 130f),
		new Pack ("chip_3000k", 3000000, 0, 195f),
		new Pack ("chip_4000k", 4000000, 0, 260f),
		new Pack ("chip_6000k", 6000000, 0, 390f),
		new Pack ("chip_10000k", 10000000, 0, 650f),
		new Pack ("chip_12000k", 12000000, 0, 780f),
		new Pack ("chip_20000k", 20000000, 0, 1300f),
		new Pack ("chip_30000k", 30000000, 0, 1950f),
		new Pack ("chip_60000k", 60000000, 0, 3900f),
		new Pack ("gold_3k", 3000, 1, 39f),
		new Pack ("gold_10k", 10000, 1, 130f),
		new Pack ("gold_15k", 15000, 1, 195f),
		new Pack ("gold_20k", 20000, 1, 260f),
		new Pack ("gold_30k", 30000, 1, 390f),
		new Pack ("gold_50k", 50000, 1, 650f),
		new Pack ("gold_60k", 60000, 1, 780f),
		new Pack ("gold_100k", 100000, 1, 1300f),
		new Pack ("gold_150k", 150000, 1, 1950f),
		new Pack ("gold_300k", 300000, 1, 3900f)
	};

	static StoreManager _instance;
	/// <summary>
	/// Static, so a second instance or a repeated Initilize adds no second handler. Each extra
	/// subscription would send another server request for the same purchase.
	/// </summary>
	static bool listening;

	public static StoreManager instance {
		get {
			if (_instance == null) {
				_instance = new GameObject ("StoreManager").AddComponent<StoreManager> ();
				DontDestroyOnLoad (_instance);
			}
			return _instance;
		}
	}

	public void Initilize ()
	{
		// The store's events are static: they are joined once, to handlers that need no instance.
		if (!listening) {
			listening = true;
			StoreEvents.OnMarketPurchase += OnMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		}
		// Called on every Initilize; the store reads its goods from GetGoods through this
		// instance.
		SoomlaStore.Initialize (this);
	}

	/// <summary>
	/// Makes one item per pack, in table order. The pack id serves as the item's name, its item id
	/// and its market product id, so a purchase comes back with the same id.
	/// </summary>
	public PurchasableVirtualItem[] GetGoods ()
	{
		PurchasableVirtualItem[] goods = new PurchasableVirtualItem[packs.Length];
		for (int i = 0; i < packs.Length; i++) {
			goods [i] = new PurchasableVirtualItem (packs [i].id, packs [i].id, new MarketItem (packs [i].id, packs [i].price));
		}
		return goods;
	}

	/// <summary>
	/// These ids must match the table: an id with no pack is sent to the store, but its purchase
	/// finds no pack and credits nothing.
	/// </summary>
	public void Buy_600K_Chip () { Buy ("chip_600k"); }
	public void Buy_2000K_Chip () { Buy ("chip_2000k"); }
	public void Buy_3000K_Chip () { Buy ("chip_3000k"); }
	public void Buy_4000K_Chip () { Buy ("chip_4000k"); }
	public void Buy_6000K_Chip () { Buy ("chip_6000k"); }
	public void Buy_10000K_Chip () { Buy ("chip_10000k"); }
	public void Buy_12000K_Chip () { Buy ("chip_12000k"); }
	public void Buy_20000K_Chip () { Buy ("chip_20000k"); }
	public void Buy_30000K_Chip () { Buy ("chip_30000k"); }
	public void Buy_60000K_Chip () { Buy ("chip_60000k"); }
	public void Buy_3K_Gold () { Buy ("gold_3k"); }
	public void Buy_10K_Gold () { Buy ("gold_10k"); }
	public void Buy_15K_Gold () { Buy ("gold_15k"); }
	public void Buy_20K_Gold () { Buy ("gold_20k"); }
	public void Buy_30K_Gold () { Buy ("gold_30k"); }
	public void Buy_50K_Gold () { Buy ("gold_50k"); }
	public void Buy_60K_Gold () { Buy ("gold_60k"); }
	public void Buy_100K_Gold () { Buy ("gold_100k"); }
	public void Buy_150K_Gold () { Buy ("gold_150k"); }
	public void Buy_300K_Gold () { Buy ("gold_300k"); }

	/// <summary>
	/// isPurchase keeps the table while the store's dialog pauses the game.
	/// </summary>
	void Buy (string productId)
	{
		// A purchase started before Initilize sets the store up first.
		if (!SoomlaStore.Initialized) {
			Initilize ();
		}
		GameManager.instance.isPurchase = true;
		SoomlaStore.BuyMarketItem (productId, string.Empty);
	}

	static void OnMarketPurchase (PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
	{
		GameManager.instance.isPurchase = false;
		foreach (Pack pack in packs) {
			if (pack.id == item.ItemId) {
				// Sends the pack's own figures: gold_10k sends 10000, 1, 130.
				DBConnecter.instance.RequestBuyChip (Player.Instance.user_id, pack.amount, pack.isGold, pack.price);
			}
		}
	}

	static void OnMarketPurchaseCancelled (PurchasableVirtualItem item)
	{
		// A cancel clears the flag too, so a later pause is handled as usual.
		GameManager.instance.isPurchase = false;
		Debug.Log ("Purchase of " + item.ItemId + " not paid");
	}
}
