using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// One accessory of the shop. Buying asks through the SPOPUP_ASK popup; Accept sends ADD_ITEM.
/// </summary>
public class ButtonAccessory : PopupAccept
{
	public Text price_txt;
	public Text day_txt;
	public RawImage rawImg;
	public Button b_buy;

	int game_id;
	int item_id;
	string url;
	int price;
	int price_gold;
	int expire_day;
	int status;

	void Start ()
	{
		b_buy.onClick.AddListener (Buy);
	}

	public void Setdata (int _gameid, int _itemid, string _url, int _price, int _pricegold, int _expire_day, int _status)
	{
		game_id = _gameid;
		item_id = _itemid;
		url = _url;
		price = _price;
		price_gold = _pricegold;
		expire_day = _expire_day;
		status = _status;
		// An item is priced in chips or in gold; the other price is 0.
		price_txt.text = price > 0 ? UIHelper.SetCurrencyWithoutK (price) + " ชิป" : UIHelper.SetCurrencyWithoutK (price_gold) + " เหรียญ";
		day_txt.text = expire_day + " วัน";
		detailMessage = "ต้องการซื้อหรือไม่";
		StartCoroutine ("LoadImage");
	}

	IEnumerator LoadImage ()
	{
		WWW www = new WWW (url);
		yield return www;
		rawImg.texture = www.texture;
		www.Dispose ();
	}

	void Buy ()
	{
		SoundManager.Instance.Play (SoundManager.FX_PRESS);
		Messenger.Broadcast<string, PopupAccept> (SingletonPopupEvent.SPOPUP_ASK, AskPopup.BUY, this);
	}

	public override void Accept ()
	{
		DBConnecter.instance.AddItem (game_id, item_id, Player.Instance.user_id, url, price_gold, price, expire_day, status);
	}
}
