// Game server stand-in: the table's room extension ("brinenix.RoomExtension"): five seats and the round,
// run from Tick on the game's simulated time, in the order GamePlayManager reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace GameServer
{
	public class TableExtension : RoomExtension
	{
		/// <summary>The wheel's physics step, Time.fixedDeltaTime (the engine stand-in runs one FixedUpdate a frame of 0.05 s):
		/// RouletteObject turns a speed into its stop angle with it. A start program with another step sets it.</summary>
		public static float WheelStep = 0.05f;
		public static Random Rnd = new Random ();
		public const int Seats = 5, Gems = 10, ChooseSeconds = 15;
		/// <summary>Seconds from TIME_OUT to ANIMATON_DIAMOND, from it to SPIN_ROULETTE, from the result to gameEnd, from gameEnd to GAME_READY.</summary>
		public const float GemsFly = 2f, GemsFade = 2f, ShowResult = 4f, NextRound = 3f, AskAgain = 5f;
		const int Waiting = 2; // Seat.STATUS_WAITING: seated during a round

		enum Phase { Idle, Ready, Choose, Chosen, Animate, Spin, End }

		class TableSeat { public ServerUser User; public ISFSObject Info; public int Amount, Playing, Gem = -1; }

		readonly GameData db;
		readonly TableSeat[] seats = new TableSeat[Seats];
		bool[] taken = new bool[Gems];
		Phase phase;
		float at;
		int count, spinGem;
		bool won;

		public TableExtension (GameData db) { this.db = db; }

		/// <summary>The room was created: its creator (the owner) goes to it.</summary>
		public override void Init ()
		{
			if (Room.Owner != null)
				Send ("OWNER_JOIN_ROOM", Sfs.Obj ("roomId", Room.Id), Room.Owner);
		}

		int RoomInt (string name) { var v = Room.GetVariable (name); return v == null ? 0 : v.GetIntValue (); }
		int SeatOf (ServerUser u) { return Array.FindIndex (seats, s => s != null && s.User == u); }

		ServerUser Owner ()
		{
			if ((Room.Owner == null || !Room.Users.Contains (Room.Owner)) && Room.Users.Count > 0)
				Room.Owner = Room.Users [0];
			return Room.Owner;
		}

		/// <summary>A seat as brinenix.Seat's class form: what the player sent when sitting, and the table's fields.</summary>
		ISFSObject Form (int i)
		{
			var s = seats [i];
			var f = Sfs.Obj ("$C", "brinenix.Seat", "seatId", i, "playerId", s == null ? -1 : s.User.Id, "playerName", s == null ? "Empty" : s.User.Name,
				"occupied", s != null, "reserved", false, "playing", s == null ? 0 : s.Playing, "_chooseDiamondId", s == null ? -1 : s.Gem,
				"bet", RoomInt ("bet"), "currency", Room.GetVariable ("currency") == null ? "CHIP" : Room.GetVariable ("currency").GetStringValue (),
				"amount", s == null ? 0 : s.Amount);
			foreach (var k in new[] { "avatar", "display_name", "itemURL", "status", "level", "user_id", "item_id" })
				if (s != null && s.Info.ContainsKey (k))
					f.Put (k, s.Info.GetData (k));
			return f;
		}

		ISFSObject SeatReply (ServerUser u, int i)
		{
			var o = Sfs.Obj ("playerId", u.Id);
			o.PutClass ("seat", Form (i));
			return o;
		}

		public override void UserJoinedRoom (ServerUser user, ServerRoom room)
		{
			Owner ();
			var info = new SFSObject ();
			for (int i = 0; i < Seats; i++)
				info.PutClass ("seat" + i, Form (i));
			Send ("SEAT_SET_ALL_USER", Sfs.Obj ("seatInfo", info), user, Room);
		}

		public override void UserLeftRoom (ServerUser user, ServerRoom room) { Leave (user); }
		public override void UserLeft (ServerUser user) { Leave (user); }

		void Leave (ServerUser user)
		{
			SitOut (user, true);
			if (Room.Owner == user)
				Room.Owner = Room.Users.FirstOrDefault (u => u != user);
		}

		public override void HandleRequest (string cmd, ServerUser sender, ISFSObject d)
		{
			int i = SeatOf (sender);
			switch (cmd) {
			case "REQUEST_SEAT":
				SitIn (sender, -1, d.GetClass ("seat") as ISFSObject, "SEAT_NEW_MEMBER");
				break;
			case "SEND_EMOTION": // sender and recieve are seat numbers
				if (i >= 0)
					Send (cmd, Sfs.Obj ("sender", i, "recieve", d.GetInt ("recieve"), "emo_id", d.GetInt ("emo_id")), Room.Users, Room);
				break;
			case "SEND_CHIP_TO_PLAYER":
				int to = d.GetInt ("recieve"), amount = d.GetInt ("chipAmount");
				if (i >= 0 && to >= 0 && to < Seats && seats [to] != null && amount > 0 && amount <= seats [i].Amount)
					Send (cmd, Sfs.Obj ("sender", i, "recieve", to, "chipAmount", amount), Room.Users, Room);
				break;
			}
		}

		void SitIn (ServerUser u, int wanted, ISFSObject info, string cmd)
		{
			if (info == null || SeatOf (u) >= 0 || !Room.Users.Contains (u))
				return;
			int i = wanted >= 0 && wanted < Seats && seats [wanted] == null ? wanted : Array.IndexOf (seats, null);
			if (i < 0)
				return;
			if (phase == Phase.Idle && seats.All (s => s == null))
				at = Server.Clock () + NextRound;
			seats [i] = new TableSeat { User = u, Info = info, Amount = info.GetInt ("amount"), Playing = phase >= Phase.Choose ? Waiting : 0 };
			Send (cmd, SeatReply (u, i), Room.Users, Room);
			Players ();
		}

		/// <summary>A seat left during a round keeps its gem taken: the clients still show it chosen.</summary>
		void SitOut (ServerUser u, bool leaving)
		{
			int i = SeatOf (u);
			if (i < 0)
				return;
			seats [i] = null;
			Send ("SEAT_SITTING_OUT", SeatReply (u, i), Room.Users.Where (x => x != u || !leaving), Room);
			Players ();
		}

		void Players () { SetRoomVariables (Room, new SFSRoomVariable ("players", seats.Count (s => s != null))); }

		public override void UserVariablesUpdated (ServerUser user, List<UserVariable> changed)
		{
			int i = SeatOf (user);
			foreach (var v in changed) {
				switch (v.Name) {
				case "NEW_GAME":
					if (phase <= Phase.Ready && user == Owner ())
						StartRound (Server.Clock ());
					break;
				case "DiamondRequest":
					Take (i, v.GetIntValue (), false);
					break;
				case "RANDOM_DIAMOND":
					var free = Enumerable.Range (0, Gems).Where (g => !taken [g]).ToList ();
					if (free.Count > 0)
						Take (i, free [Rnd.Next (free.Count)], true);
					break;
				case "currency":
					if (i >= 0)
						seats [i].Amount = v.GetIntValue ();
					break;
				case "REQUEST_SITTING_OUT":
					var o = v.GetSFSObjectValue ();
					if (o == null)
						break;
					if (o.GetInt ("sit") == 0)
						SitOut (user, false);
					else
						SitIn (user, o.GetInt ("id"), o.GetClass ("seat") as ISFSObject, "SEAT_SITTING_IN");
					break;
				}
			}
		}

		/// <summary>The first seat to take a gem keeps it; a seat takes one gem a round, while the gems are open.</summary>
		void Take (int i, int gem, bool random)
		{
			var s = i >= 0 ? seats [i] : null;
			if (s == null || s.Playing != 1 || s.Gem >= 0 || gem < 0 || gem >= Gems || taken [gem] || (phase != Phase.Choose && phase != Phase.Chosen))
				return;
			taken [gem] = true;
			s.Gem = gem;
			if (random)
				Send ("RANDOM_DIAMOND", Sfs.Obj ("playerId", s.User.Id, "id", gem), Room.Users, Room);
		}

		public override void RoomVariablesUpdated (ServerUser user, ServerRoom room, List<RoomVariable> changed)
		{
			var v = changed.FirstOrDefault (x => x.Name == "correct");
			if (user != null && v != null && phase == Phase.Spin)
				Result (v.GetIntValue () >= 0 && v.GetIntValue () < Gems ? v.GetIntValue () : spinGem, Server.Clock ());
		}

		public override void Tick (float now)
		{
			if (phase > Phase.Ready && Room.Users.Count == 0)
				EndRound (now);
			if (now < at)
				return;
			switch (phase) {
			case Phase.Idle: // a round starts NextRound seconds after a player sits at an empty table or the last round ended
				if (Room.Users.Count > 0 && seats.Any (s => s != null)) {
					Send ("GAME_READY", new SFSObject (), Owner (), Room);
					phase = Phase.Ready;
					at = now + AskAgain;
				}
				break;
			case Phase.Ready: // the owner did not answer: ask again
				phase = Phase.Idle;
				break;
			case Phase.Choose:
				Send ("TIME_CHOOSE_CARD", Sfs.Obj ("t", (byte)--count), Room.Users, Room);
				at += 1f;
				if (count == 0) {
					Send ("TIME_OUT", new SFSObject (), Room.Users, Room);
					phase = Phase.Chosen;
					at = now + GemsFly;
				}
				break;
			case Phase.Chosen:
				Send ("ANIMATON_DIAMOND", new SFSObject (), Room.Users, Room);
				phase = Phase.Animate;
				at = now + GemsFade;
				break;
			case Phase.Animate:
				Spin (now);
				break;
			case Phase.Spin: // no client reported where the wheel stopped
				Result (spinGem, now);
				break;
			case Phase.End:
				EndRound (now);
				break;
			}
		}

		/// <summary>Every seated player stakes the table's bet: the pot goes into the jackpot of this round.</summary>
		void StartRound (float now)
		{
			int players = seats.Count (s => s != null), jackpot = RoomInt ("jackpot"), bets = RoomInt ("bet") * players;
			if (players == 0)
				return;
			foreach (var s in seats.Where (s => s != null)) {
				s.Playing = 1;
				s.Gem = -1;
			}
			taken = new bool[Gems];
			won = false;
			SetRoomVariables (Room, new SFSRoomVariable ("gameStarted", true), new SFSRoomVariable ("currentBet", bets),
				new SFSRoomVariable ("currentJackpot", jackpot), new SFSRoomVariable ("jackpot", jackpot + bets), new SFSRoomVariable ("correct", -1));
			count = ChooseSeconds;
			Send ("TIME_CHOOSE_CARD", Sfs.Obj ("t", (byte)count), Room.Users, Room);
			phase = Phase.Choose;
			at = now + 1f;
		}

		/// <summary>The angle at which RouletteObject stops from speed -n: n fixed steps, the speed rising by one each.</summary>
		static float StopAngle (int n)
		{
			float rot = 0f;
			for (float speed = -n; speed < 0; speed++)
				rot += speed * WheelStep;
			return rot;
		}

		/// <summary>The gem under the pointer at that angle, as RouletteObject works it out for gemSelecter.</summary>
		public static int GemAt (float rot)
		{
			int g = (int)Math.Ceiling (((360f - Math.Abs (rot) % 360f) - (36 / 2f)) / 36f);
			return g > 9 ? 0 : g;
		}

		/// <summary>A random gem and a speed (a spin of 4 to 10 s) whose stop angle lands well inside that gem's slot; radian is that stop angle.</summary>
		void Spin (float now)
		{
			int gem = Rnd.Next (Gems), n = 0, min = (int)(4f / WheelStep);
			float angle = 0f;
			foreach (int k in Enumerable.Range (min, (int)(10f / WheelStep) - min + 1).OrderBy (x => Rnd.Next ())) {
				n = k;
				angle = StopAngle (k);
				float edge = (Math.Abs (angle) % 360f - 18f + 360f) % 36f;
				if (GemAt (angle) == gem && edge > 3f && edge < 33f)
					break;
			}
			spinGem = GemAt (angle);
			Send ("SPIN_ROULETTE", Sfs.Obj ("speed", -n, "radian", (double)angle), Room.Users, Room);
			phase = Phase.Spin;
			at = now + n * WheelStep + 5f;
		}

		/// <summary>The seated player holding the gem wins the pot less the service charge; else the pot stays as jackpot.</summary>
		void Result (int gem, float now)
		{
			var s = seats.FirstOrDefault (x => x != null && x.Playing == 1 && x.Gem == gem);
			if (s != null) {
				int pot = RoomInt ("jackpot");
				Send ("CORRECT_DIAMOND", Sfs.Obj ("userCorrect", s.User.Id, "jackpot", pot - pot * db.Setting ("service_charge") / 100), Room.Users, Room);
			} else
				Send ("UNCORRECT_DIAMOND", new SFSObject (), Room.Users, Room);
			won = s != null;
			phase = Phase.End;
			at = now + ShowResult;
		}

		void EndRound (float now)
		{
			Send ("gameEnd", new SFSObject (), Room.Users, Room);
			var vars = new List<RoomVariable> { new SFSRoomVariable ("gameStarted", false), new SFSRoomVariable ("currentBet", 0) };
			if (won)
				vars.AddRange (new[] { new SFSRoomVariable ("jackpot", 0), new SFSRoomVariable ("currentJackpot", 0) });
			SetRoomVariables (Room, vars.ToArray ());
			foreach (var s in seats.Where (s => s != null)) {
				s.Playing = 0;
				s.Gem = -1;
			}
			phase = Phase.Idle;
			at = now + NextRound;
		}
	}
}
