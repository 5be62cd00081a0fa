// SmartFox client replacement: binary form of SFSObject / SFSArray and of SerializableSFSType classes
// (class name plus public fields), used for every copy that crosses between client and server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Sfs2X.Util
{
	/// <summary>
	/// The SmartFox ByteArray also keeps a read/write position and has methods such as ReadInt,
	/// WriteInt and Compress; this stub only holds the bytes.
	/// </summary>
	public class ByteArray
	{
		public byte[] Bytes;
		public ByteArray () { Bytes = new byte[0]; }
		public ByteArray (byte[] bytes) { Bytes = bytes; }
		public int Length { get { return Bytes.Length; } }
	}
}

namespace Sfs2X.Protocol.Serialization
{
	/// <summary>Marks a class whose public fields travel with PutClass / GetClass.</summary>
	public interface SerializableSFSType { }

	public class DefaultSFSDataSerializer
	{
		/// <summary>In a class form (an SFSObject of the fields, as the server side keeps it) the key of the class name.</summary>
		public const string CLASS_NAME_KEY = "$C";
		static DefaultSFSDataSerializer instance;
		public static DefaultSFSDataSerializer Instance { get { return instance ?? (instance = new DefaultSFSDataSerializer ()); } }
		/// <summary>Where the classes named in class forms are looked up first (then in every loaded assembly).</summary>
		public static Assembly RunningAssembly { get; set; }

		/// <summary>
		/// BinaryWriter writes little-endian numbers and strings with a 7-bit encoded length
		/// prefix, so these bytes do not match the SmartFox binary protocol, which is big-endian.
		/// They are only meant to be read back by Binary2Object in this stub.
		/// </summary>
		public ByteArray Object2Binary (ISFSObject obj) { return Encode (new SFSDataWrapper (SFSDataType.SFS_OBJECT, obj)); }
		public ISFSObject Binary2Object (ByteArray data) { return (ISFSObject)Decode (data, true); }

		/// <summary>A deep copy as a network would make it: toClient turns class forms into the game's objects, else objects into class forms.</summary>
		internal static object Copy (object value, bool toClient)
		{
			if (value is ISFSObject) return Decode (Encode (new SFSDataWrapper (SFSDataType.SFS_OBJECT, value)), toClient);
			if (value is ISFSArray) return Decode (Encode (new SFSDataWrapper (SFSDataType.SFS_ARRAY, value)), toClient);
			return value;
		}

		static ByteArray Encode (SFSDataWrapper w)
		{
			var ms = new MemoryStream ();
			using (var bw = new BinaryWriter (ms)) Write (bw, w);
			return new ByteArray (ms.ToArray ());
		}

		static object Decode (ByteArray data, bool resolve)
		{
			using (var br = new BinaryReader (new MemoryStream (data.Bytes))) return Read (br, resolve);
		}

		static readonly Dictionary<SFSDataType, SFSDataType> elementOf = new Dictionary<SFSDataType, SFSDataType> {
			{ SFSDataType.INT_ARRAY, SFSDataType.INT }, { SFSDataType.UTF_STRING_ARRAY, SFSDataType.UTF_STRING } };

		static void Write (BinaryWriter w, SFSDataWrapper d)
		{
			w.Write ((byte)d.Type);
			switch (d.Type) {
			case SFSDataType.NULL: break;
			case SFSDataType.SFS_ARRAY:
				var a = (ISFSArray)d.Data;
				w.Write (a.Size ());
				for (int i = 0; i < a.Size (); i++) Write (w, a.GetWrappedElementAt (i));
				break;
			case SFSDataType.SFS_OBJECT:
			case SFSDataType.CLASS:
				var o = d.Type == SFSDataType.CLASS ? ToForm (d.Data) : (ISFSObject)d.Data;
				w.Write (o.Size ());
				foreach (var k in o.GetKeys ()) { w.Write (k); Write (w, o.GetData (k)); }
				break;
			default:
				SFSDataType et;
				if (!elementOf.TryGetValue (d.Type, out et)) { Scalar (w, d.Type, d.Data); break; }
				var arr = (Array)d.Data;
				w.Write (arr.Length);
				foreach (var x in arr) Scalar (w, et, x);
				break;
			}
		}

