// SmartFox client replacement: the client (connection, requests, event queue, this client's view of users,
// rooms and buddies) and its link to a game server running in the same process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Managers;
using Sfs2X.Entities.Variables;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X.Util
{
	public class ConfigData
	{
		public string Host = "127.0.0.1";
		public int Port = 9933;
		public string UdpHost = "127.0.0.1";
		public int UdpPort = 9933;
		public string Zone;
		public bool Debug;
	}
}

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate (BaseEvent evt);

	public class BaseEvent
	{
		public BaseEvent (string type, Hashtable args = null) { Type = type; Params = args ?? new Hashtable (); }
		public string Type { get; private set; }
		public IDictionary Params { get; set; }
		public object Target { get; set; }
		public override string ToString () { return Type + " " + string.Join (", ", Params.Keys.Cast<object> ().Select (k => k + "=" + Params [k])); }
	}

	public class SFSEvent : BaseEvent
	{
		public SFSEvent (string type, Hashtable args = null) : base (type, args) { }
		public const string CONNECTION = "connection", CONNECTION_LOST = "connectionLost", CONNECTION_RETRY = "connectionRetry", CONNECTION_RESUME = "connectionResume";
		public const string CONFIG_LOAD_SUCCESS = "configLoadSuccess", CONFIG_LOAD_FAILURE = "configLoadFailure";
		public const string LOGIN = "login", LOGIN_ERROR = "loginError", LOGOUT = "logout";
		public const string ROOM_ADD = "roomAdd", ROOM_REMOVE = "roomRemove", ROOM_CREATION_ERROR = "roomCreationError";
		public const string ROOM_JOIN = "roomJoin", ROOM_JOIN_ERROR = "roomJoinError", USER_ENTER_ROOM = "userEnterRoom", USER_EXIT_ROOM = "userExitRoom", USER_COUNT_CHANGE = "userCountChange";
		public const string USER_VARIABLES_UPDATE = "userVariablesUpdate", ROOM_VARIABLES_UPDATE = "roomVariablesUpdate";
		public const string EXTENSION_RESPONSE = "extensionResponse", PUBLIC_MESSAGE = "publicMessage", PRIVATE_MESSAGE = "privateMessage", OBJECT_MESSAGE = "objectMessage";
		public const string ADMIN_MESSAGE = "adminMessage", MODERATOR_MESSAGE = "moderatorMessage";
	}

	public class SFSBuddyEvent : BaseEvent
	{
		public SFSBuddyEvent (string type, Hashtable args = null) : base (type, args) { }
		public const string BUDDY_LIST_INIT = "buddyListInit", BUDDY_ADD = "buddyAdd", BUDDY_REMOVE = "buddyRemove", BUDDY_ERROR = "buddyError";
		public const string BUDDY_ONLINE_STATE_UPDATE = "buddyOnlineStateChange", BUDDY_VARIABLES_UPDATE = "buddyVariablesUpdate";
	}

	/// <summary>What a client reaches at a host and port: the game server of this process implements it.</summary>
	public interface ServerLink
	{
		void Open (ClientLink client);
		/// <summary>A copy of the client's request.</summary>
		void Request (ClientLink client, BaseRequest request);
		/// <summary>The client disconnected.</summary>
		void Close (ClientLink client);
		/// <summary>A client processes its events.</summary>
		void Tick ();
	}

	/// <summary>One client's connection, as the server holds it.</summary>
	public class ClientLink
	{
		static readonly Dictionary<string, ServerLink> servers = new Dictionary<string, ServerLink> ();
		/// <summary>Makes a server reachable at host:port in this process.</summary>
		public static void Register (string host, int port, ServerLink server) { servers [Key (host, port)] = server; }
		public static void Unregister (string host, int port) { servers.Remove (Key (host, port)); }
		internal static ServerLink Find (string host, int port) { ServerLink s; return servers.TryGetValue (Key (host, port), out s) ? s : null; }
		static string Key (string host, int port) { return (host ?? "").Trim ().ToLowerInvariant () + ":" + port; }

		internal readonly SmartFox Client;
		internal readonly ServerLink Server;
		internal ClientLink (SmartFox client, ServerLink server) { Client = client; Server = server; IsOpen = true; }
		/// <summary>The server's own data about this connection.</summary>
		public object Session;
		public bool IsOpen { get; internal set; }

		/// <summary>A reply or push from the server: the client copies it at once and queues it as an event.
		/// "user", "sender", "room", "buddy", "buddyList" hold the server's SFSUser / SFSRoom / SFSBuddy descriptions;
		/// the type "$rooms" {rooms} tells the zone's rooms without an event.</summary>
		public void Push (string type, Hashtable args) { if (IsOpen) Client.Receive (type, args); }

		/// <summary>The server closes the connection: the client gets CONNECTION_LOST.</summary>
		public void Drop (string reason) { if (IsOpen) Client.Lost (reason); }
	}
}

