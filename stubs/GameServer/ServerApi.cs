// Game server stand-in (not SmartFoxServer): the API between the server's core (zones, rooms, users,
// variables, messages, buddies: Server*.cs) and the game's extensions (the zone and room extensions).
// The core fills in the members marked "core"; the extensions only use what stands here.
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The server of this process (core: set by Start).</summary>
		public static Server Instance;
		/// <summary>Simulated time in seconds; the start program points it at the engine's clock.</summary>
		public Func<float> Clock = () => 0f;
		public readonly Dictionary<string, Zone> Zones = new Dictionary<string, Zone> ();
		/// <summary>Room extensions by the class name that a CreateRoomRequest's RoomExtension names.</summary>
		public readonly Dictionary<string, Func<RoomExtension>> RoomExtensions = new Dictionary<string, Func<RoomExtension>> ();
	}

	public partial class Zone
	{
		public string Name;
		public Extension Extension;
		public readonly List<ServerUser> Users = new List<ServerUser> ();
		public readonly List<ServerRoom> Rooms = new List<ServerRoom> ();
	}

	public partial class ServerRoom
	{
		public int Id;
		public string Name;
		public string GroupId;
		public ServerUser Owner;
		public int MaxUsers;
		public readonly List<ServerUser> Users = new List<ServerUser> ();
		public RoomExtension Extension;
		public readonly Dictionary<string, RoomVariable> Variables = new Dictionary<string, RoomVariable> ();
		public RoomVariable GetVariable (string name) { RoomVariable v; return Variables.TryGetValue (name, out v) ? v : null; }
	}

	public partial class ServerUser
	{
		/// <summary>User id; the stand-in gives PlayerId the same value, so the scripts' two readings of "playerId" agree.</summary>
		public int Id;
		public string Name;
		public Zone Zone;
		/// <summary>The room joined last, null when none.</summary>
		public ServerRoom Room;
		/// <summary>The extensions' own data about this user (the account's id, ...).</summary>
		public readonly Dictionary<string, object> Properties = new Dictionary<string, object> ();
		public readonly Dictionary<string, UserVariable> Variables = new Dictionary<string, UserVariable> ();
		public UserVariable GetVariable (string name) { UserVariable v; return Variables.TryGetValue (name, out v) ? v : null; }
	}

	/// <summary>A zone extension; the core calls these hooks and the extension answers through the API below.</summary>
	public abstract class Extension
	{
		public Server Server;
		public Zone Zone;

		public virtual void Init () { }
		/// <summary>A LoginRequest to this zone: null accepts it (LOGIN), else the LOGIN_ERROR errorMessage.</summary>
		public virtual string Login (ServerUser user, string name, string password) { return null; }
		/// <summary>An ExtensionRequest (to the zone, or to the room for a RoomExtension).</summary>
		public virtual void HandleRequest (string cmd, ServerUser sender, ISFSObject data) { }
		public virtual void UserJoinedRoom (ServerUser user, ServerRoom room) { }
		public virtual void UserLeftRoom (ServerUser user, ServerRoom room) { }
		public virtual void UserVariablesUpdated (ServerUser user, List<UserVariable> changed) { }
		public virtual void RoomVariablesUpdated (ServerUser user, ServerRoom room, List<RoomVariable> changed) { }
		/// <summary>Logout or a dropped connection, before the user leaves the zone.</summary>
		public virtual void UserLeft (ServerUser user) { }
		/// <summary>Called by the core on every exchange with a client, with Server.Clock's time.</summary>
		public virtual void Tick (float now) { }

		/// <summary>core: EXTENSION_RESPONSE {cmd, params, room} to each user.</summary>
		public void Send (string cmd, ISFSObject data, IEnumerable<ServerUser> to, ServerRoom room = null) { Server.SendExtension (cmd, data, to, room); }
		public void Send (string cmd, ISFSObject data, ServerUser to, ServerRoom room = null) { Server.SendExtension (cmd, data, new[] { to }, room); }
		/// <summary>core: sets the variables and sends ROOM_VARIABLES_UPDATE to the room's users.</summary>
		public void SetRoomVariables (ServerRoom room, params RoomVariable[] vars) { Server.SetRoomVariables (null, room, vars); }
		/// <summary>core: sets the variables and sends USER_VARIABLES_UPDATE to the users of the user's room.</summary>
		public void SetUserVariables (ServerUser user, params UserVariable[] vars) { Server.SetUserVariables (user, vars); }
		/// <summary>core: ADMIN_MESSAGE {message} to each user.</summary>
		public void AdminMessage (string message, IEnumerable<ServerUser> to) { Server.AdminMessage (message, to); }
	}

	/// <summary>A room's extension; Room is set by the core before Init.</summary>
	public abstract class RoomExtension : Extension
	{
		public ServerRoom Room;
	}
}
