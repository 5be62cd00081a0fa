// What the lobby's prefab files would hold, written as code: the rows that the lobby's scripts instantiate.
// Each is built once, as an asset (Engine.Prefab); its texts and buttons are named as its script's fields.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Prefabs
{
	/// <summary>A row: its script on a root that, when `click`, is itself the row's button (an Image and a Button).</summary>
	static GameObject Row<T> (string name, bool click, Action<T> set = null) where T : Component
	{
		return Engine.Prefab (name, go => {
			go.AddComponent<Image> ();
			if (click)
				go.AddComponent<Button> ();
			var c = go.AddComponent<T> ();
			if (set != null)
				set (c);
			Kit.Fill (c);
		});
	}

	/// <summary>PopupBetMode's stake button.</summary>
	public static GameObject ButtonBet {
		get { return Row<ButtonBet> ("ButtonBet", true, b => Kit.Set (b, "button", b.GetComponent<Button> ())); }
	}

	/// <summary>RoomList's row: id, name, stake, jackpot and the five seats' icons.</summary>
	public static GameObject ButtonRoom {
		get {
			return Row<ButtonRoom> ("ButtonRoom", true, b => {
				b.GetComponent<RectTransform> ().sizeDelta = new Vector2 (600, 100);
				var seats = Kit.Obj ("peopleOnline", b.transform).transform;
				b.peopleOnline = new Image[5];
				for (int i = 0; i < 5; i++)
					b.peopleOnline [i] = Kit.Obj<Image> ("seat" + i, seats);
			});
		}
	}

	public static GameObject ButtonMail { get { return Row<ButtonMail> ("ButtonMail", false); } }

	public static GameObject ButtonHistory { get { return Row<ButtonHistory> ("ButtonHistory", false); } }

	public static GameObject ButtonRanking { get { return Row<ButtonRanking> ("ButtonRanking", true); } }

	public static GameObject ButtonFriend { get { return Row<ButtonFriend> ("ButtonFriend", false); } }

	public static GameObject ButtonInviteFriend { get { return Row<ButtonInviteFriend> ("ButtonInviteFriend", false); } }

	public static GameObject ButtonActivity {
		get { return Row<ButtonActivity> ("ButtonActivity", true, a => a.b_detail = a.GetComponent<Button> ()); }
	}

	public static GameObject ButtonAccessory {
		get { return Row<ButtonAccessory> ("ButtonAccessory", true, a => a.b_buy = a.GetComponent<Button> ()); }
	}

	/// <summary>ProfileItem's owned item: its own button selects it.</summary>
	public static GameObject Item {
		get { return Row<Item> ("Item", true, i => i.b_select = i.GetComponent<Button> ()); }
	}
}