namespace Sfs2X
{
	public class SmartFox
	{
		readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>> ();
		readonly Queue<BaseEvent> events = new Queue<BaseEvent> ();
		readonly Dictionary<int, SFSUser> users = new Dictionary<int, SFSUser> ();
		ClientLink link;
		bool failing;

		public SmartFox () { RoomManager = new SFSRoomManager (); BuddyManager = new SFSBuddyManager (); ThreadSafeMode = true; }
		public SmartFox (bool debug) : this () { Debug = debug; }

		/// <summary>
		/// ThreadSafeMode is stored but never read, so events always wait for ProcessEvents. The
		/// real client, with ThreadSafeMode false, dispatches events on its own thread as they
		/// arrive.
		/// </summary>
		public bool ThreadSafeMode { get; set; }
		public bool Debug { get; set; }
		public ConfigData Config { get; private set; }
		public bool IsConnected { get { return link != null && link.IsOpen; } }
		public User MySelf { get; private set; }
		public string CurrentZone { get; private set; }
		public Room LastJoinedRoom { get; private set; }
		public List<Room> JoinedRooms { get { return RoomManager.GetJoinedRooms (); } }
		public SFSRoomManager RoomManager { get; private set; }
		public SFSBuddyManager BuddyManager { get; private set; }
		public Room GetRoomById (int id) { return RoomManager.GetRoomById (id); }
		public Room GetRoomByName (string name) { return RoomManager.GetRoomByName (name); }

		/// <summary>Connects again with the last configuration.</summary>
		public void Connect () { Connect (Config); }
		public void Connect (string host, int port) { Connect (new ConfigData { Host = host, Port = port, Zone = Config == null ? null : Config.Zone }); }
		/// <summary>Reaches the server registered for the host and port; CONNECTION {success, errorMessage} follows.</summary>
		public void Connect (ConfigData cfg)
		{
			if (IsConnected || failing)
				return;
			Config = cfg;
			// The server is looked up among those registered in this process with
			// ClientLink.Register. The real client opens a socket to the host and port instead. An
			// unregistered host:port therefore fails here even when a real server listens there.
			var server = cfg == null ? null : ClientLink.Find (cfg.Host, cfg.Port);
			if (server == null) {
				failing = true;
				Queue (new SFSEvent (SFSEvent.CONNECTION, new Hashtable { { "success", false },
					{ "errorMessage", cfg == null ? "No connection settings" : "Connection failed: no server answers at " + cfg.Host + ":" + cfg.Port } }));
				return;
			}
			link = new ClientLink (this, server);
			server.Open (link);
			Queue (new SFSEvent (SFSEvent.CONNECTION, new Hashtable { { "success", true } }));
		}

		public void Disconnect ()
		{
			if (!IsConnected)
				return;
			var l = link;
			l.IsOpen = false;
			l.Server.Close (l);
			Lost ("manual");
		}

		internal void Lost (string reason)
		{
			link.IsOpen = false;
			Clear ();
			Queue (new SFSEvent (SFSEvent.CONNECTION_LOST, new Hashtable { { "reason", reason } }));
		}

		public void Send (IRequest request)
		{
			if (!IsConnected) {
				if (Debug) Console.Error.WriteLine ("[SFS] not connected, dropped " + request.GetType ().Name);
				return;
			}
			var copy = ((BaseRequest)request).Copy ();
			if (copy is LoginRequest && ((LoginRequest)copy).ZoneName == null && Config != null)
				((LoginRequest)copy).ZoneName = Config.Zone;
			// The request copy is handed straight to the in-process server. The real client
			// serializes the request and writes it to its socket.
			link.Server.Request (link, copy);
		}

