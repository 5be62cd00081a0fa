// Game server stand-in: the core that stands in for SmartFoxServer (zones, users, rooms, variables, messages,
// buddies) and its link to the SmartFox clients of this process. The game's extensions plug in through ServerApi.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Requests.Buddylist;

namespace GameServer
{
	public partial class ServerRoom
	{
		public Zone Zone;
		public bool IsGame;
		/// <summary>Who created the room; an empty room is removed once its creator has left the zone.</summary>
		public ServerUser Creator;
	}

	public partial class ServerUser
	{
		/// <summary>The connection of this user.</summary>
		public ClientLink Link;
	}

	public partial class Server : ServerLink
	{
		/// <summary>Exceptions thrown by extensions (each is also written to standard error); the client never sees them.</summary>
		public readonly List<Exception> Errors = new List<Exception> ();
		public string Host;
		public int Port;
		int lastUserId, lastRoomId;
		bool ticking;
		readonly Dictionary<string, List<string>> buddyLists = new Dictionary<string, List<string>> ();
		readonly Dictionary<string, Dictionary<string, BuddyVariable>> buddyVars = new Dictionary<string, Dictionary<string, BuddyVariable>> ();

		/// <summary>Creates Server.Instance and makes it reachable for the SmartFox clients at host:port.</summary>
		public static Server Start (string host = "127.0.0.1", int port = 9933)
		{
			Instance = new Server { Host = host, Port = port };
			ClientLink.Register (host, port, Instance);
			return Instance;
		}

		/// <summary>Adds a zone run by ext (which gets Server and Zone, then Init).</summary>
		public Zone AddZone (string name, Extension ext)
		{
			var z = new Zone { Name = name, Extension = ext };
			Zones [name] = z;
			if (ext != null) {
				ext.Server = this;
				ext.Zone = z;
				Call (ext.Init);
			}
			return z;
		}

		/// <summary>Everyone logged in, in every zone.</summary>
		public IEnumerable<ServerUser> Users { get { return Zones.Values.SelectMany (z => z.Users).ToList (); } }

		/// <summary>Drops the user's connection: the client gets CONNECTION_LOST, the user leaves as on a logout.</summary>
		public void Drop (ServerUser user, string reason = "idle")
		{
			var l = user.Link;
			if (l == null)
				return;
			l.Drop (reason);
			Close (l);
		}

		void Call (Action a)
		{
			try {
				a ();
			} catch (Exception e) {
				Errors.Add (e);
				Console.Error.WriteLine ("GameServer: " + e);
			}
		}

		// ---- the link ----

		public void Open (ClientLink client) { }

		public void Close (ClientLink client)
		{
			var u = client.Session as ServerUser;
			if (u != null)
				Logout (u, false);
		}

		public void Tick ()
		{
			if (ticking)
				return;
			ticking = true;
			try {
				float now = Clock ();
				foreach (var z in Zones.Values.ToList ()) {
					if (z.Extension != null)
						Call (() => z.Extension.Tick (now));
					foreach (var r in z.Rooms.ToList ())
						if (r.Extension != null)
							Call (() => r.Extension.Tick (now));
				}
			} finally {
				ticking = false;
			}
		}