		static void Scalar (BinaryWriter w, SFSDataType t, object v)
		{
			switch (t) {
			case SFSDataType.BOOL: w.Write ((bool)v); break;
			case SFSDataType.BYTE: w.Write ((byte)v); break;
			case SFSDataType.SHORT: w.Write ((short)v); break;
			case SFSDataType.INT: w.Write ((int)v); break;
			case SFSDataType.LONG: w.Write ((long)v); break;
			case SFSDataType.FLOAT: w.Write ((float)v); break;
			case SFSDataType.DOUBLE: w.Write ((double)v); break;
			case SFSDataType.UTF_STRING: w.Write (v != null); if (v != null) w.Write ((string)v); break;
			}
		}

		static object Scalar (BinaryReader r, SFSDataType t)
		{
			switch (t) {
			case SFSDataType.BOOL: return r.ReadBoolean ();
			case SFSDataType.BYTE: return r.ReadByte ();
			case SFSDataType.SHORT: return r.ReadInt16 ();
			case SFSDataType.INT: return r.ReadInt32 ();
			case SFSDataType.LONG: return r.ReadInt64 ();
			case SFSDataType.FLOAT: return r.ReadSingle ();
			case SFSDataType.DOUBLE: return r.ReadDouble ();
			default: return r.ReadBoolean () ? r.ReadString () : null;
			}
		}

		static object Read (BinaryReader r, bool resolve) { return ReadWrapped (r, resolve).Data; }

		static SFSDataWrapper ReadWrapped (BinaryReader r, bool resolve)
		{
			var t = (SFSDataType)r.ReadByte ();
			int n;
			switch (t) {
			case SFSDataType.NULL: return new SFSDataWrapper (t, null);
			case SFSDataType.SFS_ARRAY:
				var a = new SFSArray ();
				n = r.ReadInt32 ();
				for (int i = 0; i < n; i++) a.Add (ReadWrapped (r, resolve));
				return new SFSDataWrapper (t, a);
			case SFSDataType.SFS_OBJECT:
			case SFSDataType.CLASS:
				var o = new SFSObject ();
				n = r.ReadInt32 ();
				for (int i = 0; i < n; i++) { var k = r.ReadString (); o.Put (k, ReadWrapped (r, resolve)); }
				return new SFSDataWrapper (t, t == SFSDataType.CLASS && resolve ? FromForm (o) : o);
			default:
				SFSDataType et;
				if (!elementOf.TryGetValue (t, out et)) return new SFSDataWrapper (t, Scalar (r, t));
				var arr = Array.CreateInstance (et == SFSDataType.INT ? typeof (int) : typeof (string), r.ReadInt32 ());
				for (int i = 0; i < arr.Length; i++) arr.SetValue (Scalar (r, et), i);
				return new SFSDataWrapper (t, arr);
			}
		}

