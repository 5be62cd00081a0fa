// What the table's prefab files would hold, written as code: the chips and emoticons that UIGamePlay
// instantiates, and the parts the "GamePlay" scene (GamePlayScene.cs) holds several times (a seat) or shares
// with no other scene (the seat's profile popup, the table's shop).
using UnityEngine;
using UnityEngine.UI;

static class TablePrefabs
{
	/// <summary>UIGamePlay.chipPlayer: the chip (or gold coin) that flies between the seats and the pots.</summary>
	public static GameObject Chip {
		get { return Engine.Prefab ("Chip", go => Kit.Fill (Piece<Chip> (go))); }
	}

	/// <summary>UIGamePlay.chipJackpot.</summary>
	public static GameObject ChipJackpot {
		get { return Engine.Prefab ("ChipJackpot", go => Kit.Fill (Piece<ChipJackpot> (go))); }
	}

	static T Piece<T> (GameObject go) where T : Component
	{
		go.AddComponent<Image> ();
		return go.AddComponent<T> ();
	}

	/// <summary>UIGamePlay.emoObject: an EmotionPlayer per emoticon id (0 beer .. 9 tomato, as its sounds say).</summary>
	public static GameObject[] Emotions {
		get {
			var a = new GameObject[10];
			for (int i = 0; i < a.Length; i++) {
				int id = i;
				a [i] = Engine.Prefab ("EmotionPlayer" + id, go => {
					go.AddComponent<Image> ().sprite = Kit.Spr ("emo_" + id);
					go.AddComponent<Animator> ();
					Kit.Set (go.AddComponent<EmotionPlayer> (), "id", id);
				});
			}
			return a;
		}
	}

	/// <summary>A seat (UIGamePlay.b_seat): its own click (SeatButton.Start) sits in or opens the profile.</summary>
	public static GameObject Seat (int id, Transform parent)
	{
		var s = Kit.Obj<SeatButton> ("seat" + id, parent);
		s.gameObject.AddComponent<Image> ();
		s.gameObject.AddComponent<Button> ();
		s.id = id;
		Kit.Txt ("nameText", s.transform, "Empty");
		Kit.Txt ("diamond_txt", s.transform, "-");
		// chipPosition (a Transform) is left to the engine's fill: a child of that name.
		Kit.Fill (Kit.Obj<BubbleChat> ("bubbleChat", s.transform, false));
		return Kit.Fill (s).gameObject;
	}

	/// <summary>
	/// PopupProfileGamePlay at the table (PopupGamePlay.p_profile): another seat's profile with the emoticons
	/// (ButtonEmoticon, ids 0..9) and the chips to send (ButtonSendChip), whose clicks reach the popup through
	/// SendMessageUpwards.
	/// </summary>
	public static PopupProfileGamePlay Profile (Transform parent)
	{
		var p = Kit.Obj<PopupProfileGamePlay> ("p_profile", parent, false);
		var emo = Kit.Obj<UIEmoticon> ("emoBox", p.transform);
		for (int i = 0; i < 10; i++)
			Kit.Set (Kit.Btn ("b_emo" + i, emo.transform).gameObject.AddComponent<ButtonEmoticon> (), "id", i);
		Kit.Set (emo, "content", emo.gameObject);
		Kit.Set (emo, "b_emo", emo.transform.GetChild (0).gameObject);
		var chips = Kit.Obj<Image> ("chipBox", p.transform);
		foreach (var n in new[] { 1000, 5000, 10000, 50000 })
			Kit.Set (Kit.Btn ("b_send" + n, chips.transform).gameObject.AddComponent<ButtonSendChip> (), "amount", n);
		Kit.Set (p, "imgChipBox", chips);
		return Kit.Fill (p);
	}

	/// <summary>PopupShopGamePlay (UIMenuSlider.p_shop, ChatRoom.shop): the lobby shop's tabs under the table's script.</summary>
	public static GameObject Shop (Transform parent)
	{
		var s = Kit.Obj<PopupShopGamePlay> ("p_shop", parent, false);
		s.buyChip = Popups.ShopChip (s.transform).gameObject;
		s.buyAccessory = Popups.ShopAccessory (s.transform).gameObject;
		s.history = Popups.History (s.transform).gameObject;
		return Kit.Fill (s).gameObject;
	}
}