		public void Request (ClientLink client, BaseRequest request)
		{
			// Extensions get their Tick only here, before each client request, and wherever Tick
			// is called from outside, with the time read from Clock; SmartFoxServer runs extension
			// timers on its own threads whether or not a client sends anything.
			Tick ();
			var u = client.Session as ServerUser;
			if (request is LoginRequest) {
				Login (client, (LoginRequest)request);
				return;
			}
			if (u == null)
				return;
			ServerRoom room;
			if (request is LogoutRequest)
				Logout (u, true);
			else if (request is ExtensionRequest) {
				var q = (ExtensionRequest)request;
				room = q.RoomId < 0 ? null : u.Zone.Rooms.Find (x => x.Id == q.RoomId);
				var ext = q.RoomId < 0 ? u.Zone.Extension : room == null ? null : room.Extension;
				if (ext != null)
					Call (() => ext.HandleRequest (q.Command, u, q.Params));
			} else if (request is CreateRoomRequest)
				CreateRoom (u, ((CreateRoomRequest)request).Settings, ((CreateRoomRequest)request).AutoJoin);
			else if (request is JoinRoomRequest) {
				var id = ((JoinRoomRequest)request).IdOrName;
				room = u.Zone.Rooms.Find (x => id is int ? x.Id == (int)id : x.Name == id as string);
				if (room == null)
					Error (u, SFSEvent.ROOM_JOIN_ERROR, 19, "The room " + id + " does not exist");
				else
					Join (u, room);
			} else if (request is LeaveRoomRequest) {
				room = Target (u, ((LeaveRoomRequest)request).RoomId);
				if (room != null && room.Users.Contains (u))
					Leave (u, room);
			} else if (request is SetUserVariablesRequest)
				SetUserVariables (u, ((SetUserVariablesRequest)request).Variables.ToArray (), true);
			else if (request is SetRoomVariablesRequest) {
				room = Target (u, ((SetRoomVariablesRequest)request).RoomId);
				if (room != null)
					SetRoomVariables (u, room, ((SetRoomVariablesRequest)request).Variables.ToArray ());
			} else if (request is PublicMessageRequest) {
				var q = (PublicMessageRequest)request;
				room = Target (u, q.RoomId);
				if (room != null && room.Users.Contains (u))
					Push (room.Users, SFSEvent.PUBLIC_MESSAGE, new Hashtable { { "sender", Dto (u, false) }, { "message", q.Message }, { "room", Dto (room, false) }, { "data", q.Params } });
			} else if (request is InitBuddyListRequest)
				Push (u, SFSBuddyEvent.BUDDY_LIST_INIT, new Hashtable { { "buddyList", new ArrayList (BuddyList (u.Name).Select (Buddy).ToList ()) },
					{ "myVariables", new ArrayList (BuddyVars (u.Name).Values.ToList ()) } });
			else if (request is AddBuddyRequest)
				AddBuddy (u, ((AddBuddyRequest)request).BuddyName);
			else if (request is SetBuddyVariablesRequest)
				SetBuddyVariables (u, ((SetBuddyVariablesRequest)request).Variables);
		}

		ServerRoom Target (ServerUser u, int roomId) { return roomId < 0 ? u.Room : u.Zone.Rooms.Find (x => x.Id == roomId); }

		// ---- what reaches the clients ----

		void Push (IEnumerable<ServerUser> to, string type, Hashtable args)
		{
			foreach (var u in to.ToList ())
				Push (u, type, args);
		}

		void Push (ServerUser to, string type, Hashtable args)
		{
			if (to.Link != null)
				to.Link.Push (type, args);
		}

		void Error (ServerUser to, string type, short code, string message) { Push (to, type, new Hashtable { { "errorMessage", message }, { "errorCode", code } }); }

		/// <summary>The user as the clients receive it (with its variables, or with the given ones only).</summary>
		static SFSUser Dto (ServerUser u, bool withVariables, IEnumerable<UserVariable> only = null)
		{
			var d = new SFSUser (u.Id, u.Name);
			if (withVariables || only != null)
				foreach (var v in only ?? u.Variables.Values)
					if (!v.IsNull ())
						d.SetVariable (v);
			return d;
		}

		/// <summary>The room as the clients receive it (full: all its variables and users).</summary>
		static SFSRoom Dto (ServerRoom r, bool full, IEnumerable<RoomVariable> only = null)
		{
			var d = new SFSRoom (r.Id, r.Name, r.GroupId) { IsGame = r.IsGame, MaxUsers = r.MaxUsers };
			if (full || only != null)
				foreach (var v in only ?? r.Variables.Values)
					if (!v.IsNull ())
						d.SetVariable (v);
			if (full)
				foreach (var u in r.Users)
					d.AddUser (Dto (u, true));
			return d;
		}

