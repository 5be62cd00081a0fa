// SmartFox client replacement: users, rooms and buddies as one client sees them, and the managers that list them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
	/// <summary>
	/// The SmartFox User also has members such as IsSpectator, IsAdmin and IsModerator, which this
	/// stub does not have.
	/// </summary>
	public interface User
	{
		int Id { get; }
		string Name { get; }
		int PlayerId { get; }
		bool IsPlayer { get; }
		bool IsItMe { get; }
		Hashtable Properties { get; set; }
		UserVariable GetVariable (string name);
		List<UserVariable> GetVariables ();
		bool ContainsVariable (string name);
		void SetVariable (UserVariable userVariable);
	}

	public class SFSUser : User
	{
		internal readonly Dictionary<string, UserVariable> variables = new Dictionary<string, UserVariable> ();
		/// <summary>The stand-in gives a user one player id, equal to its id.</summary>
		public SFSUser (int id, string name) { Id = id; Name = name; PlayerId = id; Properties = new Hashtable (); }
		public int Id { get; private set; }
		public string Name { get; internal set; }
		public int PlayerId { get; internal set; }
		public bool IsPlayer { get { return PlayerId > 0; } }
		public bool IsItMe { get; internal set; }
		public Hashtable Properties { get; set; }
		public UserVariable GetVariable (string name) { UserVariable v; return variables.TryGetValue (name, out v) ? v : null; }
		public List<UserVariable> GetVariables () { return variables.Values.ToList (); }
		public bool ContainsVariable (string name) { return variables.ContainsKey (name); }
		/// <summary>Sets the variable in this view; a null one removes it.</summary>
		public void SetVariable (UserVariable userVariable)
		{
			if (userVariable.IsNull ()) variables.Remove (userVariable.Name); else variables [userVariable.Name] = userVariable;
		}
		public override string ToString () { return "[User: " + Name + ", Id: " + Id + ", isMe: " + IsItMe + "]"; }
	}

	/// <summary>
	/// The SmartFox Room also has IsHidden, IsPasswordProtected, MaxSpectators, SpectatorList and
	/// SpectatorCount, which this stub does not have.
	/// </summary>
	public interface Room
	{
		int Id { get; }
		string Name { get; }
		string GroupId { get; }
		bool IsGame { get; }
		bool IsJoined { get; }
		int MaxUsers { get; }
		int UserCount { get; }
		List<User> UserList { get; }
		List<User> PlayerList { get; }
		Hashtable Properties { get; set; }
		RoomVariable GetVariable (string name);
		List<RoomVariable> GetVariables ();
		bool ContainsVariable (string name);
		void SetVariable (RoomVariable roomVariable);
		User GetUserById (int id);
		User GetUserByName (string name);
		bool ContainsUser (User user);
	}

	public class SFSRoom : Room
	{
		internal readonly Dictionary<string, RoomVariable> variables = new Dictionary<string, RoomVariable> ();
		internal readonly List<User> users = new List<User> ();
		public SFSRoom (int id, string name, string groupId = "default") { Id = id; Name = name; GroupId = groupId; Properties = new Hashtable (); }
		public int Id { get; private set; }
		public string Name { get; internal set; }
		public string GroupId { get; internal set; }
		public bool IsGame { get; set; }
		public bool IsJoined { get; internal set; }
		public int MaxUsers { get; set; }
		public int UserCount { get { return users.Count; } }
		public List<User> UserList { get { return users.ToList (); } }
		/// <summary>Everyone who joins a game room joins it as a player.</summary>
		public List<User> PlayerList { get { return IsGame ? users.Where (u => u.IsPlayer).ToList () : new List<User> (); } }
		public Hashtable Properties { get; set; }
		public RoomVariable GetVariable (string name) { RoomVariable v; return variables.TryGetValue (name, out v) ? v : null; }
		public List<RoomVariable> GetVariables () { return variables.Values.ToList (); }
		public bool ContainsVariable (string name) { return variables.ContainsKey (name); }
		/// <summary>Sets the variable in this view; a null one removes it.</summary>
		public void SetVariable (RoomVariable roomVariable)
		{
			if (roomVariable.IsNull ()) variables.Remove (roomVariable.Name); else variables [roomVariable.Name] = roomVariable;
		}
		public User GetUserById (int id) { return users.FirstOrDefault (u => u.Id == id); }
		public User GetUserByName (string name) { return users.FirstOrDefault (u => u.Name == name); }
		public bool ContainsUser (User user) { return users.Contains (user); }
		public void AddUser (User user) { if (!users.Contains (user)) users.Add (user); }
		public void RemoveUser (User user) { users.Remove (user); }
		public override string ToString () { return "[Room: " + Name + ", Id: " + Id + ", GroupId: " + GroupId + "]"; }
	}

	public interface Buddy
	{
		int Id { get; }
		string Name { get; }
		bool IsOnline { get; }
		string NickName { get; }
		BuddyVariable GetVariable (string name);
		List<BuddyVariable> GetVariables ();
		bool ContainsVariable (string name);
		List<BuddyVariable> GetOnlineVariables ();
		List<BuddyVariable> GetOfflineVariables ();
		void SetVariable (BuddyVariable bv);
		void SetVariables (IEnumerable<BuddyVariable> variables);
	}

	public class SFSBuddy : Buddy
	{
		internal readonly Dictionary<string, BuddyVariable> variables = new Dictionary<string, BuddyVariable> ();
		public SFSBuddy (int id, string name) { Id = id; Name = name; }
		public int Id { get; private set; }
		public string Name { get; private set; }
		public bool IsOnline { get; set; }
		public string NickName { get { var v = GetVariable (ReservedBuddyVariables.BV_NICKNAME); return v == null ? null : v.GetStringValue (); } }
		public BuddyVariable GetVariable (string name) { BuddyVariable v; return variables.TryGetValue (name, out v) ? v : null; }
		public List<BuddyVariable> GetVariables () { return variables.Values.ToList (); }
		public bool ContainsVariable (string name) { return variables.ContainsKey (name); }
		public List<BuddyVariable> GetOnlineVariables () { return variables.Values.Where (v => !v.IsOffline).ToList (); }
		public List<BuddyVariable> GetOfflineVariables () { return variables.Values.Where (v => v.IsOffline).ToList (); }
		public void SetVariable (BuddyVariable bv) { if (bv.IsNull ()) variables.Remove (bv.Name); else variables [bv.Name] = bv; }
		public void SetVariables (IEnumerable<BuddyVariable> vars) { foreach (var v in vars) SetVariable (v); }
		public override string ToString () { return "[Buddy: " + Name + ", online: " + IsOnline + "]"; }
	}
}

