// Game server stand-in: the "Roullete" zone's extension: account login and every zone command the game
// sends (settings, player data, rewards, profile, ranking, mail, shop, history, items, transfers, info).
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
	public class GameZoneExtension : Extension
	{
		/// <summary>The admin message Connecter looks for when the account logs in elsewhere.</summary>
		public const string LoggedInElsewhere = "มีการล๊อกอินระบบของท่านโดยผู้เล่นคนอื่น";
		readonly GameData db;

		public GameZoneExtension (GameData db) { this.db = db; }

		public static Account AccountOf (ServerUser u)
		{
			object a;
			return u != null && u.Properties.TryGetValue ("account", out a) ? (Account)a : null;
		}

		public override string Login (ServerUser user, string name, string password)
		{
			var acc = db.FindLogin (name ?? string.Empty);
			if (acc == null)
				return "Login name " + name + " is not recognized";
			if (acc.Password != password)
				return "Wrong password for " + name;
			var others = Zone.Users.Where (u => u != user && AccountOf (u) == acc).ToList ();
			if (others.Count > 0)
				AdminMessage (LoggedInElsewhere, others);
			user.Properties ["account"] = acc;
			if (!acc.LoggedInBefore) {
				acc.LoggedInBefore = true;
				acc.Waiting.Add (new[] { 0, db.Setting ("new_member_login_reward") });
			}
			return null;
		}

		public override void HandleRequest (string cmd, ServerUser u, ISFSObject d)
		{
			var me = AccountOf (u);
			if (me == null && cmd != "LOAD_SERVER_SETTING" && cmd != "PLAYERS_ONLINE")
				return;
			long now = GameData.Now ();
			int id;
			switch (cmd) {
			case "LOAD_SERVER_SETTING":
				Send (cmd, Sfs.Obj ("data", db.List ("settings")), u);
				break;
			case "REQUEST_USER_DATA":
				Send (cmd, Sfs.Obj ("userData", Sfs.Arr (new[] { Sfs.Obj ("fbuid", me.Fbuid, "user_id", me.Id, "email", me.Email, "coint", me.Chip,
					"coint_gold", me.Gold, "avatar", me.Avatar, "display_name", me.DisplayName, "status", me.Status,
					"register_by", me.RegisterBy, "item_id_in_use", me.ItemInUse, "password", me.Password) })), u);
				break;
			case "UPDATE_REWARD_CHIP":
				var waiting = me.Waiting.ToList ();
				me.Waiting.Clear ();
				foreach (var w in waiting)
					Credit (me, w [0], w [1]);
				Send (cmd, Sfs.Obj ("data", Sfs.Arr (waiting.Select (w => Sfs.Obj ("isGold", w [0], "bet", w [1])))), u);
				break;
			case "REQUEST_UPDATE_CURRENCY":
				me.Chip = d.GetInt ("chip");
				me.Gold = d.GetInt ("gold");
				me.Level = d.GetInt ("level");
				break;
			case "UPDATE_DEVICE_ID":
				me.DeviceId = d.GetUtfString ("device_id");
				me.UserOs = d.GetUtfString ("user_os");
				break;
			case "RECORD_PLAYER":
				db.Records.Add (new GameRecord { Id = db.NextId (), UserId = me.Id, IsWin = d.GetInt ("isWin"), IsGold = d.GetInt ("isGold"), Bet = d.GetInt ("bet"), Time = now });
				break;
			case "SEND_PROBLEM":
				string detail = d.GetUtfString ("detail") ?? string.Empty;
				bool ok = detail.Trim ('\'', ' ').Length > 0;
				if (ok)
					db.Problems.Add (me.Id + ": " + detail);
				Send (cmd, Sfs.Obj ("success", ok), u);
				break;
			case "ADD_INVITE_LIST":
				if (!db.Invites.ContainsKey (me.Id))
					db.Invites [me.Id] = new List<string> ();
				db.Invites [me.Id].AddRange ((d.GetUtfStringArray ("udid_list") ?? new string[0]).Except (db.Invites [me.Id]));
				break;
			case "SEND_REWARD_CHIP": // the client credits its login reward on this reply
				string fbuid = d.GetUtfString ("fbuid");
				Send (cmd, Sfs.Obj ("isMember", d.GetInt ("isMember"), "result", !string.IsNullOrEmpty (fbuid) && me.Fbuid == fbuid ? 1 : 0), u);
				break;
			case "PLAYERS_ONLINE":
				Send (cmd, Sfs.Obj ("playresOnline", Zone.Users.Count), u);
				break;
			case "REQUEST_USER_PROFILE":
				Profile (u, db.Find (d.GetInt ("user_id")));
				break;
			case "REQUEST_RANKING_FRIENDS":
			case "REQUEST_RANKING_GLOBAL": // the scripts route only REQUEST_RANKING_FRIENDS
				var ids = db.BuddiesOf (me.Id).Concat (new[] { me.Id }).ToList ();
				var rank = db.Accounts.Where (a => cmd == "REQUEST_RANKING_GLOBAL" || ids.Contains (a.Id))
					.OrderByDescending (a => a.Level).ThenByDescending (a => a.Chip).ThenByDescending (a => a.Gold).Take (50);
				Send ("REQUEST_RANKING_FRIENDS", Sfs.Obj ("sort", "desc", "data", Sfs.Arr (rank.Select (a =>
					Sfs.Obj ("level", a.Level, "avatar", a.Avatar, "display_name", a.DisplayName, "email", a.Email, "user_id", a.Id)))), u);
				break;
			case "ADD_BUDDY":
				var friend = db.Find (d.GetInt ("friend_id"));
				if (friend == null || friend == me || db.BuddiesOf (me.Id).Contains (friend.Id))
					break;
				db.Buddies.Add (new[] { me.Id, friend.Id });
				db.FriendMails.Add (new FriendMail { Id = db.NextId (), UserId = friend.Id, Name = me.DisplayName, Time = now });
				db.FriendMails.Add (new FriendMail { Id = db.NextId (), UserId = me.Id, Name = friend.DisplayName, Time = now });
				break;
			case "REQUEST_MAIL":
				string table = d.GetUtfString ("table");
				IEnumerable<ISFSObject> rows = table == "game_play"
					? db.Records.Where (r => r.UserId == me.Id && !r.MailRemoved && (r.IsWin == 1 || r.Referral)).Select (r =>
						Sfs.Obj ("reward_mode", r.Referral ? 1 : 0, "isGold", r.IsGold, "bet", r.Bet, "timestamp", r.Time, "play_id", r.Id))
					: db.FriendMails.Where (m => m.UserId == me.Id).Select (m => Sfs.Obj ("display_name", m.Name, "timestamp", m.Time, "id", m.Id));
				Send (cmd, Sfs.Obj ("table", table, "data", Sfs.Arr (rows.Reverse ())), u);
				break;
			case "REQUEST_MAIL_RECEIVE_TRANFER":
			case "REQUEST_MAIL_SEND_TRANFER":
				bool received = cmd == "REQUEST_MAIL_RECEIVE_TRANFER";
				var list = db.Transfers.Where (t => received ? t.ReceiverId == me.Id && !t.RemovedByReceiver : t.SenderId == me.Id && !t.RemovedBySender);
				Send (cmd, Sfs.Obj ("table", "tranfer", "data", Sfs.Arr (list.Reverse ().Select (t => Sfs.Obj ("tranfer_id", t.Id, "isGold", t.IsGold,
					"amount", t.Amount, "timestamp", t.Time, "receiver_id", t.ReceiverId, "sender_id", t.SenderId)))), u);
				break;
			case "REMOVE_MAIL_FRIEND":
				id = d.GetInt ("id");
				if (db.FriendMails.RemoveAll (m => m.Id == id && m.UserId == me.Id) > 0)
					Send (cmd, Sfs.Obj ("id", id), u);
				break;
			case "REMOVE_MAIL_SYSTEM":
				id = d.GetInt ("play_id");
				var rec = db.Records.FirstOrDefault (r => r.Id == id && r.UserId == me.Id);
				if (rec != null) {
					rec.MailRemoved = true; // the game stays in the player's statistics
					Send (cmd, Sfs.Obj ("play_id", id), u);
				}
				break;
			case "REMOVE_MAIL_RECEIVE_TRANFER":
			case "REMOVE_MAIL_SEND_TRANFER":
				id = d.GetInt ("tranfer_id");
				var tr = db.Transfers.FirstOrDefault (t => t.Id == id && (t.ReceiverId == me.Id || t.SenderId == me.Id));
				if (tr == null)
					break;
				if (cmd == "REMOVE_MAIL_RECEIVE_TRANFER")
					tr.RemovedByReceiver = true;
				else
					tr.RemovedBySender = true;
				Send (cmd, Sfs.Obj ("tranfer_id", id), u);
				break;
			case "REQUEST_BUY_CHIP":
				var p = new Purchase { Id = db.NextId (), UserId = me.Id, IsGold = d.GetInt ("isGold"), Num = d.GetInt ("num"), Time = now,
					Dollar = Math.Round (d.GetFloat ("dollar"), 2) };
				db.Purchases.Add (p);
				Credit (me, p.IsGold, p.Num);
				Send (cmd, Sfs.Obj ("isGold", p.IsGold, "num", p.Num), u);
				break;
			case "REQUEST_HISTORY":
				Send (cmd, Sfs.Obj ("data", Sfs.Arr (db.Purchases.Where (x => x.UserId == me.Id).Reverse ().Select (x =>
					Sfs.Obj ("purchase_id", x.Id, "isGold", x.IsGold, "num", x.Num, "buy_date", x.Time, "dollar", x.Dollar)))), u);
				break;
			case "REMOVE_HISTORY_ITEM":
				id = d.GetInt ("purchase_id");
				if (db.Purchases.RemoveAll (x => x.Id == id && x.UserId == me.Id) > 0)
					Send (cmd, Sfs.Obj ("purchase_id", id), u);
				break;
			case "REQUEST_ACCESSORY_ITEM":
				Send (cmd, Sfs.Obj ("data", db.List ("accessories")), u);
				break;
			case "ADD_ITEM":
				int chip = d.GetInt ("chip"), gold = d.GetInt ("gold");
				if (me.Chip < chip || me.Gold < gold) {
					Send ("QUERY_FAILED", Sfs.Obj ("message", "ยอดเงินไม่พอ"), u);
					break;
				}
				var item = new OwnedItem { UserId = me.Id, GameId = d.GetInt ("game_id"), ItemId = d.GetInt ("item_id"), Url = d.GetUtfString ("url"), Days = d.GetInt ("exp"), Time = now };
				db.Items.Add (item);
				me.Chip -= chip;
				me.Gold -= gold;
				Send (cmd, Sfs.Obj ("game_id", item.GameId, "item_id", item.ItemId, "url", item.Url, "buy_date", now, "num_day_expire", item.Days, "chip", chip, "gold", gold), u);
				break;
			case "REQUEST_MY_ITEM":
				Send (cmd, Sfs.Obj ("data", Sfs.Arr (Owned (me.Id).Select (i => Sfs.Obj ("game_id", i.GameId, "item_id", i.ItemId, "url", i.Url, "buy_date", i.Time, "num_day_expire", i.Days)))), u);
				break;
			case "USE_ITEM":
				id = d.GetInt ("item_id");
				if (Owned (me.Id).Any (i => i.ItemId == id)) {
					me.ItemInUse = id;
					Send (cmd, Sfs.Obj ("item_id", id), u);
				} else
					Send ("QUERY_FAILED", Sfs.Obj ("message", "ไม่พบไอเท็ม"), u);
				break;
			case "REQUEST_IMAGE_ITEM":
				id = d.GetInt ("item_id");
				var img = Owned (d.GetInt ("user_id")).LastOrDefault (i => i.ItemId == id);
				Send (cmd, Sfs.Obj ("url", img != null ? img.Url : string.Empty, "seat_id", d.GetInt ("seat_id")), u);
				break;
			case "REQUEST_FIND_PLAYERID":
				int.TryParse (d.GetUtfString ("user_id"), out id);
				var found = db.Find (id);
				if (found == null) // an unknown id is an error reply
					Send ("QUERY_FAILED", Sfs.Obj ("message", "ไม่พบผู้เล่น"), u);
				else
					Send (cmd, Sfs.Obj ("data", Sfs.Arr (new[] { Sfs.Obj ("display_name", found.DisplayName, "avatar", found.Avatar) })), u);
				break;
			case "REQUEST_TRANFER_CHIP":
				Tranfer (u, me, d, now);
				break;
			case "REQUEST_INFO":
				Send (cmd, Sfs.Obj ("data", db.List ("info")), u);
				break;
			case "REQUEST_ACTIVITY":
				Send (cmd, Sfs.Obj ("data", db.List ("activities")), u);
				break;
			case "REQUEST_INVITE_FRIEND":
				List<string> invited;
				db.Invites.TryGetValue (me.Id, out invited);
				var joined = db.Accounts.Where (a => invited != null && a.RegisterBy == "facebook" && invited.Contains (a.Fbuid));
				Send (cmd, Sfs.Obj ("data", Sfs.Arr (joined.Select (a => Sfs.Obj ("avatar", a.Avatar, "display_name", a.DisplayName,
					"receive_gold", db.Records.Where (r => r.Referral && r.UserId == me.Id && r.FromId == a.Id).Sum (r => r.Bet))))), u);
				break;
			case "ADMIN_SHOUT_MESSAGE":
				AdminMessage (d.GetUtfString ("message") ?? string.Empty, Zone.Users);
				break;
			}
		}

		IEnumerable<OwnedItem> Owned (int userId)
		{
			long now = GameData.Now ();
			return db.Items.Where (i => i.UserId == userId && i.Time + i.Days * 86400000L > now);
		}

		static void Credit (Account a, int isGold, int amount)
		{
			if (isGold == 0)
				a.Chip += amount;
			else
				a.Gold += amount;
		}

		/// <summary>Win rate and best win from the player's recorded games.</summary>
		void Profile (ServerUser u, Account a)
		{
			if (a == null) {
				Send ("QUERY_FAILED", Sfs.Obj ("message", "ไม่พบผู้เล่น"), u);
				return;
			}
			var games = db.Records.Where (r => r.UserId == a.Id && !r.Referral).ToList ();
			var best = games.Where (r => r.IsWin == 1).OrderByDescending (r => r.Bet).FirstOrDefault ();
			float percent = games.Count == 0 ? 0f : (float)Math.Round (100.0 * games.Count (r => r.IsWin == 1) / games.Count, 2);
			Send ("REQUEST_USER_PROFILE", Sfs.Obj ("user_id", a.Id, "chip", a.Chip, "gold", a.Gold, "percent", percent,
				"mostBet", best != null ? best.Bet : 0, "isGold", best != null ? best.IsGold : 0), u);
		}

		void Tranfer (ServerUser u, Account me, ISFSObject d, long now)
		{
			int amount = d.GetInt ("amount"), receiverId;
			int isGold = d.GetBool ("isGold") ? 1 : 0;
			int.TryParse (d.GetUtfString ("receiver"), out receiverId);
			var receiver = db.Find (receiverId);
			int fee = (amount + 99) / 100, balance = isGold == 1 ? me.Gold : me.Chip;
			string error = receiver == null ? "ไม่พบไอดีผู้รับ" : receiver == me ? "ไม่สามารถโอนให้ตัวเองได้"
				: amount <= 0 || amount + fee > balance ? "ยอดเงินไม่พอ" : null;
			if (error != null) {
				Send ("QUERY_FAILED", Sfs.Obj ("message", error), u);
				return;
			}
			Credit (me, isGold, -(amount + fee));
			receiver.Waiting.Add (new[] { isGold, amount });
			var t = new Transfer { Id = db.NextId (), SenderId = me.Id, ReceiverId = receiver.Id, IsGold = isGold, Amount = amount, Time = now };
			db.Transfers.Add (t);
			Send ("REQUEST_TRANFER_CHIP", Sfs.Obj ("isGold", isGold == 1, "amount", amount, "receiver_id", receiver.Id), u);
		}
	}
}
