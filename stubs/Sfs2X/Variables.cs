// SmartFox client replacement: user, room and buddy variables (a name and a typed value).
using System;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace Sfs2X.Entities.Variables
{
	public enum VariableType { NULL, BOOL, INT, DOUBLE, STRING, OBJECT, ARRAY }

	public interface Variable
	{
		string Name { get; }
		VariableType Type { get; }
		object Value { get; }
		bool GetBoolValue ();
		int GetIntValue ();
		double GetDoubleValue ();
		string GetStringValue ();
		ISFSObject GetSFSObjectValue ();
		ISFSArray GetSFSArrayValue ();
		bool IsNull ();
	}

	public interface UserVariable : Variable { bool IsPrivate { get; set; } }
	public interface RoomVariable : Variable { bool IsPrivate { get; set; } bool IsPersistent { get; set; } }
	public interface BuddyVariable : Variable { bool IsOffline { get; } }

	public abstract class BaseVariable : Variable
	{
		public string Name { get; private set; }
		public VariableType Type { get; private set; }
		public object Value { get; private set; }

		/// <summary>Whole numbers are INT, other numbers DOUBLE; null (which deletes the variable when sent) is NULL.</summary>
		protected BaseVariable (string name, object val)
		{
			Name = name;
			if (val == null) Type = VariableType.NULL;
			else if (val is bool) Type = VariableType.BOOL;
			else if (val is int || val is short || val is byte || val is sbyte || val is ushort) { Type = VariableType.INT; val = Convert.ToInt32 (val); }
			else if (val is double || val is float || val is long || val is uint || val is decimal) { Type = VariableType.DOUBLE; val = Convert.ToDouble (val); }
			else if (val is string) Type = VariableType.STRING;
			else if (val is ISFSObject) Type = VariableType.OBJECT;
			else if (val is ISFSArray) Type = VariableType.ARRAY;
			else throw new ArgumentException ("a variable cannot hold a " + val.GetType ().Name);
			Value = val;
		}

		public bool GetBoolValue () { return Value != null && Convert.ToBoolean (Value); }
		public int GetIntValue () { return Value == null ? 0 : Convert.ToInt32 (Value); }
		public double GetDoubleValue () { return Value == null ? 0 : Convert.ToDouble (Value); }
		public string GetStringValue () { return Value == null ? null : Value.ToString (); }
		public ISFSObject GetSFSObjectValue () { return Value as ISFSObject; }
		public ISFSArray GetSFSArrayValue () { return Value as ISFSArray; }
		public bool IsNull () { return Type == VariableType.NULL; }
		public override string ToString () { return "[" + GetType ().Name + ": " + Name + ", type: " + Type + ", value: " + Value + "]"; }

		/// <summary>The copy that crosses to the other side.</summary>
		internal BaseVariable Copy (bool toClient)
		{
			var c = (BaseVariable)MemberwiseClone ();
			c.Value = DefaultSFSDataSerializer.Copy (Value, toClient);
			return c;
		}
	}

	public class SFSUserVariable : BaseVariable, UserVariable
	{
		public SFSUserVariable (string name, object val) : base (name, val) { }
		public bool IsPrivate { get; set; }
	}

	public class SFSRoomVariable : BaseVariable, RoomVariable
	{
		public SFSRoomVariable (string name, object val) : base (name, val) { }
		public bool IsPrivate { get; set; }
		public bool IsPersistent { get; set; }
	}

	/// <summary>A buddy variable; one whose name starts with "$" is kept while its owner is offline.</summary>
	public class SFSBuddyVariable : BaseVariable, BuddyVariable
	{
		public const string OFFLINE_PREFIX = "$";
		public SFSBuddyVariable (string name, object val) : base (name, val) { }
		public bool IsOffline { get { return Name.StartsWith (OFFLINE_PREFIX); } }
	}

	public class ReservedBuddyVariables
	{
		public const string BV_ONLINE = "$__online";
		public const string BV_STATE = "$__state";
		public const string BV_NICKNAME = "$__nickname";
	}
}