		/// <summary>Dispatches the events queued before this call to their listeners.</summary>
		public void ProcessEvents ()
		{
			// Before dispatching, ProcessEvents drives the in-process server's Tick. The real
			// client has no server to drive here and only dispatches its queued events.
			if (IsConnected)
				link.Server.Tick ();
			for (int n = events.Count; n > 0 && events.Count > 0; n--) {
				var e = events.Dequeue ();
				if (e.Type == SFSEvent.CONNECTION && !(bool)e.Params ["success"])
					failing = false;
				Dispatch (e);
			}
		}

		public void AddEventListener (string eventType, EventListenerDelegate listener)
		{
			List<EventListenerDelegate> l;
			if (!listeners.TryGetValue (eventType, out l))
				listeners [eventType] = l = new List<EventListenerDelegate> ();
			if (!l.Contains (listener))
				l.Add (listener);
		}

		public void RemoveEventListener (string eventType, EventListenerDelegate listener)
		{
			List<EventListenerDelegate> l;
			if (listeners.TryGetValue (eventType, out l))
				l.Remove (listener);
		}

		public void RemoveAllEventListeners () { listeners.Clear (); }

		void Queue (BaseEvent e) { e.Target = this; events.Enqueue (e); }

		void Dispatch (BaseEvent e)
		{
			List<EventListenerDelegate> l;
			if (!listeners.TryGetValue (e.Type, out l))
				return;
			foreach (var d in l.ToList ())
				if (listeners.TryGetValue (e.Type, out l) && l.Contains (d))
					d (e);
		}

		void Clear ()
		{
			MySelf = null;
			CurrentZone = null;
			LastJoinedRoom = null;
			users.Clear ();
			RoomManager.rooms.Clear ();
			BuddyManager.buddies.Clear ();
			BuddyManager.myVariables.Clear ();
			BuddyManager.Inited = false;
		}

		/// <summary>A server push: the data is copied into this client's own objects, then queued as an event.</summary>
		internal void Receive (string type, Hashtable args)
		{
			var p = new Hashtable ();
			foreach (DictionaryEntry e in args)
				p [e.Key] = DefaultSFSDataSerializer.Copy (e.Value, true);
			var room = p ["room"] as SFSRoom;
			var user = p ["user"] as SFSUser;
			var buddy = p ["buddy"] as SFSBuddy;
			SFSRoom r;
			SFSUser u;
			switch (type) {
			case "$rooms":
				foreach (SFSRoom x in (IList)p ["rooms"])
					ImportRoom (x, true);
				return;
			case SFSEvent.LOGIN:
				Clear ();
				MySelf = u = ImportUser (user, true);
				u.IsItMe = true;
				p ["user"] = u;
				CurrentZone = p ["zone"] as string;
				break;
			case SFSEvent.LOGOUT:
				Clear ();
				break;
			case SFSEvent.ROOM_REMOVE:
				p ["room"] = r = ImportRoom (room, false);
				RoomManager.rooms.Remove (r);
				if (LastJoinedRoom == r) LastJoinedRoom = null;
				break;
			case SFSEvent.ROOM_JOIN:
				p ["room"] = r = ImportRoom (room, true);
				r.IsJoined = true;
				LastJoinedRoom = r;
				break;
			case SFSEvent.USER_ENTER_ROOM:
			case SFSEvent.USER_EXIT_ROOM:
				p ["user"] = u = ImportUser (user, type == SFSEvent.USER_ENTER_ROOM);
				p ["room"] = r = ImportRoom (room, false);
				if (type == SFSEvent.USER_ENTER_ROOM)
					r.AddUser (u);
				else
					r.RemoveUser (u);
				if (u.IsItMe && type == SFSEvent.USER_EXIT_ROOM) {
					r.IsJoined = false;
					if (LastJoinedRoom == r) LastJoinedRoom = JoinedRooms.LastOrDefault ();
				}
				break;
			case SFSBuddyEvent.BUDDY_LIST_INIT:
				BuddyManager.buddies.Clear ();
				foreach (SFSBuddy b in (IList)p ["buddyList"])
					BuddyManager.buddies.Add (ImportBuddy (b));
				p ["buddyList"] = BuddyManager.BuddyList;
				foreach (BuddyVariable v in (IList)p ["myVariables"] ?? new ArrayList ())
					BuddyManager.myVariables [v.Name] = (BuddyVariable)((BaseVariable)v).Copy (true);
				p ["myVariables"] = BuddyManager.MyVariables;
				BuddyManager.Inited = true;
				break;
			case SFSBuddyEvent.BUDDY_ADD:
			case SFSBuddyEvent.BUDDY_ONLINE_STATE_UPDATE:
			case SFSBuddyEvent.BUDDY_VARIABLES_UPDATE:
				if (p ["isItMe"] is bool && (bool)p ["isItMe"]) {
					foreach (BuddyVariable v in buddy.GetVariables ())
						BuddyManager.myVariables [v.Name] = (BuddyVariable)((BaseVariable)v).Copy (true);
					p ["buddy"] = null;
					break;
				}
				var local = ImportBuddy (buddy);
				if (!BuddyManager.buddies.Contains (local))
					BuddyManager.buddies.Add (local);
				p ["buddy"] = local;
				break;
			default:
				// ROOM_ADD and USER_COUNT_CHANGE carry the whole room; the others only what changed.
				if (room != null)
					p ["room"] = ImportRoom (room, type == SFSEvent.ROOM_ADD || type == SFSEvent.USER_COUNT_CHANGE);
				if (user != null)
					p ["user"] = ImportUser (user, false);
				if (p ["sender"] is SFSUser)
					p ["sender"] = ImportUser ((SFSUser)p ["sender"], false);
				// a changed variable that the description lacks was deleted
				foreach (string n in (p ["changedVars"] as IEnumerable) ?? new string[0]) {
					if (user != null && !user.ContainsVariable (n)) ((SFSUser)p ["user"]).variables.Remove (n);
					if (room != null && !room.ContainsVariable (n)) ((SFSRoom)p ["room"]).variables.Remove (n);
				}
				break;
			}
			if (p ["changedVars"] is IEnumerable)
				p ["changedVars"] = new ArrayList (((IEnumerable)p ["changedVars"]).Cast<object> ().ToList ());
			Queue (type.StartsWith ("buddy") ? (BaseEvent)new SFSBuddyEvent (type, p) : new SFSEvent (type, p));
		}

