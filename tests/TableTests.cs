// The table (a seat, a round, sitting out and in, chat, emoticons, chips, leaving), then the rules of a round.
using System;
using System.Collections.Generic;
using GameServer;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;
using Xunit;

/// <summary>A second player: a raw SmartFox client of an account put into the server stand-in's tables, logged in to the game zone.</summary>
public sealed class Bob
{
	public readonly SmartFox Sfs = new SmartFox ();
	/// <summary>The extension replies it got: "cmd" and the dump of its fields.</summary>
	public readonly List<string> Got = new List<string> ();
	public Room Room;
	readonly Account acc;

	/// <summary>An account that has logged in before (no new-member reward), its login name name@example.com, password "pw".</summary>
	public static Account Account (string name, int chips, int gold = 0)
	{
		var a = new Account { Id = GameSetup.Data.NewAccountId (), Email = name + "@example.com", Password = "pw", DisplayName = name, Chip = chips,
			Gold = gold, LoggedInBefore = true, ItemInUse = -1, Avatar = "", Fbuid = "" };
		GameSetup.Data.Accounts.Add (a);
		return a;
	}

	public Bob (string name = "bob", int chips = 20000)
	{
		acc = Account (name, chips);
		Sfs.AddEventListener (SFSEvent.EXTENSION_RESPONSE, e => Got.Add (e.Params ["cmd"] + " " + ((ISFSObject)e.Params ["params"]).GetDump ()));
		Sfs.AddEventListener (SFSEvent.ROOM_JOIN, e => Room = (Room)e.Params ["room"]);
		Sfs.Connect (new ConfigData { Host = "127.0.0.1", Port = 9933, Zone = "Roullete" });
		Send (new LoginRequest (acc.Email, "pw", "Roullete"));
	}

	public void Send (IRequest r)
	{
		Sfs.Send (r);
		Sfs.ProcessEvents ();
	}

	/// <summary>Creates a table with the variables Connecter gives one, in the group of that currency and stake.</summary>
	public void Create (string name, string currency = "CHIP", int bet = 500, int jackpot = 0)
	{
		var vars = new List<RoomVariable> { new SFSRoomVariable ("gameStarted", false), new SFSRoomVariable ("currency", currency),
			new SFSRoomVariable ("jackpot", jackpot), new SFSRoomVariable ("bet", bet), new SFSRoomVariable ("currentBet", 0),
			new SFSRoomVariable ("currentJackpot", 0), new SFSRoomVariable ("correct", -1), new SFSRoomVariable ("players", 0) };
		Send (new CreateRoomRequest (new RoomSettings (name) { GroupId = currency + bet, IsGame = true, MaxUsers = 50, Variables = vars,
			Extension = new Sfs2X.Requests.RoomExtension ("__lib__", "brinenix.RoomExtension") }));
	}

	/// <summary>Joins the room and takes a seat: REQUEST_SEAT with a Seat, as GamePlayManager sends it; an item in use is one it owns.</summary>
	public void Sit (int roomId, int item = 0)
	{
		if (item > 0)
			GameSetup.Data.Items.Add (new OwnedItem { UserId = acc.Id, ItemId = item, Url = "http://127.0.0.1:1/" + acc.DisplayName + ".png", Days = 7, Time = GameData.Now () });
		Send (new JoinRoomRequest (roomId));
		var o = new SFSObject ();
		o.PutClass ("seat", new brinenix.Seat { display_name = acc.DisplayName, amount = acc.Chip, level = 1, user_id = acc.Id, avatar = "", item_id = item });
		Send (new ExtensionRequest ("REQUEST_SEAT", o, Room));
	}

	public void Var (string name, object value) { Send (new SetUserVariablesRequest (new List<UserVariable> { new SFSUserVariable (name, value) })); }
}

public class TableTests : GameTest
{
	/// <summary>Lets the game run in half seconds, Bob's client taking its events too, until the screen shows the text.</summary>
	internal static void Until (string text, Bob bob = null, double most = 45)
	{
		for (double t = 0; t < most && !Screen.Contains (text); t += 0.5) {
			Run ("wait 0.5");
			if (bob != null)
				bob.Sfs.ProcessEvents ();
		}
		Assert.Contains (text, Screen);
	}

