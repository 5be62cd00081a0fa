// SmartFox client replacement: SFSObject / SFSArray, the typed key/value data that requests and replies carry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sfs2X.Entities.Data
{
	/// <summary>
	/// The SmartFox enum also has BOOL_ARRAY, BYTE_ARRAY and other array types placed after
	/// UTF_STRING, so from INT_ARRAY on, the numbers here are not the SmartFox type codes.
	/// </summary>
	public enum SFSDataType { NULL, BOOL, BYTE, SHORT, INT, LONG, FLOAT, DOUBLE, UTF_STRING, INT_ARRAY, UTF_STRING_ARRAY, SFS_ARRAY, SFS_OBJECT, CLASS }

	/// <summary>A value with the type it was put as.</summary>
	public class SFSDataWrapper
	{
		public readonly SFSDataType Type;
		public readonly object Data;
		public SFSDataWrapper (SFSDataType type, object data) { Type = type; Data = data; }

		internal T As<T> ()
		{
			if (Data == null) return default (T);
			if (Data is T) return (T)Data;
			if (typeof (T) == typeof (string)) return (T)(object)Data.ToString ();
			if (Data is IConvertible && typeof (IConvertible).IsAssignableFrom (typeof (T)))
				return (T)Convert.ChangeType (Data, typeof (T));
			if (typeof (T).IsArray && Data is Array) {
				var src = (Array)Data; var et = typeof (T).GetElementType (); var dst = Array.CreateInstance (et, src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue (Convert.ChangeType (src.GetValue (i), et), i);
				return (T)(object)dst;
			}
			throw new InvalidCastException ("a " + Type + " value is not a " + typeof (T).Name);
		}

		internal string Dump (int depth)
		{
			if (Data is SFSObject) return ((SFSObject)Data).Dump (depth);
			if (Data is SFSArray) return ((SFSArray)Data).Dump (depth);
			if (Data is Array) return "[" + string.Join (", ", ((Array)Data).Cast<object> ()) + "]";
			return Data == null ? "null" : Data.ToString ();
		}
	}

	public interface ISFSObject
	{
		bool IsNull (string key);
		bool ContainsKey (string key);
		void RemoveElement (string key);
		string[] GetKeys ();
		int Size ();
		string GetDump ();
		string GetDump (bool format);
		SFSDataWrapper GetData (string key);
		void Put (string key, SFSDataWrapper val);
		void PutNull (string key);
		void PutBool (string key, bool val);
		void PutByte (string key, byte val);
		void PutShort (string key, short val);
		void PutInt (string key, int val);
		void PutLong (string key, long val);
		void PutFloat (string key, float val);
		void PutDouble (string key, double val);
		void PutUtfString (string key, string val);
		void PutIntArray (string key, int[] val);
		void PutUtfStringArray (string key, string[] val);
		void PutSFSArray (string key, ISFSArray val);
		void PutSFSObject (string key, ISFSObject val);
		void PutClass (string key, object val);
		bool GetBool (string key);
		byte GetByte (string key);
		short GetShort (string key);
		int GetInt (string key);
		long GetLong (string key);
		float GetFloat (string key);
		double GetDouble (string key);
		string GetUtfString (string key);
		int[] GetIntArray (string key);
		string[] GetUtfStringArray (string key);
		ISFSArray GetSFSArray (string key);
		ISFSObject GetSFSObject (string key);
		object GetClass (string key);
	}

	/// <summary>
	/// This stub has fewer element types than the SmartFox ISFSArray, which also has AddByte,
	/// AddShort, AddFloat, AddIntArray and the matching getters.
	/// </summary>
	public interface ISFSArray : IEnumerable
	{
		bool IsNull (int index);
		bool Contains (object obj);
		int Size ();
		string GetDump ();
		string GetDump (bool format);
		SFSDataWrapper GetWrappedElementAt (int index);
		object GetElementAt (int index);
		void Add (SFSDataWrapper val);
		void AddNull ();
		void AddBool (bool val);
		void AddInt (int val);
		void AddLong (long val);
		void AddDouble (double val);
		void AddUtfString (string val);
		void AddSFSArray (ISFSArray val);
		void AddSFSObject (ISFSObject val);
		void AddClass (object val);
		bool GetBool (int index);
		int GetInt (int index);
		long GetLong (int index);
		double GetDouble (int index);
		string GetUtfString (int index);
		ISFSArray GetSFSArray (int index);
		ISFSObject GetSFSObject (int index);
		object GetClass (int index);
	}

	public class SFSObject : ISFSObject
	{
		readonly Dictionary<string, SFSDataWrapper> data = new Dictionary<string, SFSDataWrapper> ();

		public static SFSObject NewInstance () { return new SFSObject (); }

		public bool IsNull (string key) { var w = GetData (key); return w == null || w.Type == SFSDataType.NULL; }
		public bool ContainsKey (string key) { return data.ContainsKey (key); }
		public void RemoveElement (string key) { data.Remove (key); }
		public string[] GetKeys () { return data.Keys.ToArray (); }
		public int Size () { return data.Count; }
		public string GetDump () { return Dump (0); }
		/// <summary>
		/// The format argument is ignored in this stub, which always gives the indented dump; in
		/// SmartFox, false gives the unformatted dump.
		/// </summary>
		public string GetDump (bool format) { return Dump (0); }
		public override string ToString () { return "[SFSObject, size: " + data.Count + "]"; }
		internal string Dump (int depth)
		{
			var sb = new StringBuilder ("{\n");
			foreach (var kv in data)
				sb.Append (new string ('\t', depth + 1)).Append ("(").Append (kv.Value.Type.ToString ().ToLower ()).Append (") ").Append (kv.Key).Append (": ").Append (kv.Value.Dump (depth + 1)).Append ("\n");
			return sb.Append (new string ('\t', depth)).Append ("}").ToString ();
		}

		public SFSDataWrapper GetData (string key) { SFSDataWrapper w; return key != null && data.TryGetValue (key, out w) ? w : null; }
		public void Put (string key, SFSDataWrapper val) { if (key == null) throw new ArgumentNullException ("key"); data [key] = val; }
		void P (string key, SFSDataType t, object v) { Put (key, new SFSDataWrapper (v == null ? SFSDataType.NULL : t, v)); }
		T G<T> (string key) { var w = GetData (key); return w == null ? default (T) : w.As<T> (); }

		public void PutNull (string key) { P (key, SFSDataType.NULL, null); }
		public void PutBool (string key, bool val) { P (key, SFSDataType.BOOL, val); }
		public void PutByte (string key, byte val) { P (key, SFSDataType.BYTE, val); }
		public void PutShort (string key, short val) { P (key, SFSDataType.SHORT, val); }
		public void PutInt (string key, int val) { P (key, SFSDataType.INT, val); }
		public void PutLong (string key, long val) { P (key, SFSDataType.LONG, val); }
		public void PutFloat (string key, float val) { P (key, SFSDataType.FLOAT, val); }
		public void PutDouble (string key, double val) { P (key, SFSDataType.DOUBLE, val); }
		public void PutUtfString (string key, string val) { P (key, SFSDataType.UTF_STRING, val); }
		public void PutIntArray (string key, int[] val) { P (key, SFSDataType.INT_ARRAY, val); }
		public void PutUtfStringArray (string key, string[] val) { P (key, SFSDataType.UTF_STRING_ARRAY, val); }
		public void PutSFSArray (string key, ISFSArray val) { P (key, SFSDataType.SFS_ARRAY, val); }
		public void PutSFSObject (string key, ISFSObject val) { P (key, SFSDataType.SFS_OBJECT, val); }
		/// <summary>An object of a SerializableSFSType class (or, on the server, its class-name+fields form).</summary>
		public void PutClass (string key, object val) { P (key, SFSDataType.CLASS, val); }

		public bool GetBool (string key) { return G<bool> (key); }
		public byte GetByte (string key) { return G<byte> (key); }
		public short GetShort (string key) { return G<short> (key); }
		public int GetInt (string key) { return G<int> (key); }
		public long GetLong (string key) { return G<long> (key); }
		public float GetFloat (string key) { return G<float> (key); }
		public double GetDouble (string key) { return G<double> (key); }
		public string GetUtfString (string key) { return G<string> (key); }
		public int[] GetIntArray (string key) { return G<int[]> (key); }
		public string[] GetUtfStringArray (string key) { return G<string[]> (key); }
		public ISFSArray GetSFSArray (string key) { return G<ISFSArray> (key); }
		public ISFSObject GetSFSObject (string key) { return G<ISFSObject> (key); }
		/// <summary>The object put with PutClass: on the client a new object of the game's class, on the server its class form.</summary>
		public object GetClass (string key) { var w = GetData (key); return w == null ? null : w.Data; }
	}

	public class SFSArray : ISFSArray
	{
		readonly List<SFSDataWrapper> data = new List<SFSDataWrapper> ();

		public static SFSArray NewInstance () { return new SFSArray (); }

		public bool IsNull (int index) { return data [index].Type == SFSDataType.NULL; }
		public bool Contains (object obj) { return data.Any (w => Equals (w.Data, obj)); }
		public int Size () { return data.Count; }
		public int Count { get { return data.Count; } }
		public string GetDump () { return Dump (0); }
		/// <summary>
		/// The format argument is ignored here too, so the dump is always indented, unlike
		/// SmartFox, where false gives the unformatted form.
		/// </summary>
		public string GetDump (bool format) { return Dump (0); }
		public override string ToString () { return "[SFSArray, size: " + data.Count + "]"; }
		internal string Dump (int depth)
		{
			var sb = new StringBuilder ("[\n");
			foreach (var w in data)
				sb.Append (new string ('\t', depth + 1)).Append ("(").Append (w.Type.ToString ().ToLower ()).Append (") ").Append (w.Dump (depth + 1)).Append ("\n");
			return sb.Append (new string ('\t', depth)).Append ("]").ToString ();
		}
		public IEnumerator GetEnumerator () { return data.Select (w => w.Data).GetEnumerator (); }

		public SFSDataWrapper GetWrappedElementAt (int index) { return data [index]; }
		public object GetElementAt (int index) { return data [index].Data; }
		public void Add (SFSDataWrapper val) { data.Add (val); }
		void A (SFSDataType t, object v) { Add (new SFSDataWrapper (v == null ? SFSDataType.NULL : t, v)); }
		T G<T> (int index) { return data [index].As<T> (); }

		public void AddNull () { A (SFSDataType.NULL, null); }
		public void AddBool (bool val) { A (SFSDataType.BOOL, val); }
		public void AddInt (int val) { A (SFSDataType.INT, val); }
		public void AddLong (long val) { A (SFSDataType.LONG, val); }
		public void AddDouble (double val) { A (SFSDataType.DOUBLE, val); }
		public void AddUtfString (string val) { A (SFSDataType.UTF_STRING, val); }
		public void AddSFSArray (ISFSArray val) { A (SFSDataType.SFS_ARRAY, val); }
		public void AddSFSObject (ISFSObject val) { A (SFSDataType.SFS_OBJECT, val); }
		public void AddClass (object val) { A (SFSDataType.CLASS, val); }

		public bool GetBool (int index) { return G<bool> (index); }
		public int GetInt (int index) { return G<int> (index); }
		public long GetLong (int index) { return G<long> (index); }
		public double GetDouble (int index) { return G<double> (index); }
		public string GetUtfString (int index) { return G<string> (index); }
		public ISFSArray GetSFSArray (int index) { return G<ISFSArray> (index); }
		public ISFSObject GetSFSObject (int index) { return G<ISFSObject> (index); }
		public object GetClass (int index) { return data [index].Data; }
		public T GetValue<T> (int index) { return G<T> (index); }
	}
}