		/// <summary>core: EXTENSION_RESPONSE {cmd, params, room} to each user.</summary>
		public void SendExtension (string cmd, ISFSObject data, IEnumerable<ServerUser> to, ServerRoom room)
		{
			Push (to, SFSEvent.EXTENSION_RESPONSE, new Hashtable { { "cmd", cmd }, { "params", data ?? new SFSObject () }, { "room", room == null ? null : Dto (room, false) } });
		}

		/// <summary>core: ADMIN_MESSAGE {message} to each user.</summary>
		public void AdminMessage (string message, IEnumerable<ServerUser> to)
		{
			Push (to, SFSEvent.ADMIN_MESSAGE, new Hashtable { { "message", message }, { "data", new SFSObject () } });
		}

		// ---- zones and users ----

		void Login (ClientLink l, LoginRequest q)
		{
			var fake = new ServerUser { Link = l };
			Zone z;
			if (l.Session != null)
				Error (fake, SFSEvent.LOGIN_ERROR, 6, "You are already logged in");
			else if (!Zones.TryGetValue (q.ZoneName ?? "", out z))
				Error (fake, SFSEvent.LOGIN_ERROR, 2, "The zone " + q.ZoneName + " does not exist");
			else {
				var u = new ServerUser { Id = ++lastUserId, Zone = z, Link = l };
				u.Name = q.UserName == "" ? "Guest#" + u.Id : q.UserName;
				string err = z.Extension == null ? null : "The login failed";
				if (z.Extension != null)
					Call (() => err = z.Extension.Login (u, q.UserName, q.Password));
				if (err != null) {
					Error (fake, SFSEvent.LOGIN_ERROR, 3, err);
					return;
				}
				l.Session = u;
				z.Users.Add (u);
				Push (u, SFSEvent.LOGIN, new Hashtable { { "user", Dto (u, true) }, { "zone", z.Name }, { "data", new SFSObject () } });
				Push (u, "$rooms", new Hashtable { { "rooms", new ArrayList (z.Rooms.Select (r => Dto (r, true)).ToList ()) } });
				BuddyOnline (u.Name);
			}
		}

		/// <summary>A logout (the client gets LOGOUT) or a closed connection: UserLeft, then the user leaves its rooms and the zone.</summary>
		void Logout (ServerUser u, bool reply)
		{
			var z = u.Zone;
			var rooms = z.Rooms.Where (r => r.Users.Contains (u)).ToList ();
			if (z.Extension != null)
				Call (() => z.Extension.UserLeft (u));
			foreach (var r in rooms)
				if (r.Extension != null)
					Call (() => r.Extension.UserLeft (u));
			foreach (var r in rooms)
				Leave (u, r);
			z.Users.Remove (u);
			if (u.Link.Session == u)
				u.Link.Session = null;
			foreach (var r in z.Rooms.Where (r => r.Creator == u).ToList ())
				RemoveIfEmpty (r);
			BuddyOnline (u.Name);
			if (reply)
				Push (u, SFSEvent.LOGOUT, new Hashtable { { "zoneName", z.Name } });
		}

		/// <summary>core: sets the user's variables (a null one deletes) and sends USER_VARIABLES_UPDATE {user, changedVars} to the users
		/// of the user's room (or to the user alone); a client's request then reaches the extensions' UserVariablesUpdated.</summary>
		public void SetUserVariables (ServerUser user, UserVariable[] vars, bool byClient = false)
		{
			foreach (var v in vars)
				if (v.IsNull ())
					user.Variables.Remove (v.Name);
				else
					user.Variables [v.Name] = v;
			Push (user.Room != null ? user.Room.Users : new List<ServerUser> { user }, SFSEvent.USER_VARIABLES_UPDATE,
				new Hashtable { { "user", Dto (user, false, vars) }, { "changedVars", new ArrayList (vars.Select (v => v.Name).ToList ()) } });
			if (!byClient)
				return;
			var changed = vars.ToList ();
			if (user.Zone.Extension != null)
				Call (() => user.Zone.Extension.UserVariablesUpdated (user, changed));
			foreach (var r in user.Zone.Rooms.Where (r => r.Users.Contains (user) && r.Extension != null).ToList ())
				Call (() => r.Extension.UserVariablesUpdated (user, changed));
		}