	/// <summary>alice registers (50K chips), chooses chips and the 500 stake and creates her table, room 1: she sits at seat0.</summary>
	static void AtTable ()
	{
		Register ("alice@example.com", "secret1");
		Run ("click b_chip", "click 500", "click b_create_Room", "type nameroom_txt Alice", "click b_create", "wait 2");
	}

	/// <summary>What seat i shows.</summary>
	static string Seat (int i)
	{
		var s = Screen;
		int a = s.IndexOf ("      seat" + i + " ");
		return s.Substring (a, s.IndexOf ("    Cards", a) - a).Split ("      seat" + (i + 1) + " ") [0];
	}

	/// <summary>The gem the next spin stops at: the server's random source gets a new seed, and Spin draws its gem first.</summary>
	internal static int NextSpin (int seed)
	{
		TableExtension.Rnd = new Random (seed);
		return new Random (seed).Next (10);
	}

	[Fact]
	public void TakeSeatShowsNameAndBalance ()
	{
		AtTable ();
		Assert.Contains ("nameText \"alice\"", Seat (0));
		Assert.Contains ("currency_txt \"50K\"", Seat (0));
		new Bob ().Sit (1);
		Run ("wait 0.5");
		Assert.Contains ("nameText \"bob\"", Seat (1));
		Assert.Contains ("currency_txt \"20K\"", Seat (1));
		// Two players in items sit at once: each seat takes the item image that was asked for it.
		new Bob ("carol").Sit (1, 2);
		new Bob ("dan").Sit (1, 3);
		Run ("wait 1");
		Assert.Equal ("http://127.0.0.1:1/carol.png", UnityEngine.GameObject.Find ("seat2").GetComponent<SeatButton> ().itemURL);
		Assert.Equal ("http://127.0.0.1:1/dan.png", UnityEngine.GameObject.Find ("seat3").GetComponent<SeatButton> ().itemURL);
		NoExceptions ();
	}

	[Fact]
	public void RoundTakesBetAndPaysTheClickedDiamond ()
	{
		AtTable ();
		int gem = NextSpin (5);
		Until ("time_txt \"14\"");
		Assert.Contains ("currency_txt \"49.5K\"", Seat (0));
		Run ("click card" + gem);
		Until ("gemHolder <d" + gem + ".png>");
		Until ("imgCongreat");
		Assert.Contains ("jackpot_txt \"475\"", Screen); // the pot of 500 less 5%
		Assert.Contains ("currency_txt \"49.97K\"", Seat (0));
		Until ("message \"คุณ alice ได้รับรางวัล 475 ชิป\"");
		Until ("time_txt \"15\""); // the next round takes the stake again
		Assert.Contains ("currency_txt \"49.47K\"", Seat (0));
		Assert.Contains (GameSetup.Data.Records, r => r.IsWin == 1 && r.Bet == 475);
		NoExceptions ();
	}

	[Fact]
	public void SitOutAndSitInAnotherSeat ()
	{
		AtTable ();
		Run ("click b_sittout", "wait 0.5");
		Assert.DoesNotContain ("alice", Seat (0));
		var bob = new Bob ();
		bob.Sit (1);
		Run ("wait 0.5", "click seat3", "wait 0.5");
		Assert.Contains ("nameText \"bob\"", Seat (0));
		Assert.Contains ("nameText \"alice\"", Seat (3));
		NoExceptions ();
	}

	[Fact]
	public void ChatLineAndBubbles ()
	{
		AtTable ();
		var bob = new Bob ();
		bob.Sit (1);
		Run ("click textInput", "type textInput hello all");
		bob.Send (new PublicMessageRequest ("bob : hi alice", null, bob.Room));
		Run ("wait 0.5");
		Assert.Contains ("message \" hello all\"", Seat (0));
		Assert.Contains ("message \" hi alice\"", Seat (1));
		Run ("click b_chat");
		Assert.Contains ("chatText \"คุณ : hello all\\nbob : hi alice\\n\"", Screen);
		NoExceptions ();
	}

	[Fact]
	public void EmoticonToAnotherSeat ()
	{
		AtTable ();
		var bob = new Bob ();
		bob.Sit (1);
		Run ("wait 0.5", "click seat1");
		Assert.Contains ("name_txt \"bob\"", Screen);
		Run ("click b_emo2", "wait 0.5");
		bob.Sfs.ProcessEvents ();
		Assert.Contains ("EmotionPlayer2(Clone) <emo_2>", Screen);
		Assert.Contains (bob.Got, g => g.StartsWith ("SEND_EMOTION") && g.Contains ("emo_id: 2") && g.Contains ("recieve: 1"));
		NoExceptions ();
	}

