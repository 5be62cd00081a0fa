// SmartFox client replacement: the requests a client sends; SmartFox.Send hands the server a copy of each.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Protocol.Serialization;

namespace Sfs2X.Requests
{
	public interface IRequest { }

	public abstract class BaseRequest : IRequest
	{
		/// <summary>What crosses to the server: data deep-copied, rooms by id.</summary>
		internal virtual BaseRequest Copy () { return (BaseRequest)MemberwiseClone (); }
		internal static ISFSObject Copy (ISFSObject o) { return (ISFSObject)DefaultSFSDataSerializer.Copy (o, false); }
		internal static List<T> Copy<T> (IEnumerable<T> vars) where T : Variable { return vars == null ? new List<T> () : vars.Select (v => (T)(object)((BaseVariable)(object)v).Copy (false)).ToList (); }
	}

	public class LoginRequest : BaseRequest
	{
		public LoginRequest (string userName, string password = "", string zoneName = null, ISFSObject parameters = null)
		{ UserName = userName ?? ""; Password = password ?? ""; ZoneName = zoneName; Params = parameters; }
		public string UserName { get; private set; }
		public string Password { get; private set; }
		/// <summary>The zone; when none is given, the Zone of the connection's ConfigData.</summary>
		public string ZoneName { get; internal set; }
		public ISFSObject Params { get; private set; }
		internal override BaseRequest Copy () { var c = (LoginRequest)base.Copy (); c.Params = Copy (Params); return c; }
	}

	public class LogoutRequest : BaseRequest { }

	public class ExtensionRequest : BaseRequest
	{
		/// <summary>
		/// useUDP is ignored in this stub, so every request goes the same way; in SmartFox, true
		/// sends it over UDP.
		/// </summary>
		public ExtensionRequest (string extCmd, ISFSObject parameters, Room room = null, bool useUDP = false)
		{ Command = extCmd; Params = parameters ?? new SFSObject (); RoomId = room == null ? -1 : room.Id; }
		public string Command { get; private set; }
		public ISFSObject Params { get; private set; }
		/// <summary>The room whose extension answers, -1 for the zone's extension.</summary>
		public int RoomId { get; private set; }
		internal override BaseRequest Copy () { var c = (ExtensionRequest)base.Copy (); c.Params = Copy (Params); return c; }
	}

	public class RoomExtension
	{
		public RoomExtension (string id, string className) { Id = id; ClassName = className; }
		public string Id { get; private set; }
		public string ClassName { get; private set; }
		public string PropertiesFile { get; set; }
	}

	public class RoomSettings
	{
		public RoomSettings (string name) { Name = name; GroupId = "default"; MaxUsers = 10; MaxVariables = 5; Variables = new List<RoomVariable> (); }
		public string Name { get; set; }
		public string Password { get; set; }
		public string GroupId { get; set; }
		public bool IsGame { get; set; }
		public int MaxUsers { get; set; }
		public int MaxSpectators { get; set; }
		public int MaxVariables { get; set; }
		public List<RoomVariable> Variables { get; set; }
		public RoomExtension Extension { get; set; }
	}

	public class CreateRoomRequest : BaseRequest
	{
		/// <summary>
		/// roomToLeave is ignored in this stub; in SmartFox, with autoJoin, the client leaves that
		/// room after joining the new one.
		/// </summary>
		public CreateRoomRequest (RoomSettings settings, bool autoJoin = false, Room roomToLeave = null) { Settings = settings; AutoJoin = autoJoin; }
		public RoomSettings Settings { get; private set; }
		public bool AutoJoin { get; private set; }
		internal override BaseRequest Copy ()
		{
			var c = (CreateRoomRequest)base.Copy ();
			var s = Settings;
			c.Settings = new RoomSettings (s.Name) { Password = s.Password, GroupId = s.GroupId, IsGame = s.IsGame, MaxUsers = s.MaxUsers, MaxSpectators = s.MaxSpectators,
				MaxVariables = s.MaxVariables, Variables = Copy (s.Variables), Extension = s.Extension == null ? null : new RoomExtension (s.Extension.Id, s.Extension.ClassName) };
			return c;
		}
	}

	public class JoinRoomRequest : BaseRequest
	{
		/// <summary>id: the room's id (int) or name (string).</summary>
		public JoinRoomRequest (object id, string pass = null, int? roomIdToLeave = null, bool asSpect = false) { IdOrName = id is Room ? ((Room)id).Id : id; Password = pass; }
		public object IdOrName { get; private set; }
		public string Password { get; private set; }
	}

	public class LeaveRoomRequest : BaseRequest
	{
		public LeaveRoomRequest (Room theRoom = null) { RoomId = theRoom == null ? -1 : theRoom.Id; }
		/// <summary>-1: the room joined last.</summary>
		public int RoomId { get; private set; }
	}

	public class SetUserVariablesRequest : BaseRequest
	{
		public SetUserVariablesRequest (ICollection<UserVariable> userVariables) { Variables = userVariables.ToList (); }
		public List<UserVariable> Variables { get; private set; }
		internal override BaseRequest Copy () { var c = (SetUserVariablesRequest)base.Copy (); c.Variables = Copy (Variables); return c; }
	}

	public class SetRoomVariablesRequest : BaseRequest
	{
		public SetRoomVariablesRequest (ICollection<RoomVariable> roomVariables, Room room = null) { Variables = roomVariables.ToList (); RoomId = room == null ? -1 : room.Id; }
		public List<RoomVariable> Variables { get; private set; }
		/// <summary>-1: the room joined last.</summary>
		public int RoomId { get; private set; }
		internal override BaseRequest Copy () { var c = (SetRoomVariablesRequest)base.Copy (); c.Variables = Copy (Variables); return c; }
	}

	public class PublicMessageRequest : BaseRequest
	{
		public PublicMessageRequest (string message, ISFSObject parameters = null, Room targetRoom = null) { Message = message; Params = parameters; RoomId = targetRoom == null ? -1 : targetRoom.Id; }
		public string Message { get; private set; }
		public ISFSObject Params { get; private set; }
		/// <summary>-1: the room joined last.</summary>
		public int RoomId { get; private set; }
		internal override BaseRequest Copy () { var c = (PublicMessageRequest)base.Copy (); c.Params = Copy (Params); return c; }
	}
}

namespace Sfs2X.Requests.Buddylist
{
	public class InitBuddyListRequest : BaseRequest { }

	public class AddBuddyRequest : BaseRequest
	{
		public AddBuddyRequest (string buddyName) { BuddyName = buddyName; }
		public string BuddyName { get; private set; }
	}

	public class SetBuddyVariablesRequest : BaseRequest
	{
		public SetBuddyVariablesRequest (List<BuddyVariable> buddyVariables) { Variables = buddyVariables.ToList (); }
		public List<BuddyVariable> Variables { get; private set; }
		internal override BaseRequest Copy () { var c = (SetBuddyVariablesRequest)base.Copy (); c.Variables = Copy (Variables); return c; }
	}
}
