// What the first scene and the "login" scene files would hold, written as code: the login pages, the lobby's
// pages, header, footer and popups. Objects are named as the scripts' fields name them, so that the engine
// stand-in's Inspector fill binds the plain references; only what it would get wrong is set here.
using UnityEngine;
using UnityEngine.UI;

public static class LoginScene
{
	/// <summary>The first scene: ScenePreloader loads "login" after a second; MessengerHelper lives on.</summary>
	public static void Preload ()
	{
		Kit.Obj<ScenePreloader> ("ScenePreloader");
		Kit.Obj<MessengerHelper> ("MessengerHelper");
	}

	public static void Build ()
	{
		// UIManager starts first: Connecter's Start broadcasts what UIManager listens to.
		var ui = Kit.Obj<UIManager> ("UIManager");
		var anim = Kit.Obj<MenuAnimationController> ("MenuAnimationController");
		var canvas = Kit.Obj ("Canvas").transform;

		// ---- login pages (UILoginManager): main page, e-mail sign-in, register and lost password ----
		var login = Kit.Obj<UILoginManager> ("mode_login", canvas);
		var l = login.transform;
		var main = Kit.Obj ("p_login", l).transform;
		var logo = Kit.Obj<Image> ("logo", main);
		var fb = Kit.Btn ("b_facebook", main);
		var signIn = Kit.Btn ("b_signIn", main);
		var page = Kit.Fill (Kit.Obj<WELDENIALogin> ("p_signIn", l, false));
		var signup = Kit.Obj<WELDENIARegister> ("signupObject", l, false);
		var reg = Kit.Obj ("p_register", signup.transform, false).transform;
		Kit.Input ("emailInput", reg);
		Kit.Input ("passInput", reg);
		Kit.Btn ("b_register", reg);
		var lost = Kit.Obj<WELDENIALostPassword> ("p_forgot_pass", signup.transform, false);
		Kit.Input ("lostPassInput", lost.transform);
		Kit.Btn ("b_lostPass", lost.transform);
		Kit.Fill (signup);
		login.mainObject = login.gameObject;
		login.b_back = Kit.Btn ("b_back", l, active: false);

		// ---- the lobby (UIMainLobbyManager): currency, stake and room list pages ----
		var lobby = Kit.Obj<UIMainLobbyManager> ("UI_main_Lobby", canvas, false);
		var lb = lobby.transform;
		lobby.b_back = Kit.Btn ("b_back", lb);
		Kit.Btn ("b_diamond", lb);

		var cur = Kit.Obj<PageBetAndCurrency> ("mode_currency", lb, false);
		var logoCurrency = Kit.Obj<Image> ("logoCurrency", cur.transform);
		cur.b_chip = Kit.Btn ("b_chip", cur.transform);
		cur.b_gold = Kit.Btn ("b_gold", cur.transform);
		Kit.Txt ("currentOnline", cur.transform);
		cur.CurrencyMode = cur.gameObject;

		var bet = Kit.Obj<PopupBetMode> ("mode_bet", lb, false);
		var bt = bet.transform;
		Kit.Set (bet, "buttonRate", Prefabs.ButtonBet);
		Kit.Fill (bet);
		foreach (var n in new[] { "b_100", "b_1000", "b_10000", "b_100000" })
			Kit.Btn (n, bt);
		var change = bet.gameObject.AddComponent<ImageChangeBet> ();
		change.imgLine = new[] { Kit.Obj<Image> ("imgLine", bt) };
		change.imgChip = new[] { Kit.Obj<Image> ("imgChip", bt) };
		Kit.Fill (change);
		cur.BetMode = bet.gameObject;

		var rooms = Kit.Obj<UIRoomList> ("mode_lobby", lb, false);
		var rt = rooms.transform;
		var scroll = Kit.Obj<ScrollRect> ("scrollRoom", rt);
		// RoomList clears `content` and parents its rows to itself: the same object (its scroll content).
		var list = Kit.Obj<RoomList> ("RoomList", scroll.transform);
		list.b_room = Prefabs.ButtonRoom;
		list.content = list.gameObject;
		list.mainContent = scroll.GetComponent<RectTransform> ();
		list.bgContent = list.GetComponent<RectTransform> ();
		list.scrollRect = scroll;
		list.search_txt = Kit.Input ("search_txt", rt);
		list.b_search = Kit.Btn ("b_search", rt);
		Kit.Fill (list);
		rooms.CreateRoomobj = Kit.Fill (Kit.Obj<CreateRoom> ("p_createRoom", rt, false)).gameObject;
		Kit.Fill (rooms);

		// ---- header (Profile) and footer (Footer and the popups' buttons), outside the lobby: popups keep them ----
		Kit.Fill (Kit.Obj<Profile> ("mode_profile", canvas, false));
		var footer = Kit.Fill (Kit.Obj<Footer> ("footer", canvas, false), 10);
		foreach (var n in new[] { "b_shop", "b_mail", "b_friens", "b_ranking", "b_activity", "b_howto", "b_setting" })
			Kit.Btn (n, footer.transform);

		// ---- PopupManager's popups (named as its fields); problem and info open over the others ----
		var pm = Kit.Obj<PopupManager> ("PopupManager", canvas);
		var p = pm.transform;
		Popups.Profile (p);
		Popups.Shop (p);
		var setting = Popups.Setting (p).GetComponent<PopupSetting> ();
		Popups.Friends (p);
		Popups.Ranking (p);
		Popups.Activity (p);
		Popups.Mail (p);
		Popups.Howto (p);
		Popups.ProfileFriend (p);
		Popups.Tranfer (p);
		Popups.Problem (p);
		Popups.Info (p);
		pm.b_info = setting.b_detail;

		Popups.SPopups (canvas);
		Popups.Admin (canvas);

		// ---- references across the scene that names alone would get wrong ----
		ui.mode_Currency = cur.gameObject;
		ui.mode_Lobby = rooms.gameObject;
		anim.logo = logo;
		anim.logoCurrency = logoCurrency;
		anim.b_facebook = fb;
		anim.b_weldenia = signIn;
		anim.iconFacebook = fb.image;
		anim.iconWeldenia = signIn.image;
		anim.textFacebook = Kit.Txt ("textFacebook", fb.transform);
		anim.textWeldenia = Kit.Txt ("textWeldenia", signIn.transform);
		anim.b_chip = cur.b_chip;
		anim.b_gold = cur.b_gold;
		anim.login_weldenia = page.gameObject;
		anim.register_weldenia = reg.gameObject;
		anim.lost_password = lost.gameObject;

		Kit.Obj<Connecter> ("Connecter");
	}
}
