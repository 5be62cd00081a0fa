// Game server stand-in: the game's tables, kept in memory (accounts and balances, purchases, transfers,
// mails, owned items, buddies, recorded games, problem reports, invite lists, device ids), the values of
// the data file server.json, and small helpers that build the SFSObject replies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Sfs2X.Entities.Data;

namespace GameServer
{
	public class Account
	{
		public int Id, Chip, Gold, Level, Status, ItemInUse;
		public string Email, Password, DisplayName, Fbuid, Avatar, RegisterBy, DeviceId, UserOs, DateStamp;
		public bool LoggedInBefore;
		/// <summary>Credits waiting for the next UPDATE_REWARD_CHIP, each {isGold, amount}.</summary>
		public readonly List<int[]> Waiting = new List<int[]> ();
	}

	/// <summary>A recorded game (RECORD_PLAYER) or a referral reward; wins and rewards are also system mail.</summary>
	public class GameRecord { public int Id, UserId, IsWin, IsGold, Bet, FromId; public bool Referral, MailRemoved; public long Time; }
	public class Purchase { public int Id, UserId, IsGold, Num; public double Dollar; public long Time; }
	public class Transfer { public int Id, SenderId, ReceiverId, IsGold, Amount; public long Time; public bool RemovedBySender, RemovedByReceiver; }
	public class FriendMail { public int Id, UserId; public string Name; public long Time; }
	public class OwnedItem { public int UserId, GameId, ItemId, Days; public string Url; public long Time; }

	public class GameData
	{
		public readonly List<Account> Accounts = new List<Account> ();
		public readonly List<GameRecord> Records = new List<GameRecord> ();
		public readonly List<Purchase> Purchases = new List<Purchase> ();
		public readonly List<Transfer> Transfers = new List<Transfer> ();
		public readonly List<FriendMail> FriendMails = new List<FriendMail> ();
		public readonly List<OwnedItem> Items = new List<OwnedItem> ();
		/// <summary>Buddy pairs {user_id, friend_id}; a pair counts for both players.</summary>
		public readonly List<int[]> Buddies = new List<int[]> ();
		public readonly List<string> Problems = new List<string> ();
		/// <summary>Facebook ids each player invited (ADD_INVITE_LIST), by user_id.</summary>
		public readonly Dictionary<int, List<string>> Invites = new Dictionary<int, List<string>> ();

		JsonElement file;
		int nextAccount = 1000, nextId = 1;

		public GameData (string path)
		{
			file = JsonDocument.Parse (File.ReadAllText (path)).RootElement.Clone ();
		}

		public int NextId () { return nextId++; }
		public int NewAccountId () { return ++nextAccount; }
		public static long Now () { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds (); }

		public int Setting (string name) { return file.GetProperty ("settings").GetProperty (name).GetInt32 (); }
		public int Value (string name) { return file.GetProperty (name).GetInt32 (); }
		/// <summary>The data file's object or array under that name, as SFSObjects.</summary>
		public ISFSArray List (string name)
		{
			var e = file.GetProperty (name);
			return Sfs.Arr (e.ValueKind == JsonValueKind.Array ? e.EnumerateArray ().Select (ToSfs) : new[] { ToSfs (e) });
		}

		static ISFSObject ToSfs (JsonElement e)
		{
			var o = new SFSObject ();
			foreach (var p in e.EnumerateObject ())
				if (p.Value.ValueKind == JsonValueKind.Number) o.PutInt (p.Name, p.Value.GetInt32 ());
				else o.PutUtfString (p.Name, p.Value.GetString ());
			return o;
		}

		public Account Find (int id) { return Accounts.FirstOrDefault (a => a.Id == id); }

		/// <summary>A login name is the account's e-mail; a Facebook player logs in as "fbuid@..." with the fbuid.</summary>
		public Account FindLogin (string name)
		{
			return Accounts.FirstOrDefault (a => a.Email == name)
				?? Accounts.FirstOrDefault (a => !string.IsNullOrEmpty (a.Fbuid) && name.Split ('@') [0] == a.Fbuid);
		}

		public IEnumerable<int> BuddiesOf (int id)
		{
			return Buddies.Where (b => b [0] == id || b [1] == id).Select (b => b [0] == id ? b [1] : b [0]).Distinct ();
		}
	}

	/// <summary>Builds and reads SFSObjects.</summary>
	public static class Sfs
	{
		/// <summary>An SFSObject from name, value pairs; the value's C# type picks the Put method.</summary>
		public static ISFSObject Obj (params object[] kv)
		{
			var o = new SFSObject ();
			for (int i = 0; i < kv.Length; i += 2) {
				string k = (string)kv [i];
				object v = kv [i + 1];
				if (v is int) o.PutInt (k, (int)v);
				else if (v is long) o.PutLong (k, (long)v);
				else if (v is bool) o.PutBool (k, (bool)v);
				else if (v is double) o.PutDouble (k, (double)v);
				else if (v is float) o.PutFloat (k, (float)v);
				else if (v is byte) o.PutByte (k, (byte)v);
				else if (v is ISFSArray) o.PutSFSArray (k, (ISFSArray)v);
				else if (v is ISFSObject) o.PutSFSObject (k, (ISFSObject)v);
				else o.PutUtfString (k, (string)v ?? string.Empty);
			}
			return o;
		}

		public static ISFSArray Arr (IEnumerable<ISFSObject> items)
		{
			var a = new SFSArray ();
			foreach (var o in items)
				a.AddSFSObject (o);
			return a;
		}
	}
}