		// ---- rooms ----

		void CreateRoom (ServerUser u, RoomSettings s, bool autoJoin)
		{
			var z = u.Zone;
			Func<RoomExtension> make = null;
			if (string.IsNullOrEmpty (s.Name) || z.Rooms.Any (r => r.Name == s.Name)) {
				Error (u, SFSEvent.ROOM_CREATION_ERROR, 12, "A room named '" + s.Name + "' already exists");
				return;
			}
			if (s.Extension != null && !RoomExtensions.TryGetValue (s.Extension.ClassName, out make)) {
				Error (u, SFSEvent.ROOM_CREATION_ERROR, 12, "No room extension " + s.Extension.ClassName);
				return;
			}
			var room = new ServerRoom { Id = ++lastRoomId, Name = s.Name, GroupId = s.GroupId ?? "default", MaxUsers = s.MaxUsers, IsGame = s.IsGame, Owner = u, Creator = u, Zone = z };
			foreach (var v in s.Variables.Where (v => !v.IsNull ()))
				room.Variables [v.Name] = v;
			z.Rooms.Add (room);
			if (make != null) {
				room.Extension = make ();
				room.Extension.Room = room;
				room.Extension.Server = this;
				room.Extension.Zone = z;
			}
			Push (z.Users, SFSEvent.ROOM_ADD, new Hashtable { { "room", Dto (room, true) } });
			if (room.Extension != null)
				Call (room.Extension.Init);
			if (autoJoin)
				Join (u, room);
		}

		/// <summary>ROOM_JOIN to the user, USER_ENTER_ROOM to the others, then UserJoinedRoom; the previous room is left first.</summary>
		void Join (ServerUser u, ServerRoom room)
		{
			if (room.Users.Contains (u)) {
				Error (u, SFSEvent.ROOM_JOIN_ERROR, 21, "You are already in the room " + room.Name);
				return;
			}
			if (room.MaxUsers > 0 && room.Users.Count >= room.MaxUsers) {
				Error (u, SFSEvent.ROOM_JOIN_ERROR, 20, "The room " + room.Name + " is full");
				return;
			}
			if (u.Room != null && u.Room.Users.Contains (u))
				Leave (u, u.Room);
			room.Users.Add (u);
			u.Room = room;
			Push (u, SFSEvent.ROOM_JOIN, new Hashtable { { "room", Dto (room, true) } });
			Push (room.Users.Where (x => x != u), SFSEvent.USER_ENTER_ROOM, new Hashtable { { "user", Dto (u, true) }, { "room", Dto (room, false) } });
			CountChanged (room);
			if (u.Zone.Extension != null)
				Call (() => u.Zone.Extension.UserJoinedRoom (u, room));
			if (room.Extension != null)
				Call (() => room.Extension.UserJoinedRoom (u, room));
		}

		/// <summary>USER_EXIT_ROOM to the room (the leaver included), then UserLeftRoom.</summary>
		void Leave (ServerUser u, ServerRoom room)
		{
			Push (room.Users, SFSEvent.USER_EXIT_ROOM, new Hashtable { { "user", Dto (u, false) }, { "room", Dto (room, false) } });
			room.Users.Remove (u);
			if (u.Room == room)
				u.Room = null;
			CountChanged (room);
			if (u.Zone.Extension != null)
				Call (() => u.Zone.Extension.UserLeftRoom (u, room));
			if (room.Extension != null)
				Call (() => room.Extension.UserLeftRoom (u, room));
			RemoveIfEmpty (room);
		}

		/// <summary>Every user of the zone keeps the room's users (room lists show who plays).</summary>
		void CountChanged (ServerRoom room)
		{
			// sCount is fixed at 0 because rooms here hold no spectators; SmartFoxServer sends the
			// room's spectator count in this event.
			Push (room.Zone.Users, SFSEvent.USER_COUNT_CHANGE, new Hashtable { { "room", Dto (room, true) }, { "uCount", room.Users.Count }, { "sCount", 0 } });
		}

