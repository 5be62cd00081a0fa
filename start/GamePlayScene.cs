// What the "GamePlay" scene file (the table) would hold, written as code: its objects, named as the scripts'
// fields and lookups name them, the references the Inspector would show where names alone would bind the wrong
// object, which objects start hidden, and the click wiring. The engine stand-in fills the remaining references.
using UnityEngine;
using UnityEngine.UI;
using brinenix;

static class GamePlayScene
{
	public static void Build ()
	{
		// GamePlayManager's seatManager and diamondManager: named as it would create them (SeatButton finds
		// "SeatManager" by name).
		Kit.Obj<GamePlayManager> ("GamePlayManager");
		Kit.Obj<SeatManager> ("SeatManager");
		Kit.Obj<DiaMondmanager> ("diamondManager");
		// SeatButton and the popups fade through MenuAnimationController.instance.
		Kit.Obj<MenuAnimationController> ("MenuAnimationController");
		var canvas = Kit.Obj ("Canvas").transform;

		// ---- the table (UIGamePlay): texts, pots, the five seats, the wheel and the ten diamonds ----
		var ui = Kit.Obj<UIGamePlay> ("UIGamePlay", canvas);
		var u = ui.transform;
		Kit.Btn ("b_leave_room", u, ui, "LeaveRoom");
		Kit.Obj<Image> ("imgBetChip", u).enabled = false;
		Kit.Obj<Image> ("chipJackpotTranform", u).enabled = false;
		Kit.Obj<ParticleSystem> ("ParticleJackpot", u);
		var seatGroup = Kit.Obj ("seatGroup", u).transform;
		ui.b_seat = new GameObject[5];
		for (int i = 0; i < 5; i++)
			ui.b_seat [i] = TablePrefabs.Seat (i, seatGroup);
		// SwapSeat (off until UIGamePlay.SwapSeat turns it on) moves the player's seat to the bottom centre one.
		ui.swapSeat = seatGroup.gameObject.AddComponent<SwapSeat> ();
		ui.swapSeat.target = ui.b_seat [2];
		ui.swapSeat.enabled = false;

		var wheel = Kit.Obj<RouletteObject> ("Roulette", u);
		wheel.gameObject.AddComponent<Rigidbody2D> ();
		Kit.Obj<BoxCollider2D> ("pointer", wheel.transform);
		Kit.Obj<SpriteRenderer> ("gemSelecter", wheel.transform);

		// Ids 0..9 in the order DiaMondmanager indexes them; a click calls OnDiamondClick.
		var row = Kit.Obj ("row", Kit.Obj ("Cards", u).transform).transform;
		ui.cards = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			var d = Kit.Obj<Diamond> ("card" + i, row);
			d.id = i;
			d.gameObject.AddComponent<Image> ().sprite = AssetManager.gamePlaySprite.GetSprite ("d" + i + ".png");
			d.gameObject.AddComponent<Button> ().onClick.AddPersistentListener (d, "OnDiamondClick");
			Kit.Obj<ParticleSystem> ("ptc_choose", d.transform);
			Kit.Obj<ParticleSystem> ("ptc_follow", d.transform, false);
			ui.cards [i] = d.gameObject;
		}
		ui.chipPlayer = TablePrefabs.Chip;
		ui.chipJackpot = TablePrefabs.ChipJackpot;
		Kit.Set (ui, "emoObject", TablePrefabs.Emotions);
		Kit.Fill (ui, 5);

		// ---- the round's animations (UIAnimation): fader, slide-ins, the winner's banner and fireworks ----
		var anim = Kit.Obj<UIAnimation> ("UIAnimation", canvas);
		var a = anim.transform;
		anim.imgJackpot = Kit.Obj<Image> ("imgJackpot", a).rectTransform;
		anim.imgNextTurn = Kit.Obj<Image> ("imgNextTurn", a).rectTransform;
		Kit.Obj<ParticleSystem> ("chipExplosion", a);
		var fw = Kit.Obj<Firework> ("fireWork", a, false);
		foreach (var n in new[] { "headParticle", "tailParticle", "explodeParticle", "tailExplode" })
			Kit.Obj<ParticleSystem> (n, fw.transform);
		var win = Kit.Obj<PlayerWin> ("imgCongreat", a, false);
		anim.imgPlayer = Kit.Obj<RawImage> ("imgPlayer", win.transform);
		anim.jackpot_txt = Kit.Txt ("jackpot_txt", win.transform);
		Kit.Fill (win);
		Kit.Fill (anim);

		// ---- popups: a seat's profile (PopupGamePlay), the menu's popups, the message popups ----
		var pg = Kit.Obj<PopupGamePlay> ("PopupGamePlay", canvas);
		pg.profile = TablePrefabs.Profile (pg.transform);
		pg.p_profile = pg.profile.gameObject;
		var menu = Kit.Obj<UIMenuSlider> ("UIMenuSlider", canvas);
		menu.p_shop = TablePrefabs.Shop (canvas);
		// The settings' b_problem and b_detail (which PopupSetting leaves to the scene) open the menu's popups.
		var setting = Popups.Setting (canvas).GetComponent<PopupSetting> ();
		setting.b_problem.onClick.AddPersistentListener (menu, "OpenProblem");
		setting.b_detail.onClick.AddPersistentListener (menu, "OpenInfo");
		menu.p_setting = setting.gameObject;
		menu.p_info = Popups.Info (canvas);
		menu.p_problem = Popups.Problem (canvas);
		menu.p_tranfer = Popups.Tranfer (canvas);
		menu.p_profile = pg.p_profile;
		// The menu's buttons: UIMenuSlider.Start wires each of them itself.
		Kit.Fill (menu);

		// ---- table chat (ChatRoom): its input builds the "name : text" line that GamePlayManager splits ----
		var chat = Kit.Obj<ChatRoom> ("ChatRoom", canvas);
		var c = chat.transform;
		chat.b_info = Kit.Btn ("b_chat", c);
		chat.menuSliderRect = menu.GetComponent<RectTransform> ();
		chat.shop = menu.p_shop;
		var chatInfo = Kit.Obj ("chatInfo", c, false).transform;
		chat.scrollPanel = Kit.Obj<ScrollRect> ("scrollPanel", chatInfo);
		chat.chatText = Kit.Txt ("chatText", chat.scrollPanel.transform);
		chat.chatMessage = Kit.Obj ("chatMessage", c, false);
		string[] quick = { "Hello", "Good luck", "Thanks" };
		for (int i = 0; i < quick.Length; i++) {
			var m = Kit.Obj<ButtonMessage> ("b_message" + i, chat.chatMessage.transform);
			m.gameObject.AddComponent<Image> ();
			m.gameObject.AddComponent<Button> ();
			m.message = quick [i];
			Kit.Fill (m);
		}
		Kit.Fill (chat);

		Popups.SPopups (canvas);
		Popups.Admin (canvas);
	}
}
