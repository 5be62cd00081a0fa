// The lobby's popups and the table menu's (profile, ranking, friends, mail, shop, history, items,
// transfer, problem, info, activities, settings, share, device id), then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using System.Net;
using GameServer;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests : GameTest
{
	/// <summary>alice (id 1001) and bob (id 1002) registered through the register page; bob is in the lobby.</summary>
	static void AliceAndBob ()
	{
		// The register order fixes the ids: the first account gets 1001 and the second 1002, which
		// the transfer and profile checks type and expect.
		Register ("alice@example.com", "secret1");
		Logout ();
		Register ("bob@example.com", "secret2");
	}

	/// <summary>The store reports the pack paid (the Soomla stand-in's test-only call); its popup is closed.</summary>
	static void Paid (string productId)
	{
		// Marks the pack as paid, as a completed store purchase would.
		SoomlaStore.ReportPurchase (productId);
		Run ("wait 1", "click b_ok");
	}

	/// <summary>What the game logged (Debug.Log, Application.OpenURL) while the commands ran.</summary>
	static string Logged (params string[] lines)
	{
		// Console.Error is swapped only while the commands run and restored in finally, even if
		// one throws, so output from other steps stays out of the result.
		var was = Console.Error;
		var log = new StringWriter ();
		Console.SetError (log);
		try {
			Run (lines);
		} finally {
			Console.SetError (was);
		}
		return log.ToString ();
	}

	static int Count (string what)
	{
		// Splitting on a substring gives one piece more than its occurrences. For example, "aXbXc"
		// split on "X" gives 3 pieces, which is 2 rows.
		return Screen.Split (new[] { what }, StringSplitOptions.None).Length - 1;
	}

	/// <summary>bob finds alice in the "everyone" ranking, adds her as a friend from her profile and closes them.</summary>
	static void BobAddsAlice ()
	{
		Run ("click b_ranking", "wait 1", "click b_rankAll", "wait 1", "click alice", "wait 1", "click b_addfriend", "wait 1",
			"click b_ok", "click b_close", "click b_close");
	}

	/// <summary>In the open transfer popup: search the id, type the chips and ask to transfer.</summary>
	static void Transfer (string id, string chips)
	{
		Run ("type input_search_id " + id, "click b_search_id", "wait 1", "type input_chip " + chips, "click b_tranfer_chip", "wait 1");
	}

	static void AtTable ()
	{
		// A 500-chip stake in the chip currency, then a new room, which seats the player at its
		// table.
		Run ("click b_chip", "click 500", "click b_create_Room", "type nameroom_txt Table", "click b_create", "wait 3");
	}

	/// <summary>The server stand-in's wheel always stops on gem 3.</summary>
	class Gem3 : System.Random
	{
		/// <summary>
		/// Only this overload is overridden, and it returns 3 for any max above 3. For a max of 3
		/// it returns 0, for 2 it returns 1, and for 1 it returns 0.
		/// </summary>
		public override int Next (int max) { return 3 % max; }
	}

	[Fact]
	public void OwnProfileShowsWinRateAndBestWin ()
	{
		// The wheel's random source is shared and static, so it is swapped only around the round
		// and restored in finally for the tests after this one.
		var rnd = TableExtension.Rnd;
		TableExtension.Rnd = new Gem3 ();
		try {
			Register ("alice@example.com", "secret1");
			AtTable ();
			// The bet is placed on card3, the gem the fixed wheel stops on, so the single round is
			// won and the win rate shows 100.
			Run ("click card3", "wait 40", "click b_lobby", "wait 3", "click b_profile", "wait 1");
		} finally {
			TableExtension.Rnd = rnd;
		}
		Assert.Contains ("win_txt \"100\"", Screen);
		Assert.Contains ("mostchip_txt \"475\"", Screen);
		Assert.Contains ("user_id \"ID : 1001\"", Screen);
		NoExceptions ();
	}

	[Fact]
	public void AnotherPlayersProfileAndAddFriend ()
	{
		AliceAndBob ();
		Run ("click b_ranking", "wait 1", "click b_rankAll", "wait 1", "click alice", "wait 1");
		Assert.Contains ("user_id_txt \"ID : 1001\"", Screen);
		Assert.Contains ("chip_txt \"50,000\"", Screen);
		Run ("click b_addfriend", "wait 1");
		Assert.Contains ("คุณได้เพิ่ม alice เป็นเพื่อนแล้ว", Screen);
		Assert.DoesNotContain ("b_addfriend", Screen);
		var buddy = SmartFoxConnection.Connection.BuddyManager.BuddyList [0];
		// The first buddy's avatar variable carries the avatar of the first registered account.
		Assert.Equal (GameSetup.Data.Accounts [0].Avatar, buddy.GetVariable ("$avatar").GetStringValue ());
		NoExceptions ();
	}

	[Fact]
	public void RankingOfFriendsAndOfEveryone ()
	{
		AliceAndBob ();
		Run ("click b_ranking", "wait 1");
		// The friends ranking shows one row, the player's own, and the other account is absent
		// until everyone is shown.
		Assert.Equal (1, Count ("ButtonRanking(Clone)"));
		Assert.DoesNotContain ("alice", Screen);
		Run ("click b_rankAll", "wait 1");
		Assert.Equal (2, Count ("ButtonRanking(Clone)"));
		Assert.Contains ("name_txt \"alice\"", Screen);
		NoExceptions ();
	}

	[Fact]
	public void FriendsListsBuddiesAndInvites ()
	{
		AliceAndBob ();
		BobAddsAlice ();
		Run ("click b_friens", "wait 1");
		Assert.Contains ("ButtonFriend(Clone)\n          name_txt \"alice\"", Screen);
		Run ("click b_close");
		Logout ();
		Run ("click b_facebook", "wait 4", "click b_friens", "wait 1"); // Somchai, whose dialog picks 100000000000002
		Assert.Contains ("would invite 100000000000002", Logged ("click b_invite", "wait 1"));
		Run ("click b_close");
		Logout ();
		// A temporary settings file makes the next Facebook login a second user. The original
		// setting is restored and the file deleted in finally.
		string was = Facebook.Unity.FB.SettingsFile, friend = Path.GetTempFileName ();
		File.WriteAllText (friend, "{ \"fbuid\": \"100000000000002\", \"first_name\": \"Mali\" }");
		try {
			Facebook.Unity.FB.SettingsFile = friend;
			Run ("click b_facebook", "wait 4");
			Logout ();
		} finally {
			Facebook.Unity.FB.SettingsFile = was;
			File.Delete (friend);
		}
		// Only after that user has logged in does the friends popup's invite list show it.
		Run ("click b_facebook", "wait 4", "click b_friens", "wait 1", "click b_invite_list", "wait 1");
		Assert.Contains ("name_txt \"Mali\"", Screen);
		Assert.Contains ("amount_txt \"500\"", Screen);
		NoExceptions ();
	}

	[Fact]
	public void MailOfFriendsAndTransfersBothWays ()
	{
		AliceAndBob ();
		BobAddsAlice ();
		Run ("click b_profile", "click b_tranfer", "wait 1");
		Transfer ("1001", "1000");
		Run ("click b_ok", "wait 1", "click b_ok", "click b_close", "click b_mail", "wait 1");
		Assert.Contains ("คุณได้เป็นเพื่อนกับ alice", Screen);
		Assert.Contains ("โอนชิป ID 1001 จำนวน 1K ชิป", Screen);
		Run ("click b_close");
		Logout ();
		Login ("alice@example.com", "secret1");
		Run ("click b_mail", "wait 1");
		Assert.Contains ("คุณได้เป็นเพื่อนกับ bob", Screen);
		Assert.Contains ("รับชิป ID 1002 จำนวน 1K ชิป", Screen);
		NoExceptions ();
	}

	[Fact]
	public void PurchaseLeftUnpaidCreditsNothing ()
	{
		Register ("alice@example.com", "secret1");
		Run ("click b_shop", "wait 1", "click chip_600000");
		Assert.Contains ("ต้องการซื้อชิปจำนวน 600,000 ชิป ?", Screen);
		// No payment is reported to the store, so the chips on screen and in the account stay at
		// the registration's 50000.
		Run ("click b_ok", "wait 2");
		Assert.Contains ("chip_txt \"50K\"", Screen);
		Assert.DoesNotContain ("okPopup", Screen);
		Assert.Equal (50000, GameSetup.Data.Accounts [0].Chip);
		NoExceptions ();
	}

	[Fact]
	public void PaidPurchaseCreditsOnce ()
	{
		Register ("alice@example.com", "secret1");
		Run ("click b_shop", "wait 1", "click gold_3000", "click b_ok", "wait 1");
		// The payment is reported after the confirmation, and the balance is credited only then.
		SoomlaStore.ReportPurchase ("gold_3k");
		Run ("wait 2");
		Assert.Contains ("คุณได้ซื้อเหรียญจำนวน 3,000 เหรียญ", Screen);
		Assert.Contains ("gold_txt \"3K\"", Screen);
		Assert.Equal (3000, GameSetup.Data.Accounts [0].Gold);
		NoExceptions ();
	}

	[Fact]
	public void PurchaseHistoryListsEachPurchase ()
	{
		Register ("alice@example.com", "secret1");
		Paid ("chip_600k");
		Paid ("gold_3k");
		Run ("click b_shop", "wait 1", "click b_history", "wait 1");
		Assert.Equal (2, Count ("ButtonHistory(Clone)"));
		Assert.Contains ("ได้ซื้อชิปจำนวน 600K ชิป", Screen);
		Assert.Contains ("ได้ซื้อเหรียญจำนวน 3K เหรียญ", Screen);
		// Closing a history row by its text removes that purchase from the stored data, not only
		// from the screen.
		Run ("click b_close ได้ซื้อชิปจำนวน 600K ชิป", "wait 1");
		Assert.Equal (1, Count ("ButtonHistory(Clone)"));
		Assert.DoesNotContain ("600K", Screen);
		Assert.Equal (1, GameSetup.Data.Purchases.Single ().IsGold); // the gold one stays
		NoExceptions ();
	}

	[Fact]
	public void AccessoryBoughtShowsAsOwnItemAndIsUsed ()
	{
		Register ("alice@example.com", "secret1");
		Run ("click b_shop", "wait 1", "click b_access", "wait 1");
		Assert.Equal (3, Count ("ButtonAccessory(Clone)"));
		// The 50,000-chip accessory uses the whole registration balance, leaving 0.
		Run ("click 50,000 ชิป", "click b_ok", "wait 1");
		Assert.Contains ("chip_txt \"0\"", Screen);
		// Gold is bought so that the second accessory, priced in gold, can be paid for.
		Paid ("gold_3k");
		Run ("click b_access", "wait 1", "click 500 เหรียญ", "click b_ok", "wait 1", "click b_close", "click b_profile", "wait 1");
		Assert.Equal (2, Count ("Item(Clone)"));
		var slot = GameObject.Find ("slot0").transform; // an item stands on its slot
		// Unity's Vector3 == compares within a small tolerance, so this checks that the item sits
		// on its slot, not that the floats are bit-equal.
		Assert.True (slot.position == slot.GetComponentInChildren<Item> ().transform.position);
		Run ("click Item(Clone) 6 วัน"); // the first row's: the crown
		Assert.Contains ("ต้องการใช้งานหรือไม่", Screen);
		Run ("click b_ok", "wait 1");
		// Using the crown sets it as the account's item in use and costs nothing, so the chips
		// stay at 0.
		Assert.Equal (1, GameSetup.Data.Accounts [0].ItemInUse);
		Assert.Equal (0, GameSetup.Data.Accounts [0].Chip);
		NoExceptions ();
	}

	[Fact]
	public void TransferMovesBalancesAndNotifies ()
	{
		AliceAndBob ();
		var http = new HttpListener ();
		http.Prefixes.Add ("http://127.0.0.1:18977/notify/");
		http.Start ();
		// The listener waits for a request before the transfer starts, so the game's notification
		// is caught. The continuation reads the body and closes the response.
		var got = http.GetContextAsync ().ContinueWith (t => {
			string body = new StreamReader (t.Result.Request.InputStream).ReadToEnd ();
			t.Result.Response.Close ();
			return body;
		});
		WebService.instance.notificationUrl = "http://127.0.0.1:18977/notify/";
		Run ("click b_profile", "click b_tranfer", "wait 1");
		Transfer ("1001", "1000");
		Assert.Contains ("name_txt \"alice\"", Screen);
		// The fee is 1% of the amount: 1000 → 10.
		Assert.Contains ("ค่าธรรมเนียม :  10ชิป", Screen);
		Run ("click b_ok", "wait 1");
		Assert.Contains ("โอนสำเร็จ", Screen);
		// 50000 − 1000 − 10 = 48990, shown as 48.99K.
		Assert.Contains ("chip_txt \"48.99K\"", Screen);
		// The notification is sent off the test's thread, so it gets up to ten seconds to arrive.
		Assert.True (got.Wait (10000));
		Assert.Equal ("user_id=1001&type=1&amount=1000", got.Result);
		http.Stop ();
		Run ("click b_ok", "click b_close");
		Logout ();
		Login ("alice@example.com", "secret1");
		// The receiver gets the full amount without the fee: 50000 + 1000 = 51000.
		Assert.Contains ("chip_txt \"51K\"", Screen);
		NoExceptions ();
	}

	[Fact]
	public void ProblemReportNeedsText ()
	{
		Register ("alice@example.com", "secret1");
		// Sending with an empty text gives a popup instead of a report.
		Run ("click b_setting", "click b_problem", "wait 1", "click b_send", "wait 1");
		Assert.Contains ("กรุณพิมพ์ข้อความแจ้งปัญหาและติชม", Screen);
		Run ("click b_ok", "type input_txt The wheel froze", "click b_send", "wait 1");
		Assert.DoesNotContain ("p_problem", Screen);
		// Each stored report is the sender's id, then the text in single quotes.
		Assert.Contains ("1001: 'The wheel froze'", GameSetup.Data.Problems);
		NoExceptions ();
	}

	[Fact]
	public void InfoShowsAboutTexts ()
	{
		Register ("alice@example.com", "secret1");
		Run ("click b_setting", "click b_detail", "wait 1");
		Assert.Contains ("info_game \"Brinenix Diamond Roulette", Screen);
		Assert.Contains ("info_dev \"Brinenix game team.", Screen);
		NoExceptions ();
	}

	[Fact]
	public void ActivitiesAndTheirDetail ()
	{
		Register ("alice@example.com", "secret1");
		Run ("click b_activity", "wait 1");
		Assert.Equal (2, Count ("ButtonActivity(Clone)"));
		Assert.Contains ("detail_txt \"Weekend jackpot: double share reward\"", Screen);
		Run ("click ButtonActivity(Clone)", "wait 1");
		Assert.Contains ("activityDetail\n        rawImg", Screen);
		NoExceptions ();
	}

	[Fact]
	public void SettingsKeepVolumeAndOpenRating ()
	{
		Register ("alice@example.com", "secret1");
		Run ("click b_setting", "wait 1");
		Assert.Contains ("name_txt \"alice\"", Screen);
		// The slider's value survives closing and reopening the popup, and the sound manager keeps
		// it as the volume preference.
		Run ("type sound 0.25", "click b_close", "click b_setting", "wait 1");
		Assert.Contains ("sound [slider] 0.25", Screen);
		Assert.Equal (0.25f, SoundManager.Instance.GetVolumePreference ());
		Assert.Contains ("Application.OpenURL: market://details?id=com.weldenia.diamondplus", Logged ("click b_rating"));
		NoExceptions ();
	}

	[Fact]
	public void TableMenuSharesOnFacebook ()
	{
		Register ("alice@example.com", "secret1");
		AtTable ();
		Assert.Contains ("Facebook stand-in: would share", Logged ("click b_shareFB", "wait 3"));
		// Once the share has run, the share-dialog flag is back to false.
		Assert.False (FacebookEx.Instance.isShareDialog);
		NoExceptions ();
	}

	[Fact]
	public void DeviceIdSentAfterLogin ()
	{
		Register ("alice@example.com", "secret1");
		Run ("wait 3");
		Assert.Equal (SystemInfo.deviceUniqueIdentifier, GameSetup.Data.Accounts [0].DeviceId);
		NoExceptions ();
	}

	[Fact]
	public void TransferChecksIdAmountBalanceAndFee ()
	{
		AliceAndBob ();
		// Transferring without a search first is refused before any amount check.
		Run ("click b_profile", "click b_tranfer", "wait 1", "type input_chip 100", "click b_tranfer_chip");
		Assert.Contains ("กรุณาค้นหาไอดีที่จะโอน", Screen);
		Run ("click b_ok");
		Run ("type input_search_id 9999", "click b_search_id", "wait 1");
		Assert.Contains ("ไม่พบผู้เล่น", Screen);
		Run ("click b_ok");
		// An amount of 0 counts as no amount.
		Transfer ("1001", "0");
		Assert.Contains ("กรุณาใส่จำนวนเงินที่จะโอน", Screen);
		Run ("click b_ok");
		Transfer ("1001", "50001");
		Assert.Contains ("ไม่สามารถโอนชิปที่มากกว่าจำนวนที่มีอยู่ได้", Screen);
		// 49,600 is within the balance, not with its fee of 496.
		Run ("click b_ok");
		Transfer ("1001", "49600");
		Run ("click b_ok", "wait 1");
		Assert.Contains ("ไม่สามารถโอนชิปที่มากกว่าจำนวนที่มีอยู่ได้", Screen);
		// Another id typed after a search, here the own one, is not the one searched.
		Run ("click b_ok", "type input_search_id 1002", "type input_chip 100", "click b_tranfer_chip");
		Assert.Contains ("กรุณาค้นหาไอดีที่จะโอน", Screen);
		Assert.Contains ("chip_txt \"50K\"", Screen);
		Run ("click b_ok");
		// 49500 plus its 1% fee of 495 is 49995, within 50000, leaving 5.
		Transfer ("1001", "49500");
		Run ("click b_ok", "wait 1");
		Assert.Contains ("chip_txt \"5\"", Screen);
		// The second registered account is the sender.
		Assert.Equal (5, GameSetup.Data.Accounts [1].Chip);
		NoExceptions ();
	}

	[Fact]
	public void TableMenuPopupsGetTheirReplies ()
	{
		AliceAndBob ();
		Paid ("chip_600k");
		AtTable ();
		Run ("click b_info", "wait 1");
		Assert.Contains ("info_game \"Brinenix Diamond Roulette", Screen);
		Run ("click b_close", "click b_shop", "wait 1", "click b_history", "wait 1");
		Assert.Contains ("ได้ซื้อชิปจำนวน 600K ชิป", Screen);
		Run ("click b_access", "wait 1", "click 200,000 ชิป", "click b_ok", "wait 1", "click b_close", "click b_tranfer", "wait 1");
		// The transfer popup's balance reflects the accessory bought at the table.
		Assert.Contains ("currency_txt \"449.5K\"", Screen);
		Transfer ("1001", "10000");
		Run ("click b_ok", "wait 1");
		Assert.Contains ("โอนสำเร็จ", Screen);
		// 449500 − 10000 − 100 fee = 439400, shown as 439.4K, and the lobby and the stored account
		// agree.
		Assert.Contains ("currency_txt \"439.4K\"", Screen);
		Run ("click b_ok", "click b_close", "click b_lobby", "wait 3");
		Assert.Contains ("chip_txt \"439.4K\"", Screen);
		Assert.Equal (439400, GameSetup.Data.Accounts [1].Chip);
		NoExceptions ();
	}

	[Fact]
	public void DeletingMailRowsRemovesThem ()
	{
		AliceAndBob ();
		BobAddsAlice ();
		Run ("click b_profile", "click b_tranfer", "wait 1");
		Transfer ("1001", "1000");
		Run ("click b_ok", "wait 1", "click b_ok", "click b_close", "click b_mail", "wait 1");
		// Two rows: the friendship and the transfer.
		Assert.Equal (2, Count ("ButtonMail(Clone)"));
		Run ("click b_close คุณได้เป็นเพื่อนกับ alice", "wait 1");
		Assert.Equal (1, Count ("ButtonMail(Clone)"));
		// Reopening the popup checks that deleted rows stay deleted.
		Run ("click b_close โอนชิป ID 1001 จำนวน 1K ชิป", "wait 1", "click b_close", "click b_mail", "wait 1");
		Assert.Equal (0, Count ("ButtonMail(Clone)"));
		NoExceptions ();
	}

	[Fact]
	public void RankingIsSortedByLevel ()
	{
		AliceAndBob ();
		Paid ("chip_2000k");
		Run ("click b_ranking", "wait 1", "click b_rankAll", "wait 1");
		var s = Screen;
		// After the paid pack, the second account shows level 2 and ranks first, ahead of the
		// level 1 account.
		Assert.Contains ("name_txt \"bob\"\n          level_txt \"เลเวล 2\"\n          rank_txt \"1\"", s);
		Assert.Contains ("name_txt \"alice\"\n          level_txt \"เลเวล 1\"\n          rank_txt \"2\"", s);
		NoExceptions ();
	}
}