namespace Sfs2X.Entities.Managers
{
	/// <summary>The rooms of the zone that this client knows of.</summary>
	public class SFSRoomManager
	{
		internal readonly List<Room> rooms = new List<Room> ();
		public List<Room> GetRoomList () { return rooms.ToList (); }
		public List<Room> GetRoomListFromGroup (string groupId) { return rooms.Where (r => r.GroupId == groupId).ToList (); }
		public List<Room> GetJoinedRooms () { return rooms.Where (r => r.IsJoined).ToList (); }
		public int GetRoomCount () { return rooms.Count; }
		public Room GetRoomById (int id) { return rooms.FirstOrDefault (r => r.Id == id); }
		public Room GetRoomByName (string name) { return rooms.FirstOrDefault (r => r.Name == name); }
		/// <summary>idOrName: a room id (int) or a room name (string).</summary>
		public bool ContainsRoom (object idOrName) { return Find (idOrName) != null; }
		public bool ContainsRoomInGroup (object idOrName, string groupId) { var r = Find (idOrName); return r != null && r.GroupId == groupId; }
		Room Find (object idOrName) { return idOrName is int ? GetRoomById ((int)idOrName) : GetRoomByName (idOrName as string); }
	}

	public class SFSBuddyManager
	{
		internal readonly List<Buddy> buddies = new List<Buddy> ();
		internal readonly Dictionary<string, BuddyVariable> myVariables = new Dictionary<string, BuddyVariable> ();
		/// <summary>True once BUDDY_LIST_INIT has arrived.</summary>
		public bool Inited { get; set; }
		public List<Buddy> BuddyList { get { return buddies.ToList (); } }
		public List<Buddy> OnlineBuddies { get { return buddies.Where (b => b.IsOnline).ToList (); } }
		public bool ContainsBuddy (string name) { return GetBuddyByName (name) != null; }
		public Buddy GetBuddyByName (string name) { return buddies.FirstOrDefault (b => b.Name == name); }
		public Buddy GetBuddyById (int id) { return buddies.FirstOrDefault (b => b.Id == id); }
		public List<BuddyVariable> MyVariables { get { return myVariables.Values.ToList (); } }
		public BuddyVariable GetMyVariable (string name) { BuddyVariable v; return myVariables.TryGetValue (name, out v) ? v : null; }
	}
}