		/// <summary>This client's user of that id, updated from the server's description (full: all its variables).</summary>
		SFSUser ImportUser (SFSUser from, bool full)
		{
			SFSUser u;
			if (!users.TryGetValue (from.Id, out u)) {
				users [from.Id] = u = new SFSUser (from.Id, from.Name);
				u.IsItMe = MySelf != null && MySelf.Id == from.Id;
			}
			u.Name = from.Name;
			u.PlayerId = from.PlayerId;
			if (full)
				u.variables.Clear ();
			foreach (var v in from.variables.Values)
				u.SetVariable ((UserVariable)((BaseVariable)v).Copy (true));
			return u;
		}

		/// <summary>This client's room of that id, updated from the server's description (full: all its variables and users).</summary>
		SFSRoom ImportRoom (SFSRoom from, bool full)
		{
			var r = RoomManager.GetRoomById (from.Id) as SFSRoom;
			if (r == null)
				RoomManager.rooms.Add (r = new SFSRoom (from.Id, from.Name, from.GroupId));
			r.Name = from.Name;
			r.GroupId = from.GroupId;
			r.IsGame = from.IsGame;
			r.MaxUsers = from.MaxUsers;
			if (full) {
				r.variables.Clear ();
				r.users.Clear ();
				foreach (SFSUser x in from.users)
					r.users.Add (ImportUser (x, true));
			}
			foreach (var v in from.variables.Values)
				r.SetVariable ((RoomVariable)((BaseVariable)v).Copy (true));
			return r;
		}

		SFSBuddy ImportBuddy (SFSBuddy from)
		{
			var b = BuddyManager.GetBuddyByName (from.Name) as SFSBuddy ?? new SFSBuddy (from.Id, from.Name);
			b.IsOnline = from.IsOnline;
			foreach (var v in from.variables.Values)
				b.SetVariable ((BuddyVariable)((BaseVariable)v).Copy (true));
			return b;
		}
	}
}

namespace Sfs2X.Logging { class Unused { } }
namespace Sfs2X.Exceptions { class Unused { } }
namespace Sfs2X.Entities.Match { class Unused { } }
namespace Sfs2X.Entities.Invitation { class Unused { } }
namespace Sfs2X.Requests.Game { class Unused { } }
namespace Sfs2X.Requests.Mmo { class Unused { } }
namespace Sfs2X.Protocol.ExtProtocol { class Unused { } }