	[Fact]
	public void SendChipsAndReceiveChips ()
	{
		AtTable ();
		var bob = new Bob ();
		bob.Sit (1);
		Until ("time_txt \"14\"", bob);
		Run ("click seat1", "click b_send1000", "wait 0.5");
		bob.Sfs.ProcessEvents ();
		Assert.Contains ("\n      Chip(Clone) <imgChip>", Seat (4)); // chips fly over the seats to bob's
		Assert.Contains (bob.Got, g => g.StartsWith ("SEND_CHIP_TO_PLAYER") && g.Contains ("chipAmount: 1000"));
		Run ("wait 3");
		Assert.Contains ("currency_txt \"48.5K\"", Seat (0)); // the sender pays
		Assert.Equal (48500, GameSetup.Data.Accounts [0].Chip);
		var o = new SFSObject ();
		o.PutInt ("sender", 1);
		o.PutInt ("recieve", 0);
		o.PutInt ("chipAmount", 5000);
		bob.Send (new ExtensionRequest ("SEND_CHIP_TO_PLAYER", o, bob.Room));
		Run ("wait 3");
		Assert.Contains ("currency_txt \"53.5K\"", Seat (0));
		NoExceptions ();
	}

	[Fact]
	public void ChangeRoomThenLeaveToTheLobby ()
	{
		AtTable ();
		Run ("click b_changeRoom");
		Assert.Contains ("detail_txt \"ไม่พบห้องในlobby\"", Screen);
		var bob = new Bob ();
		bob.Create ("Bobs");
		bob.Sit (2);
		Run ("click b_ok", "click b_changeRoom", "wait 2");
		Assert.Contains ("room_id_txt \"ห้อง : 2\"", Screen);
		Assert.Contains ("nameText \"bob\"", Seat (0));
		Assert.Contains ("nameText \"alice\"", Seat (1));
		Run ("click b_lobby", "wait 3");
		Assert.Equal (2, RoomData.instance.roomId); // the room's data outlives the table scene
		Assert.Contains ("room_txt \"Alice\"", Screen);
		Assert.Contains ("room_txt \"Bobs\"", Screen);
		NoExceptions ();
	}

	/// <summary>A gem taken twice: the first keeps it; a player who did not click gets a free gem at the time-out.</summary>
	[Fact]
	public void Round_GemTakenTwiceStaysWithTheFirstAndNonChooserGetsRandomGem ()
	{
		AtTable ();
		var bob = new Bob ();
		bob.Sit (1);
		Until ("time_txt \"14\"", bob);
		bob.Var ("DiamondRequest", 4);
		Run ("click card4", "wait 1.5");
		Assert.Contains ("gemHolder <d4.png>", Seat (1));
		Assert.DoesNotContain ("gemHolder", Seat (0));
		Until ("gemHolder <d", bob); // TIME_OUT: alice's client asks for a random gem
		Assert.DoesNotContain ("d4.png", Seat (0));
		Assert.Contains ("gemHolder <d4.png>", Seat (1));
		NoExceptions ();
	}

	/// <summary>No winner: the pot stays as jackpot; the next winner gets the pot with it, less the 5% service charge.</summary>
	[Fact]
	public void Round_NoWinnerKeepsJackpotAndWinnerGetsPotLessCharge ()
	{
		AtTable ();
		var bob = new Bob ();
		bob.Sit (1);
		int gem = NextSpin (5);
		Until ("time_txt \"14\"", bob);
		Run ("click card" + (gem + 1) % 10);
		Until ("time_txt \"15\"", bob); // round 2: the pot of 1K stays as jackpot
		Assert.Contains ("jackpot_txt \"1K\"", Screen);
		Assert.DoesNotContain (GameSetup.Data.Records, r => r.IsWin == 1);
		gem = NextSpin (5);
		Until ("time_txt \"14\"", bob);
		Run ("click card" + gem);
		Until ("imgCongreat", bob);
		Assert.Contains ("jackpot_txt \"1,900\"", Screen); // (1K jackpot + 1K bets) less 5%
		Assert.Contains ("currency_txt \"50.9K\"", Seat (0)); // 50K - 2 x 500 + 1,900
		NoExceptions ();
	}
}
