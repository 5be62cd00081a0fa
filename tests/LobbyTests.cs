// Currency and stake, the room list, creating and joining a room; then the rules they rest on.
using Xunit;

public class LobbyTests : GameTest
{
	/// <summary>A player with that balance logs in through the login page: the lobby's currency page.</summary>
	static void LogIn (string name, int chips, int gold = 0)
	{
		Bob.Account (name, chips, gold);
		Run ("wait 2");
		Login (name + "@example.com", "pw");
	}

	[Fact]
	public void CurrencyAndStakeLeadToTheRoomListAndBack ()
	{
		LogIn ("alice", 5000, 300);
		Assert.Contains ("currentOnline \"จำนวนออนไลน์ 1 คน\"", Screen);
		Run ("click b_gold");
		Assert.Contains ("bet_txt \"50\"", Screen);
		Assert.Contains ("bet_txt \"500\"", Screen);
		Run ("click 300");
		Assert.Contains ("b_quickMatch [button]", Screen);
		Run ("click b_back");
		Assert.Contains ("b_large", Screen);
		Run ("click b_diamond");
		Assert.Contains ("b_chip [button]", Screen);
		Assert.DoesNotContain ("b_large", Screen);
		Run ("click b_chip", "click 500");
		Logout ();
		Login ("alice@example.com", "pw");
		Run ("click b_back", "wait 1"); // back from the currency page logs out, whichever page was last open
		Assert.Contains ("b_signIn [button]", Screen);
		NoExceptions ();
	}

	[Fact]
	public void RoomListShowsTheGroupsRoomsWithJackpotAndPlayers ()
	{
		var bob = new Bob ();
		bob.Create ("Bobs", jackpot: 2500);
		bob.Sit (1);
		new Bob ("carol").Create ("Carols", bet: 1000);
		LogIn ("alice", 5000);
		Run ("click b_chip", "click 500");
		var s = Screen;
		Assert.Contains ("idroom_txt \"1\"\n            room_txt \"Bobs\"\n            bet_txt \"500\"\n            jackpot_txt \"2.5K\"", s);
		Assert.Contains ("seat0 <imgOnline>", s);
		Assert.DoesNotContain ("seat1 <imgOnline>", s);
		Assert.DoesNotContain ("room_txt \"Carols\"", s);
		Run ("click b_back", "click 1,000");
		Assert.Contains ("room_txt \"Carols\"", Screen);
		Assert.DoesNotContain ("room_txt \"Bobs\"", Screen);
		NoExceptions ();
	}

	[Fact]
	public void CreateRoomAddsItToListsAndSeatsTheCreator ()
	{
		LogIn ("alice", 5000);
		Run ("click b_chip", "click 500");
		new Bob ().Create ("Bobs"); // ROOM_ADD while alice looks at the list
		Run ("wait 0.5");
		Assert.Contains ("room_txt \"Bobs\"", Screen);
		Run ("click b_create_Room", "type nameroom_txt Alice", "click b_create", "wait 2");
		Assert.Contains ("room_id_txt \"ห้อง : 2\"", Screen);
		Assert.Contains ("nameText \"alice\"", Screen);
		Run ("click b_lobby", "wait 3");
		Assert.Contains ("room_txt \"Alice\"", Screen);
		Assert.Contains ("room_txt \"Bobs\"", Screen);
		NoExceptions ();
	}

	[Fact]
	public void JoinRoomFromTheList ()
	{
		var bob = new Bob ();
		bob.Create ("Bobs");
		bob.Sit (1);
		LogIn ("alice", 5000);
		Run ("click b_chip", "click 500", "click Bobs", "wait 2");
		Assert.Contains ("room_id_txt \"ห้อง : 1\"", Screen);
		Assert.Contains ("nameText \"bob\"", Screen);
		Assert.Contains ("nameText \"alice\"", Screen);
		NoExceptions ();
	}

