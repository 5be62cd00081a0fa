// Start, register, recover password, log in by e-mail and Facebook, auto-login, log out, connection
// lost and admin messages through the start program's scenes, and the error paths they rest on.
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
	/// <summary>
	/// Prefix of a popup's message line in the screen dump; each check appends the expected text
	/// and the closing quote.
	/// </summary>
	const string Popup = "detail_txt \"";

	/// <summary>
	/// Read on every use rather than stored, so after Relaunch it returns whichever server is
	/// current at that moment.
	/// </summary>
	static Server Srv { get { return Server.Instance; } }

	/// <summary>Closes the game and starts it again on the same server, keeping the saved login as a device keeps its PlayerPrefs.</summary>
	static void Relaunch ()
	{
		// The saved login is read before quitting, so the values restored afterwards are the ones
		// the earlier registration left behind.
		var saved = new[] { "username", "password", "loginmode" }.ToDictionary (k => k, k => PlayerPrefs.GetString (k));
		// The server is captured before quit and boot run, so the relaunched game reconnects to
		// the same accounts.
		var server = Srv;
		Run ("quit");
		App.Boot ();
		// Arguments evaluate left to right, so Server.Instance is set back to the captured server
		// before the client link for its host and port is registered.
		Sfs2X.Core.ClientLink.Register (server.Host, server.Port, Server.Instance = server);
		// Restored after the boot, so the next connection finds the saved credentials and logs in
		// by itself.
		foreach (var p in saved)
			PlayerPrefs.SetString (p.Key, p.Value);
	}

	[Fact]
	public void StartConnectsAndTheLoginButtonsWork ()
	{
		Run ("wait 2");
		Assert.Contains ("b_facebook [button]", Screen);
		Run ("click b_signIn");
		Assert.Contains ("i_email [input]", Screen);
		NoExceptions ();
	}

	[Fact]
	public void RegisterLogsTheNewPlayerIntoTheLobbyWithTheNewMemberReward ()
	{
		Register ("carol@example.com", "pw1");
		string s = Screen;
		Assert.Contains ("name_txt \"carol\"", s);
		Assert.Contains ("chip_txt \"50K\"", s);
		Assert.Contains ("message \"สมัครสมาชิกใหม่ ได้รับ 50000 ชิป\"", s);
		NoExceptions ();
	}

	[Fact]
	public void RecoverPasswordShowsTheResult ()
	{
		Register ("carol@example.com", "pw1");
		Logout ();
		Run ("click b_signIn", "click b_forgot_pass", "type lostPassInput carol@example.com", "click b_lostPass", "wait 1");
		Assert.Contains (Popup + "The password was sent to your email box\"", Screen);
		NoExceptions ();
	}

	[Fact]
	public void LoginWithEmailShowsProfileHeader ()
	{
		Register ("dave@example.com", "pw2");
		Logout ();
		Login ("dave@example.com", "pw2");
		string s = Screen;
		Assert.Contains ("name_txt \"dave\"", s);
		Assert.Contains ("chip_txt \"50K\"", s);
		Assert.Contains ("gold_txt \"0\"", s);
		Assert.Contains ("level_txt \"LV. 1\"", s);
		NoExceptions ();
	}

	[Fact]
	public void FacebookLoginAfterAnEmailLoginRegistersANewPlayerThenLogsInTheKnownOne ()
	{
		Register ("carol@example.com", "pw1");
		Logout ();
		Run ("click b_facebook", "wait 4");
		Assert.Contains ("name_txt \"Somchai\"", Screen);
		// Over the 50K reward of a plain registration, the first Facebook login adds 1000: 50000 +
		// 1000 = 51000, shown as 51K.
		Assert.Contains ("chip_txt \"51K\"", Screen); // new-member reward and the Facebook login reward, once
		Assert.Equal ("facebook", GameSetup.Data.Accounts.Last ().RegisterBy);
		Logout ();
		Run ("click b_facebook", "wait 4");
		// The second login is not a registration, so only the 1000 login reward is added: 51K
		// becomes 52K, and the account count stays at two.
		Assert.Contains ("chip_txt \"52K\"", Screen);
		Assert.Contains ("message \"ได้รับ 1000 ชิป\"", Screen);
		Assert.Equal (2, GameSetup.Data.Accounts.Count);
		NoExceptions ();
	}

	[Fact]
	public void SavedLoginLogsInAtTheNextConnection ()
	{
		Register ("erin@example.com", "pw3");
		Relaunch ();
		Run ("wait 3");
		Assert.Contains ("name_txt \"erin\"", Screen);
		Assert.Contains ("chip_txt \"50K\"", Screen);
		NoExceptions ();
	}

	[Fact]
	public void LogOutBySettingAndByBackBelowTheFirstLobbyPage ()
	{
		Register ("frank@example.com", "pw4");
		Logout ();
		Assert.Contains ("b_signIn [button]", Screen);
		Assert.DoesNotContain ("name_txt", Screen);
		Login ("frank@example.com", "pw4");
		// The first escape leaves the stake page for the currency page, and the second, pressed
		// below that first page, logs out.
		Run ("click b_chip", "key escape", "key escape", "wait 2");
		Assert.Contains ("b_signIn [button]", Screen);
		Assert.DoesNotContain ("name_txt", Screen);
		// After logging out, the server keeps no user for this client.
		Assert.Empty (Srv.Users);
		NoExceptions ();
	}

	[Fact]
	public void ConnectionLostShowsPopupAndLoginPageThenReconnects ()
	{
		Register ("gina@example.com", "pw5");
		// The only connected user is the one just registered, so dropping it cuts this client's
		// connection.
		Srv.Drop (Srv.Users.Single ());
		Run ("wait 1");
		Assert.Contains (Popup + "ถูกตัดจาก server หรือ การเชื่อมต่อล้มเหลว\"", Screen);
		Assert.Contains ("b_signIn [button]", Screen);
		Assert.DoesNotContain ("name_txt", Screen);
		Run ("click b_ok");
		Login ("gina@example.com", "pw5");
		Assert.Contains ("name_txt \"gina\"", Screen);
		NoExceptions ();
	}

	[Fact]
	public void AdminMessageShowsTheBannerForThreeSeconds ()
	{
		Register ("hank@example.com", "pw6");
		Run ("wait 5");
		var banner = GameObject.Find ("AdminMessenger").GetComponent<RectTransform> ();
		// The banner rests at y 100 while hidden and moves to 0 while it shows. Traced: shown 1.2
		// s after the message, still shown at 2.8 s, hidden again by 4.3 s.
		Assert.Equal (100, banner.anchoredPosition.y);
		Srv.AdminMessage ("Server restart at 02:00", Srv.Users);
		Run ("wait 1.2");
		Assert.Contains ("message \"Server restart at 02:00\"", Screen);
		Assert.Equal (0, banner.anchoredPosition.y);
		Run ("wait 1.6");
		Assert.Equal (0, banner.anchoredPosition.y);
		Run ("wait 1.5");
		Assert.Equal (100, banner.anchoredPosition.y);
		NoExceptions ();
	}

	[Fact]
	public void Errors_EmptyFieldsWrongPasswordTakenEmailAndUnknownAccountShowTheirPopups ()
	{
		// Pressing login with both fields empty gives the incomplete-data popup before any request
		// is sent.
		Run ("wait 2", "click b_signIn", "click b_login");
		Assert.Contains (Popup + "กรุณาใส่ข้อมูลให้ครบ\"", Screen);
		Run ("click b_ok", "type i_email nobody@example.com", "type i_password x", "click b_login", "wait 2");
		Assert.Contains (Popup + "Login name nobody@example.com is not recognized\"", Screen);
		Run ("click b_ok", "click b_signIn", "click b_signup", "type emailInput ivy@example.com", "click b_register");
		Assert.Contains (Popup + "กรุณาใส่ข้อมูลให้ครบ\"", Screen);
		Run ("click b_ok", "type passInput pw7", "click b_register", "wait 3");
		Logout ();
		Run ("click b_signIn", "type i_email ivy@example.com", "type i_password wrong", "click b_login", "wait 2");
		Assert.Contains (Popup + "Wrong password for ivy@example.com\"", Screen);
		Assert.DoesNotContain ("name_txt", Screen);
		Run ("click b_ok", "click b_signup", "type emailInput ivy@example.com", "type passInput other", "click b_register", "wait 2");
		Assert.Contains (Popup + "The e-mail ivy@example.com is already registered\"", Screen);
		Run ("click b_ok", "key escape", "click b_forgot_pass", "type lostPassInput nobody@example.com", "click b_lostPass", "wait 1");
		Assert.Contains (Popup + "No account is registered as nobody\"", Screen);
		// Only the registration that had both fields filled created an account. The unknown login,
		// the wrong password, the taken e-mail and the unknown recovery address added none.
		Assert.Single (GameSetup.Data.Accounts);
		NoExceptions ();
	}

	[Fact]
	public void SignupPages_EachVisitLogsInOnceAndBackBringsTheLoginPageBack ()
	{
		Register ("jack@example.com", "pw8"); // the register page once, then the lobby
		Logout ();
		// Every user in the Signup zone is counted, and the same collection is read again after
		// each step.
		var signup = Srv.Zones ["Signup"].Users;
		foreach (var page in new[] { "b_forgot_pass", "b_signup", "b_forgot_pass" }) {
			Run ("click b_signIn", "click " + page, "wait 1");
			// Opening either page puts exactly one user in the zone, even after an earlier visit
			// and a logout.
			Assert.Single (signup);
			Assert.DoesNotContain (Popup, Screen);
			Run ("key escape", "wait 1"); // the back key still works after a logout
			Assert.Contains ("i_email [input]", Screen);
			// Going back removes that user from the zone.
			Assert.Empty (signup);
			Run ("click b_back");
			Assert.Contains ("b_facebook [button]", Screen);
		}
		NoExceptions ();
	}

	[Fact]
	public void Errors_UnreachableServerShowsTheConnectionFailurePopup ()
	{
		// With the link removed, the client's connection attempt at start finds no server, and
		// this gives the connection-failure popup.
		Sfs2X.Core.ClientLink.Unregister (Srv.Host, Srv.Port);
		Run ("wait 2");
		Assert.Contains (Popup + "Connection failed: no server answers at 127.0.0.1:9933\"", Screen);
		NoExceptions ();
	}
}