		void RemoveIfEmpty (ServerRoom room)
		{
			if (room.Users.Count > 0 || (room.Creator != null && room.Zone.Users.Contains (room.Creator)) || !room.Zone.Rooms.Remove (room))
				return;
			Push (room.Zone.Users, SFSEvent.ROOM_REMOVE, new Hashtable { { "room", Dto (room, false) } });
		}

		/// <summary>core: sets the room's variables (a null one deletes) and sends ROOM_VARIABLES_UPDATE {room, changedVars} to every
		/// user of the zone (room lists stay current); when a user set them, the extensions' RoomVariablesUpdated follows.</summary>
		public void SetRoomVariables (ServerUser setter, ServerRoom room, RoomVariable[] vars)
		{
			foreach (var v in vars)
				if (v.IsNull ())
					room.Variables.Remove (v.Name);
				else
					room.Variables [v.Name] = v;
			var z = room.Zone ?? Zones.Values.First (x => x.Rooms.Contains (room));
			Push (z.Users, SFSEvent.ROOM_VARIABLES_UPDATE, new Hashtable { { "room", Dto (room, false, vars) }, { "changedVars", new ArrayList (vars.Select (v => v.Name).ToList ()) } });
			if (setter == null)
				return;
			var changed = vars.ToList ();
			if (z.Extension != null)
				Call (() => z.Extension.RoomVariablesUpdated (setter, room, changed));
			if (room.Extension != null)
				Call (() => room.Extension.RoomVariablesUpdated (setter, room, changed));
		}

		// ---- buddies, kept by user name ----

		List<string> BuddyList (string name)
		{
			List<string> l;
			if (!buddyLists.TryGetValue (name, out l))
				buddyLists [name] = l = new List<string> ();
			return l;
		}

		Dictionary<string, BuddyVariable> BuddyVars (string name)
		{
			Dictionary<string, BuddyVariable> d;
			if (!buddyVars.TryGetValue (name, out d))
				buddyVars [name] = d = new Dictionary<string, BuddyVariable> ();
			return d;
		}

		SFSBuddy Buddy (string name)
		{
			var online = Users.FirstOrDefault (u => u.Name == name);
			var b = new SFSBuddy (online == null ? -1 : online.Id, name) { IsOnline = online != null };
			b.SetVariables (BuddyVars (name).Values);
			return b;
		}

		IEnumerable<ServerUser> Watchers (string name) { return Users.Where (u => u.Name != name && BuddyList (u.Name).Contains (name)); }

		void BuddyOnline (string name)
		{
			Push (Watchers (name), SFSBuddyEvent.BUDDY_ONLINE_STATE_UPDATE, new Hashtable { { "buddy", Buddy (name) }, { "isItMe", false } });
		}

		void AddBuddy (ServerUser u, string name)
		{
			var list = BuddyList (u.Name);
			if (string.IsNullOrEmpty (name) || name == u.Name || list.Contains (name)) {
				Push (u, SFSBuddyEvent.BUDDY_ERROR, new Hashtable { { "errorMessage", name == u.Name ? "You cannot add yourself" : "Cannot add the buddy '" + name + "'" } });
				return;
			}
			list.Add (name);
			Push (u, SFSBuddyEvent.BUDDY_ADD, new Hashtable { { "buddy", Buddy (name) } });
		}

		void SetBuddyVariables (ServerUser u, List<BuddyVariable> vars)
		{
			var mine = BuddyVars (u.Name);
			foreach (var v in vars)
				if (v.IsNull ())
					mine.Remove (v.Name);
				else
					mine [v.Name] = v;
			var names = new ArrayList (vars.Select (v => v.Name).ToList ());
			Push (u, SFSBuddyEvent.BUDDY_VARIABLES_UPDATE, new Hashtable { { "buddy", Buddy (u.Name) }, { "changedVars", names }, { "isItMe", true } });
			Push (Watchers (u.Name), SFSBuddyEvent.BUDDY_VARIABLES_UPDATE, new Hashtable { { "buddy", Buddy (u.Name) }, { "changedVars", names }, { "isItMe", false } });
		}
	}
}
