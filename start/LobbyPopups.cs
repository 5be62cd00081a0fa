// What the popups of the "login" scene file (the lobby's PopupManager and SPopupManager) would hold, written as code.
// Shared builders, which the "GamePlay" scene (GamePlayScene.cs) calls for the table menu's popups too:
//   Popups.Setting / Info / Problem / Tranfer (parent) -> p_setting / p_info / p_problem / p_tranfer, hidden
//   Popups.ShopChip / ShopAccessory / History (parent) -> the shop's tabs buyChip / buyAccessory / history
//   Popups.SPopups (parent)                            -> SPopupManager with its message, ask and loader popups
//   Popups.Admin (parent)                              -> the AdminMessenger banner
// Each popup's own buttons, texts and inputs are named as its script's fields (Kit.Fill).
using UnityEngine;
using UnityEngine.UI;

public static class Popups
{
	static T Hidden<T> (string name, Transform parent) where T : Component
	{
		return Kit.Obj<T> (name, parent, false);
	}

	/// <summary>PopupSetting; its b_problem and b_detail open the problem and info popups of whoever lists them.</summary>
	public static GameObject Setting (Transform parent)
	{
		var p = Kit.Fill (Hidden<PopupSetting> ("p_setting", parent));
		p.b_auto.onClick.AddPersistentListener (p, "OnChooseAuto");
		return p.gameObject;
	}

	public static GameObject Info (Transform parent)
	{
		return Kit.Fill (Hidden<PopupInfo> ("p_info", parent)).gameObject;
	}

	public static GameObject Problem (Transform parent)
	{
		return Kit.Fill (Hidden<PopupProblem> ("p_problem", parent)).gameObject;
	}

	public static GameObject Tranfer (Transform parent)
	{
		var p = Kit.Fill (Hidden<PopupTranfer> ("p_tranfer", parent));
		p.rawImage.gameObject.SetActive (false);
		return p.gameObject;
	}

	/// <summary>The chip tab: the chip packs and the gold packs (ButtonSellChip rows, keyed by their amount).</summary>
	public static ShopChip ShopChip (Transform parent)
	{
		var s = Kit.Obj<ShopChip> ("buyChip", parent);
		s.buyChip = Packs ("chips", s.transform, 0, 600000, 3000000, 6000000, 12000000, 30000000, 60000000);
		s.buyGold = Packs ("golds", s.transform, 1, 3000, 15000, 30000, 60000, 150000, 300000);
		return Kit.Fill (s);
	}

	static GameObject Packs (string name, Transform parent, int isGold, params int[] amounts)
	{
		var panel = Kit.Obj (name, parent);
		foreach (var a in amounts) {
			var b = Kit.Obj<ButtonSellChip> ((isGold == 0 ? "chip_" : "gold_") + a, panel.transform);
			b.gameObject.AddComponent<Image> ();
			b.b_buy = b.gameObject.AddComponent<Button> ();
			b.amount = a;
			b.isGold = isGold;
			Kit.Fill (b);
		}
		return panel;
	}

	public static ShopAccessory ShopAccessory (Transform parent)
	{
		var s = Kit.Obj<ShopAccessory> ("buyAccessory", parent, false);
		s.b_accessory = Prefabs.ButtonAccessory;
		return Kit.Fill (s);
	}

	public static History History (Transform parent)
	{
		var h = Kit.Obj<History> ("history", parent, false);
		h.b_history = Prefabs.ButtonHistory;
		return Kit.Fill (h);
	}

	/// <summary>SPopupManager and its popups, named as its fields; they are the scene's last objects, drawn on top.</summary>
	public static SPopupManager SPopups (Transform parent)
	{
		var m = Kit.Obj<SPopupManager> ("SPopupManager", parent);
		var t = m.transform;
		Kit.Fill (Hidden<OkPopup> ("okPopup", t));
		Kit.Fill (Hidden<AskPopup> ("askPopup", t));
		Kit.Fill (Hidden<AskPopup> ("askPopup_ok", t));
		Kit.Fill (Hidden<AcceptPopup> ("acceptPopup", t));
		Hidden<Image> ("loadPopup", t).sprite = Kit.Spr ("loader");
		Kit.Fill (Hidden<ForceApplicationQuit> ("mustAcceptPopup", t));
		Kit.Fill (Hidden<PopupInternet> ("internetPopup", t));
		return Kit.Fill (m);
	}

	public static AdminMessenger Admin (Transform parent)
	{
		return Kit.Fill (Kit.Obj<AdminMessenger> ("AdminMessenger", parent));
	}

	// ---- the lobby's own popups (PopupManager) ----

	/// <summary>The own profile (PopupProfile) with the owned items' carousel (ProfileItem, four slots).</summary>
	public static GameObject Profile (Transform parent)
	{
		var p = Kit.Fill (Hidden<PopupProfile> ("p_profile", parent));
		var items = Kit.Obj<ProfileItem> ("items", p.transform);
		items.itemPrefab = Prefabs.Item;
		items.slot = new GameObject[4];
		items.texts = new Text[4];
		for (int i = 0; i < 4; i++) {
			items.slot [i] = Kit.Obj ("slot" + i, items.transform);
			items.slot [i].transform.localPosition = new Vector3 (120 * i - 180, 0, 0); // in a row
			items.texts [i] = Kit.Txt ("date", items.slot [i].transform);
		}
		Kit.Fill (items);
		return p.gameObject;
	}

	/// <summary>Another player's profile (PopupProfileGamePlay), opened from a ranking row.</summary>
	public static GameObject ProfileFriend (Transform parent)
	{
		return Kit.Fill (Hidden<PopupProfileGamePlay> ("p_profileFriend", parent)).gameObject;
	}

	public static GameObject Shop (Transform parent)
	{
		var s = Hidden<PopupShop> ("p_shop", parent);
		s.buyChip = ShopChip (s.transform).gameObject;
		s.buyAccessory = ShopAccessory (s.transform).gameObject;
		s.history = History (s.transform).gameObject;
		return Kit.Fill (s).gameObject;
	}

	public static GameObject Ranking (Transform parent)
	{
		var r = Hidden<PopupRanking> ("p_ranking", parent);
		r.b_rank = Prefabs.ButtonRanking;
		return Kit.Fill (r).gameObject;
	}

	public static GameObject Friends (Transform parent)
	{
		var f = Hidden<PopupFriends> ("p_friends", parent);
		f.b_friend = Prefabs.ButtonFriend;
		f.b_inviteFriend = Prefabs.ButtonInviteFriend;
		return Kit.Fill (f).gameObject;
	}

	public static GameObject Mail (Transform parent)
	{
		var m = Hidden<PopupMail> ("p_mail", parent);
		m.b_mail = Prefabs.ButtonMail;
		return Kit.Fill (m).gameObject;
	}

	/// <summary>PopupActivity: the list of activities and, over it, one activity's picture (ActivityDetail).</summary>
	public static GameObject Activity (Transform parent)
	{
		var a = Hidden<PopupActivity> ("p_activity", parent);
		a.acitvityObj = Prefabs.ButtonActivity;
		a.activityList = Kit.Obj ("activityList", a.transform);
		a.content = Kit.Obj ("content", a.activityList.transform);
		a.activityDetail = Kit.Fill (Hidden<ActivityDetail> ("activityDetail", a.transform)).gameObject;
		return Kit.Fill (a).gameObject;
	}

	public static GameObject Howto (Transform parent)
	{
		return Kit.Fill (Hidden<PopupHowto> ("p_howto", parent)).gameObject;
	}
}
