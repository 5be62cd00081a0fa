// Unity engine stand-in: Object (null rule, Instantiate, Destroy, Find), GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] string m_Name = "";
		[NonSerialized] internal bool destroyed;
		[NonSerialized] int id = ++lastId;
		static int lastId;

		public string name {
			get { return this is Component c && c.m_GameObject != null ? c.m_GameObject.name : m_Name; }
			set { if (this is Component c && c.m_GameObject != null) c.m_GameObject.name = value; else m_Name = value; }
		}
		public int GetInstanceID () { return id; }
		internal Object Copy ()
		{
			var o = (Object)MemberwiseClone ();
			o.id = ++lastId;
			return o;
		}
		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }
		public override int GetHashCode () { return id; }
		public override bool Equals (object other) { return (other == null || other is Object) && this == (Object)other; }

		static bool IsNull (Object o) { return (object)o == null || o.destroyed; }
		public static bool operator == (Object x, Object y) { return IsNull (x) || IsNull (y) ? IsNull (x) && IsNull (y) : ReferenceEquals (x, y); }
		public static bool operator != (Object x, Object y) { return !(x == y); }
		public static implicit operator bool (Object o) { return !IsNull (o); }

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { if (obj) Engine.destroyQueue.Add (new KeyValuePair<Object, double> (obj, Engine.time + t)); }
		public static void DestroyImmediate (Object obj) { Engine.DestroyNow (obj); }
		public static void DontDestroyOnLoad (Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// Unlike Unity, which warns and does nothing when the object is not a root, this stub
			// marks the root of the object's hierarchy to be kept, so a child keeps its whole
			// tree.
			if (go) go.transform.root.gameObject.ddol = true;
		}

		public static Object Instantiate (Object original) { return Engine.Clone (original, null, false, null); }
		public static Object Instantiate (Object original, Transform parent) { return Engine.Clone (original, parent, false, null); }
		public static Object Instantiate (Object original, Transform parent, bool instantiateInWorldSpace) { return Engine.Clone (original, parent, instantiateInWorldSpace, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Instantiate (original, position, rotation, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Engine.Clone (original, parent, false, t => { t.position = position; t.rotation = rotation; });
		}
		public static T Instantiate<T> (T original) where T : Object { return (T)Instantiate ((Object)original); }
		public static T Instantiate<T> (T original, Transform parent) where T : Object { return (T)Instantiate ((Object)original, parent); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate ((Object)original, position, rotation); }

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
		public static Object FindObjectOfType (Type type) { return FindObjectsOfType (type).FirstOrDefault (); }
		public static T[] FindObjectsOfType<T> () where T : Object { return FindObjectsOfType (typeof (T)).Cast<T> ().ToArray (); }
		public static Object[] FindObjectsOfType (Type type)
		{
			return Engine.Roots.SelectMany (Engine.Walk).Where (g => g.activeInHierarchy)
				.SelectMany (g => type == typeof (GameObject) ? new Object[] { g } : g.components.Where (type.IsInstanceOfType).ToArray<Object> ()).ToArray ();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component> ();
		[NonSerialized] internal Transform m_Transform;
		[NonSerialized] internal bool m_Active = true, pending, asset, ddol;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			// Every object here gets a RectTransform, while Unity gives a plain Transform to any
			// object that is not a UI element.
			m_Transform = new RectTransform { m_GameObject = this };
			this.components.Add (m_Transform);
			Engine.Register (this);
			foreach (var t in components)
				AddComponent (t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
		/// the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool CompareTag (string t) { return tag == t; }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return m_Active && !destroyed && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value)
		{
			if (m_Active == value)
				return;
			m_Active = value;
			Engine.Refresh (this);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type)
		{
			if (typeof (Transform).IsAssignableFrom (type))
				return m_Transform;
			foreach (RequireComponent r in type.GetCustomAttributes (typeof (RequireComponent), true))
				foreach (var t in new[] { r.m_Type0, r.m_Type1 })
					if (t != null && GetComponent (t) == null)
						AddComponent (t);
			var c = (Component)Activator.CreateInstance (type, true);
			c.m_GameObject = this;
			components.Add (c);
			Engine.UpdateState (c);
			return c;
		}

		public Component GetComponent (Type type) { return components.FirstOrDefault (type.IsInstanceOfType); }
		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }
		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }
		public Component[] GetComponentsInChildren (Type type, bool includeInactive = false)
		{
			return Engine.Walk (this).Where (g => includeInactive || g.activeInHierarchy).SelectMany (g => g.components.Where (type.IsInstanceOfType)).ToArray ();
		}
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return GetComponentsInChildren (typeof (T), includeInactive).Cast<T> ().ToArray (); }
		public Component GetComponentInChildren (Type type, bool includeInactive = false) { return GetComponentsInChildren (type, includeInactive).FirstOrDefault (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return (T)(object)GetComponentInChildren (typeof (T), includeInactive); }
		public Component GetComponentInParent (Type type)
		{
			for (var t = m_Transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent (type) != null)
					return t.gameObject.GetComponent (type);
			return null;
		}
		public T GetComponentInParent<T> () { return (T)(object)GetComponentInParent (typeof (T)); }

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Engine.SendMessage (new[] { this }, methodName, value, options); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage (methodName, null, options); }
		public void SendMessageUpwards (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var list = new List<GameObject> ();
			for (var t = m_Transform; t != null; t = t.parent)
				list.Add (t.gameObject);
			Engine.SendMessage (list, methodName, value, options);
		}
		public void BroadcastMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Engine.SendMessage (Engine.Walk (this).ToList (), methodName, value, options); }

		public static GameObject Find (string name)
		{
			var parts = name.Trim ('/').Split ('/');
			foreach (var g in Engine.Roots.SelectMany (Engine.Walk))
				if (g.name == parts[0] && g.activeInHierarchy) {
					var t = parts.Length == 1 ? g.transform : g.transform.Find (string.Join ("/", parts.Skip (1)));
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		[NonSerialized] internal bool awoken, started, isOn;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.m_Transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag (string t) { return gameObject.CompareTag (t); }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public Component GetComponent (Type type) { return gameObject.GetComponent (type); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return gameObject.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return gameObject.GetComponentsInChildren<T> (includeInactive); }
		public T GetComponentInParent<T> () { return gameObject.GetComponentInParent<T> (); }
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage (methodName, value, options); }
		public void SendMessageUpwards (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessageUpwards (methodName, value, options); }
		public void BroadcastMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage (methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled {
			get { return m_Enabled; }
			set { if (m_Enabled != value) { m_Enabled = value; Engine.UpdateState (this); } }
		}
		public bool isActiveAndEnabled { get { return isOn; } }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds (float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine, null); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value)
		{
			var m = Engine.Method (GetType (), methodName, value != null);
			if (m == null || !typeof (IEnumerator).IsAssignableFrom (m.ReturnType)) {
				Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine (this, (IEnumerator)Engine.Call (this, m, value), methodName);
		}
		public void StopCoroutine (IEnumerator routine) { Engine.StopCoroutines (this, c => c.routine == routine); }
		public void StopCoroutine (Coroutine routine) { Engine.StopCoroutines (this, c => c == routine); }
		public void StopCoroutine (string methodName) { Engine.StopCoroutines (this, c => c.methodName == methodName); }
		public void StopAllCoroutines () { Engine.StopCoroutines (this, c => true); }

		public void Invoke (string methodName, float time) { InvokeRepeating (methodName, time, -1f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add (new Engine.Invocation { owner = this, name = methodName, at = Engine.time + time, rate = repeatRate });
		}
		public void CancelInvoke () { Engine.invokes.RemoveAll (i => i.owner == (object)this); }
		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll (i => i.owner == (object)this && i.name == methodName); }
		public bool IsInvoking () { return Engine.invokes.Any (i => i.owner == (object)this); }
		public bool IsInvoking (string methodName) { return Engine.invokes.Any (i => i.owner == (object)this && i.name == methodName); }
		public static void print (object message) { Debug.Log (message); }
	}
}