		static IEnumerable<MemberInfo> Members (Type t)
		{
			return t.GetFields (BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo> ()
				.Concat (t.GetProperties (BindingFlags.Public | BindingFlags.Instance).Where (p => p.CanRead && p.CanWrite && p.GetIndexParameters ().Length == 0));
		}

		static Type TypeOf (MemberInfo m) { return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType; }

		/// <summary>The class form of an object: its class name and its public fields and properties.</summary>
		static ISFSObject ToForm (object obj)
		{
			if (obj is ISFSObject) return (ISFSObject)obj;
			var form = new SFSObject ();
			form.PutUtfString (CLASS_NAME_KEY, obj.GetType ().FullName);
			foreach (var m in Members (obj.GetType ()))
				form.Put (m.Name, Wrap (m is FieldInfo ? ((FieldInfo)m).GetValue (obj) : ((PropertyInfo)m).GetValue (obj)));
			return form;
		}

		static SFSDataWrapper Wrap (object v)
		{
			if (v == null) return new SFSDataWrapper (SFSDataType.NULL, null);
			if (v is bool) return new SFSDataWrapper (SFSDataType.BOOL, v);
			if (v is byte) return new SFSDataWrapper (SFSDataType.BYTE, v);
			if (v is short) return new SFSDataWrapper (SFSDataType.SHORT, v);
			if (v is int) return new SFSDataWrapper (SFSDataType.INT, v);
			if (v is long) return new SFSDataWrapper (SFSDataType.LONG, v);
			if (v is float) return new SFSDataWrapper (SFSDataType.FLOAT, v);
			if (v is double) return new SFSDataWrapper (SFSDataType.DOUBLE, v);
			if (v is string) return new SFSDataWrapper (SFSDataType.UTF_STRING, v);
			if (v is int[]) return new SFSDataWrapper (SFSDataType.INT_ARRAY, v);
			if (v is string[]) return new SFSDataWrapper (SFSDataType.UTF_STRING_ARRAY, v);
			if (v is ISFSObject) return new SFSDataWrapper (SFSDataType.SFS_OBJECT, v);
			if (v is ISFSArray) return new SFSDataWrapper (SFSDataType.SFS_ARRAY, v);
			if (v is SerializableSFSType) return new SFSDataWrapper (SFSDataType.CLASS, v);
			if (v is IDictionary) {
				var o = new SFSObject ();
				foreach (DictionaryEntry e in (IDictionary)v) o.Put (e.Key.ToString (), Wrap (e.Value));
				return new SFSDataWrapper (SFSDataType.SFS_OBJECT, o);
			}
			if (v is IEnumerable) {
				var a = new SFSArray ();
				foreach (var x in (IEnumerable)v) a.Add (Wrap (x));
				return new SFSDataWrapper (SFSDataType.SFS_ARRAY, a);
			}
			throw new ArgumentException ("a " + v.GetType ().Name + " cannot be serialized");
		}

		static Type FindType (string name)
		{
			if (name == null) return null;
			var t = RunningAssembly == null ? null : RunningAssembly.GetType (name);
			return t ?? AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (name)).FirstOrDefault (x => x != null);
		}

		/// <summary>A new object of the class that the form names, or the form itself when no such class is loaded.</summary>
		static object FromForm (ISFSObject form)
		{
			var type = FindType (form.GetUtfString (CLASS_NAME_KEY));
			if (type == null) return form;
			var obj = Activator.CreateInstance (type);
			var members = Members (type).ToList ();
			foreach (var k in form.GetKeys ()) {
				var m = members.FirstOrDefault (x => x.Name == k);
				if (m == null) continue;
				var v = ConvertTo (form.GetData (k).Data, TypeOf (m));
				if (m is FieldInfo) ((FieldInfo)m).SetValue (obj, v); else ((PropertyInfo)m).SetValue (obj, v);
			}
			return obj;
		}

		static object ConvertTo (object v, Type t)
		{
			if (v == null) return t.IsValueType ? Activator.CreateInstance (t) : null;
			if (t.IsInstanceOfType (v)) return v;
			if ((v is ISFSArray || v is Array) && typeof (IEnumerable).IsAssignableFrom (t)) {
				var items = ((IEnumerable)v).Cast<object> ().ToList ();
				var et = t.IsArray ? t.GetElementType () : t.IsGenericType ? t.GetGenericArguments () [0] : typeof (object);
				if (t.IsArray) {
					var arr = Array.CreateInstance (et, items.Count);
					for (int i = 0; i < items.Count; i++) arr.SetValue (ConvertTo (items [i], et), i);
					return arr;
				}
				var list = (IList)Activator.CreateInstance (t);
				foreach (var x in items) list.Add (ConvertTo (x, et));
				return list;
			}
			if (v is ISFSObject && typeof (IDictionary).IsAssignableFrom (t)) {
				var o = (ISFSObject)v;
				var d = (IDictionary)Activator.CreateInstance (t);
				var vt = t.IsGenericType ? t.GetGenericArguments () [1] : typeof (object);
				foreach (var k in o.GetKeys ()) d [k] = ConvertTo (o.GetData (k).Data, vt);
				return d;
			}
			return Convert.ChangeType (v, t);
		}
	}
}
