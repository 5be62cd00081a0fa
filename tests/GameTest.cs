// The tests' harness: one game a test, booted in this process through the start program (App), driven by the
// player's commands. The game keeps static singletons, so the tests run one at a time.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class GameTest
{
	protected GameTest ()
	{
		App.Boot ();
	}

	/// <summary>Runs the player's commands, one a line, and returns what they printed.</summary>
	protected static string Run (params string[] lines)
	{
		return string.Concat (lines.Select (App.Run));
	}

	protected static string Screen { get { return App.Show (); } }

	/// <summary>Registers an e-mail account through the register page; the game then logs it in (lobby).</summary>
	protected static void Register (string email, string password)
	{
		Run ("wait 2", "click b_signIn", "click b_signup", "type emailInput " + email, "type passInput " + password,
			"click b_register", "wait 3");
	}

	/// <summary>Logs out through the setting popup, back to the login page.</summary>
	protected static void Logout ()
	{
		Run ("click b_setting", "click b_logout", "wait 3");
	}

	/// <summary>Logs in with e-mail and password from the login page.</summary>
	protected static void Login (string email, string password)
	{
		Run ("click b_signIn", "type i_email " + email, "type i_password " + password, "click b_login", "wait 3");
	}

	/// <summary>Nothing was thrown in the game's scripts or in the server stand-in's extensions.</summary>
	protected static void NoExceptions ()
	{
		Assert.Empty (Engine.Exceptions.Select (e => e.ToString ()));
		Assert.Empty (GameServer.Server.Instance.Errors.Select (e => e.ToString ()));
	}
}