	/// <summary>A stake needs a balance of at least the stake, in the chosen currency.</summary>
	[Fact]
	public void Rules_StakeNeedsTheBalance ()
	{
		new Bob ().Create ("Bobs", bet: 1000);
		LogIn ("alice", 1000, 40);
		Run ("click b_gold", "click 50");
		Assert.Contains ("detail_txt \"คุณมีเหรียญไม่พอ\"", Screen);
		Assert.DoesNotContain ("b_quickMatch", Screen);
		Run ("click b_ok", "click b_back", "click b_chip", "click 2,000");
		Assert.Contains ("detail_txt \"คุณมีชิปไม่พอ\"", Screen);
		Run ("click b_ok", "click 1,000"); // a balance equal to the stake is enough
		Assert.Contains ("room_txt \"Bobs\"", Screen);
		NoExceptions ();
	}

	/// <summary>A lost round below the stake sends the player back to the room list, where creating, quick match and a row need the stake.</summary>
	[Fact]
	public void Rules_RoomListNeedsTheBalance ()
	{
		LogIn ("alice", 500);
		Run ("click b_chip", "click 500", "click b_create_Room", "click b_create");
		int gem = TableTests.NextSpin (5);
		TableTests.Until ("time_txt \"14\"");
		Run ("click card" + (gem + 1) % 10);
		TableTests.Until ("b_create_Room", most: 60);
		Assert.Contains ("chip_txt \"0\"", Screen);
		Assert.Contains ("jackpot_txt \"500\"", Screen);
		foreach (var b in new[] { "b_create_Room", "b_quickMatch", "ButtonRoom(Clone)" }) {
			Run ("click " + b);
			Assert.Contains ("detail_txt \"คุณมีชิปไม่พอ\"", Screen);
			Assert.DoesNotContain ("nameroom_txt", Screen);
			Run ("click b_ok");
		}
		Assert.Contains ("b_quickMatch [button]", Screen);
		NoExceptions ();
	}

	/// <summary>Quick match: no room in the group, or only full ones (five players): a popup; else the first free room.</summary>
	[Fact]
	public void Rules_QuickMatchNeedsAFreeRoom ()
	{
		LogIn ("alice", 5000);
		Run ("click b_chip", "click 500", "click b_quickMatch");
		Assert.Contains ("detail_txt \"ไม่พบห้องในlobby\"", Screen);
		var bob = new Bob ();
		bob.Create ("Full");
		for (int i = 0; i < 5; i++)
			new Bob ("p" + i).Sit (1);
		Run ("click b_ok", "click b_quickMatch");
		Assert.Contains ("detail_txt \"ไม่พบห้องในlobby\"", Screen);
		bob.Create ("Free");
		Run ("click b_ok", "click b_quickMatch", "wait 2");
		Assert.Contains ("room_id_txt \"ห้อง : 2\"", Screen);
		NoExceptions ();
	}

	/// <summary>Search: a room id, else a room name, of the group; nothing found leaves the list; an empty search shows all.</summary>
	[Fact]
	public void Rules_SearchByIdOrName ()
	{
		var bob = new Bob ();
		bob.Create ("Bobs");
		bob.Create ("Second");
		bob.Create ("Other", bet: 1000);
		LogIn ("alice", 5000);
		Run ("click b_chip", "click 500", "type search_txt 2");
		Assert.Contains ("room_txt \"Second\"", Screen);
		Assert.DoesNotContain ("room_txt \"Bobs\"", Screen);
		Run ("type search_txt Bobs");
		Assert.Contains ("room_txt \"Bobs\"", Screen);
		Assert.DoesNotContain ("room_txt \"Second\"", Screen);
		Run ("type search_txt 3", "type search_txt Other");
		Assert.Contains ("room_txt \"Bobs\"", Screen);
		Assert.DoesNotContain ("room_txt \"Other\"", Screen);
		Run ("type search_txt ");
		Assert.Contains ("room_txt \"Bobs\"", Screen);
		Assert.Contains ("room_txt \"Second\"", Screen);
		NoExceptions ();
	}
}
