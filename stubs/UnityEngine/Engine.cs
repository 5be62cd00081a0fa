// Unity engine stand-in: what the Unity player does (frames, scenes, prefabs, messages, coroutines, inspector fill, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float FrameStep = 0.05f;
		public static event Action Tick;
		public static readonly List<Exception> Exceptions = new List<Exception> ();

		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>> ();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
		static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static readonly List<Invocation> invokes = new List<Invocation> ();
		internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>> ();
		internal static HashSet<KeyCode> keysNow = new HashSet<KeyCode> (), keysNext = new HashSet<KeyCode> ();
		static List<GameObject> building;
		static bool buildingAsset;
		internal static int scene = -1, pendingScene = -1, frame;
		internal static double time;

		internal class Invocation { public MonoBehaviour owner; public string name; public double at; public float rate; }

		public static void AddScene (string name, Action build) { scenes.Add (new KeyValuePair<string, Action> (name, build)); }
		internal static int SceneIndex (string name) { return scenes.FindIndex (s => s.Key == name); }
		internal static string SceneName (int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : ""; }
		internal static void RequestLoad (int index)
		{
			if (index < 0 || index >= scenes.Count)
				Debug.LogError ("Scene couldn't be loaded: it is not in the build settings (" + index + ")");
			else
				pendingScene = index;
		}

		public static GameObject Prefab (string name, Action<GameObject> build)
		{
			GameObject root;
			if (prefabs.TryGetValue (name, out root) && root)
				return root;
			Build (() => build (root = new GameObject (name)), true);
			return prefabs[name] = root;
		}

		public static void Boot (int sceneIndex = 0)
		{
			Load (sceneIndex);
			Frame ();
		}

		public static IEnumerable<GameObject> Roots {
			get {
				var roots = objects.Where (g => g.m_Transform.m_Parent == null && !g.asset).ToList ();
				return roots.Where (g => !g.ddol).Concat (roots.Where (g => g.ddol));
			}
		}
		internal static IEnumerable<GameObject> Walk (GameObject g)
		{
			yield return g;
			foreach (var c in g.m_Transform.children.ToArray ())
				foreach (var d in Walk (c.gameObject))
					yield return d;
		}
		internal static void Register (GameObject g)
		{
			objects.Add (g);
			if (building != null) {
				building.Add (g);
				g.pending = true;
				g.asset = buildingAsset;
			}
		}

		public static void PressKey (KeyCode key) { keysNext.Add (key); }

		public static void Wait (float seconds)
		{
			var end = time + seconds - 1e-4;
			do
				Frame ();
			while (time < end);
		}

		public static void Frame ()
		{
			frame++;
			// Each frame advances game time by the fixed FrameStep times timeScale, and
			// realtimeSinceStartup by the unscaled step. For example, with FrameStep 0.05 and
			// timeScale 0.5, deltaTime is 0.025. The Unity player measures the real time between
			// frames.
			Time.deltaTime = FrameStep * Time.timeScale;
			time += Time.deltaTime;
			Time.realtimeSinceStartup += FrameStep;
			// Keys given to PressKey count as down only during the next Frame. The Unity player
			// reads the keyboard instead.
			keysNow = keysNext;
			keysNext = new HashSet<KeyCode> ();
			var list = Roots.SelectMany (Walk).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (var b in list)
				if (b.isOn && !b.started) {
					b.started = true;
					Send (b, "Start");
				}
			Run (list, "Update");
			foreach (var c in coroutines.ToArray ())
				if (Ready (c))
					Advance (c);
			foreach (var i in invokes.ToArray ())
				if (!i.owner)
					invokes.Remove (i);
				else if (i.at <= time + 1e-6 && invokes.Contains (i)) {
					if (i.rate < 0)
						invokes.Remove (i);
					else
						i.at += Math.Max (i.rate, 1e-3);
					var m = Method (i.owner.GetType (), i.name, false);
					if (m == null)
						Debug.LogError ("Trying to Invoke method: " + i.owner.GetType ().Name + "." + i.name + " couldn't be called.");
					else
						Call (i.owner, m, null);
				}
			// FixedUpdate runs once per frame here, after Update, coroutines and Invoke, and sees
			// the frame's deltaTime. Unity runs FixedUpdate on its own fixed timestep, zero or
			// more times per frame, ahead of Update.
			Run (list, "FixedUpdate");
			Run (list, "LateUpdate");
			if (Tick != null)
				foreach (Action a in Tick.GetInvocationList ())
					Guard (a);
			foreach (var c in coroutines.ToArray ())
				if (c.wait is WaitForEndOfFrame && Alive (c))
					Advance (c);
			foreach (var d in destroyQueue.ToArray ())
				if (d.Value <= time + 1e-6) {
					destroyQueue.Remove (d);
					DestroyNow (d.Key);
				}
			keysNow.Clear ();
			if (pendingScene >= 0)
				Load (pendingScene);
		}
		static void Run (List<MonoBehaviour> list, string message)
		{
			foreach (var b in list)
				if (b.isOn && b.started)
					Send (b, message);
		}

		public static void Quit ()
		{
			foreach (var c in Roots.SelectMany (Walk).Where (g => g.activeInHierarchy).SelectMany (g => g.components).ToList ())
				Send (c, "OnApplicationQuit");
		}

		public static void Reset ()
		{
			foreach (var g in objects)
				foreach (var c in g.components)
					c.destroyed = true;
			foreach (var g in objects)
				g.destroyed = true;
			objects.Clear ();
			scenes.Clear ();
			prefabs.Clear ();
			coroutines.Clear ();
			invokes.Clear ();
			destroyQueue.Clear ();
			keysNow.Clear ();
			keysNext.Clear ();
			Exceptions.Clear ();
			Tick = null;
			building = null;
			scene = pendingScene = -1;
			frame = 0;
			time = 0;
			Time.Reset ();
			PlayerPrefs.DeleteAll ();
			EventSystems.EventSystem.current = null;
		}

		// ---- exceptions ----

		/// <summary>Runs an action; an exception is logged (stderr, Exceptions) as the player does, and the caller goes on.</summary>
		public static void Guard (Action action)
		{
			try {
				action ();
			} catch (Exception e) {
				LogException (e);
			}
		}
		internal static void LogException (Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Exceptions.Add (e);
			Console.Error.WriteLine (e.GetType ().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- messages ----

		static readonly Dictionary<Tuple<Type, string, bool>, MethodInfo> methods = new Dictionary<Tuple<Type, string, bool>, MethodInfo> ();

		/// <summary>The instance method of that name (private and inherited ones too) with no or one parameter.</summary>
		internal static MethodInfo Method (Type type, string name, bool withArg)
		{
			MethodInfo m;
			var key = Tuple.Create (type, name, withArg);
			if (methods.TryGetValue (key, out m))
				return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where (x => x.Name == name && !x.IsGenericMethod && x.GetParameters ().Length <= 1)
					.OrderBy (x => x.GetParameters ().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault ();
			return methods[key] = m;
		}

		/// <summary>Calls m on target with arg (when m takes a parameter); an exception is logged and null returned.</summary>
		internal static object Call (object target, MethodInfo m, object arg)
		{
			try {
				var ps = m.GetParameters ();
				return m.Invoke (target, ps.Length == 0 ? null : new[] { Convert (arg, ps[0].ParameterType) });
			} catch (Exception e) {
				LogException (e);
				return null;
			}
		}
		static object Convert (object arg, Type type)
		{
			if (arg == null || type.IsInstanceOfType (arg))
				return arg ?? (type.IsValueType ? Activator.CreateInstance (type) : null);
			return arg is IConvertible ? System.Convert.ChangeType (arg, type) : arg;
		}

		/// <summary>Sends a message to a MonoBehaviour; an IEnumerator it returns runs as a coroutine.</summary>
		internal static bool Send (Component c, string message, object arg = null)
		{
			var b = c as MonoBehaviour;
			var m = b == null ? null : Method (b.GetType (), message, arg != null);
			if (m == null)
				return false;
			if (Call (b, m, arg) is IEnumerator e)
				StartCoroutine (b, e, null);
			return true;
		}
		internal static void SendMessage (IList<GameObject> targets, string message, object arg, SendMessageOptions options)
		{
			bool received = false;
			foreach (var g in targets)
				if (g.activeInHierarchy)
					foreach (var c in g.components.ToArray ())
						received |= Send (c, message, arg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + message + " has no receiver!");
		}

		// ---- life cycle ----

		/// <summary>Brings a component's messages up to date: Awake once active in hierarchy, OnEnable / OnDisable as it turns on or off.</summary>
		internal static void UpdateState (Component c)
		{
			var g = c.m_GameObject;
			if (g.pending || g.asset || c.destroyed)
				return;
			if (g.activeInHierarchy && !c.awoken) {
				c.awoken = true;
				Send (c, "Awake");
			}
			bool on = c.awoken && !c.destroyed && g.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled);
			if (on == c.isOn)
				return;
			c.isOn = on;
			if (!on && !g.activeInHierarchy)
				StopCoroutines (c as MonoBehaviour, x => true);
			Send (c, on ? "OnEnable" : "OnDisable");
		}
		internal static void Refresh (GameObject g)
		{
			if (g.pending)
				return;
			foreach (var c in g.components.ToArray ())
				UpdateState (c);
			foreach (var t in g.m_Transform.children.ToArray ())
				Refresh (t.gameObject);
		}

		internal static void DestroyNow (Object o)
		{
			if (!o)
				return;
			var g = o as GameObject;
			if (g != null) {
				var all = Walk (g).ToList ();
				g.m_Active = false;
				Refresh (g);
				foreach (var x in all)
					foreach (var c in x.components.ToArray ())
						if (c.awoken)
							Send (c, "OnDestroy");
				g.m_Transform.m_Parent?.children.Remove (g.m_Transform);
				g.m_Transform.m_Parent = null;
				foreach (var x in all) {
					objects.Remove (x);
					x.destroyed = true;
					x.components.ForEach (c => c.destroyed = true);
				}
			} else if (o is Transform) {
				Debug.LogError ("Destroying the transform component is not permitted.");
			} else if (o is Component c) {
				if (c.isOn) {
					c.isOn = false;
					Send (c, "OnDisable");
				}
				if (c.awoken)
					Send (c, "OnDestroy");
				c.m_GameObject.components.Remove (c);
				c.destroyed = true;
				StopCoroutines (c as MonoBehaviour, x => true);
			} else
				o.destroyed = true;
		}

		// ---- scenes and prefabs ----

		static void Load (int index)
		{
			pendingScene = -1;
			foreach (var g in Roots.Where (g => !g.ddol).ToList ())
				DestroyNow (g);
			scene = index;
			Build (scenes[index].Value, false);
			foreach (var g in Roots.ToList ())
				Refresh (g);
			foreach (var c in Roots.SelectMany (Walk).Where (g => g.activeInHierarchy).SelectMany (g => g.components).ToList ())
				if (c)
					Send (c, "OnLevelWasLoaded", index);
		}

		/// <summary>Runs a scene or prefab description in loading mode, then fills the remaining inspector references.</summary>
		static void Build (Action build, bool asset)
		{
			var saved = building;
			var savedAsset = buildingAsset;
			building = new List<GameObject> ();
			buildingAsset = asset;
			try {
				build ();
				Fill (building);
			} finally {
				foreach (var g in building)
					g.pending = false;
				building = saved;
				buildingAsset = savedAsset;
			}
		}

		/// <summary>
		/// The Inspector's part: each null serialized field of type GameObject or Component gets the built object of the
		/// field's name (nearest first), else the nearest component of that type, else a new child named after the field.
		/// Null serialized arrays, lists and strings become empty, as Unity deserializes them.
		/// </summary>
		static void Fill (List<GameObject> made)
		{
			var scope = new HashSet<GameObject> (made);
			var done = new HashSet<Component> ();
			for (bool more = true; more;) {
				more = false;
				for (int i = 0; i < made.Count; i++)
					foreach (var c in made[i].components.ToArray ())
						if (done.Add (c)) {
							more = true;
							if (c.GetType ().Assembly != typeof (Engine).Assembly)
								FillFields (c, made, scope);
						}
			}
		}
		static void FillFields (Component c, List<GameObject> made, HashSet<GameObject> scope)
		{
			foreach (var f in SerializedFields (c.GetType ())) {
				var ft = f.FieldType;
				var v = f.GetValue (c);
				if (v == null && ft == typeof (string))
					f.SetValue (c, "");
				else if (v == null && ft.IsArray)
					f.SetValue (c, Array.CreateInstance (ft.GetElementType (), 0));
				else if (v == null && ft.IsGenericType && ft.GetGenericTypeDefinition () == typeof (List<>))
					f.SetValue (c, Activator.CreateInstance (ft));
				if (ft != typeof (GameObject) && !typeof (Component).IsAssignableFrom (ft) || (v as Object) != null || f.IsDefined (typeof (HideInInspector), true))
					continue;
				// Unity leaves an unassigned GameObject or Component field null. Code that finds
				// this field filled here may therefore meet null in the Unity player.
				var near = Nearby (c.gameObject, made).Where (scope.Contains);
				var named = near.FirstOrDefault (g => g.name == f.Name) ?? near.FirstOrDefault (g => string.Equals (g.name, f.Name, StringComparison.OrdinalIgnoreCase));
				Object value = null;
				if (named != null)
					value = ft == typeof (GameObject) ? named : named.GetComponent (ft) ?? (ft.IsAbstract ? null : named.AddComponent (ft));
				if (value == null && ft != typeof (GameObject) && !typeof (Transform).IsAssignableFrom (ft))
					value = near.SelectMany (g => g.components).FirstOrDefault (ft.IsInstanceOfType);
				if (value == null && !ft.IsAbstract) {
					var child = new GameObject (f.Name);
					child.transform.SetParent (c.transform, false);
					value = ft == typeof (GameObject) ? child : child.AddComponent (ft);
				}
				f.SetValue (c, value);
			}
		}
		static IEnumerable<GameObject> Nearby (GameObject from, List<GameObject> made)
		{
			for (var t = from.transform; t != null; t = t.parent)
				foreach (var g in Walk (t.gameObject))
					yield return g;
			foreach (var g in made)
				yield return g;
		}
		/// <summary>Fields Unity would serialize (public or [SerializeField], not static, not [NonSerialized]); for the stand-in's own types all but [NonSerialized].</summary>
		internal static IEnumerable<FieldInfo> SerializedFields (Type type)
		{
			for (var t = type; t != null && t != typeof (Object); t = t.BaseType)
				foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined (typeof (NonSerializedAttribute), false) && !f.IsInitOnly && (t.Assembly == typeof (Engine).Assembly || (f.IsPublic || f.IsDefined (typeof (SerializeField), true)) && Serializable (f.FieldType)))
						yield return f;
		}
		static bool Serializable (Type t)
		{
			if (t.IsArray)
				return Serializable (t.GetElementType ());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition () == typeof (List<>) && Serializable (t.GetGenericArguments ()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof (string) || typeof (Object).IsAssignableFrom (t) || t.Assembly == typeof (Engine).Assembly || t.IsDefined (typeof (SerializableAttribute), false);
		}

		// ---- Instantiate ----

		internal static Object Clone (Object original, Transform parent, bool worldStays, Action<Transform> place)
		{
			if (!original)
				throw new ArgumentException ("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) {
				var copy = original.Copy ();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object> ();
			var root = CloneObject (srcGo, map);
			root.name = srcGo.name + "(Clone)";
			foreach (var pair in map.ToList ())
				if (pair.Key is Component)
					foreach (var f in SerializedFields (pair.Key.GetType ()))
						f.SetValue (pair.Value, Remap (f.GetValue (pair.Key), map));
			bool wasPending = root.pending;
			root.pending = true;
			root.transform.SetParent (parent, worldStays);
			place?.Invoke (root.transform);
			root.pending = wasPending;
			Refresh (root);
			return map[original];
		}
		static GameObject CloneObject (GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject (src.name) { m_Active = src.m_Active, tag = src.tag, layer = src.layer };
			map[src] = g;
			map[src.m_Transform] = g.m_Transform;
			foreach (var c in src.components)
				if (!(c is Transform)) {
					var n = (Component)Activator.CreateInstance (c.GetType (), true);
					n.m_GameObject = g;
					g.components.Add (n);
					map[c] = n;
				}
			foreach (var t in src.m_Transform.children) {
				var child = CloneObject (t.gameObject, map).m_Transform;
				child.m_Parent = g.m_Transform;
				g.m_Transform.children.Add (child);
			}
			return g;
		}
		static object Remap (object v, Dictionary<Object, Object> map)
		{
			Object o;
			if (v is Object obj)
				return map.TryGetValue (obj, out o) ? o : v;
			if (v is Array a) {
				var copy = Array.CreateInstance (a.GetType ().GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue (Remap (a.GetValue (i), map), i);
				return copy;
			}
			if (v is IList l && v.GetType ().IsGenericType && v.GetType ().GetGenericTypeDefinition () == typeof (List<>)) {
				var copy = (IList)Activator.CreateInstance (v.GetType ());
				foreach (var x in l)
					copy.Add (Remap (x, map));
				return copy;
			}
			if (v is Events.UnityEventBase e)
				return e.Clone (x => (Object)Remap (x, map));
			// Any other value, including an instance of a plain [Serializable] class, is returned
			// as is. A clone therefore shares such instances with its original, whereas Unity's
			// Instantiate gives the clone its own deserialized copies.
			return v;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = name };
			c.stack.Push (routine);
			coroutines.Add (c);
			Advance (c);
			return c;
		}
		internal static void StopCoroutines (MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.ToArray ())
				if (c.owner == (object)owner && which (c)) {
					c.done = true;
					coroutines.Remove (c);
				}
		}
		static bool Alive (Coroutine c)
		{
			if (!c.done && c.owner && c.owner.gameObject.activeInHierarchy)
				return true;
			coroutines.Remove (c);
			return false;
		}
		static bool Ready (Coroutine c)
		{
			if (!Alive (c) || c.frame >= frame)
				return false;
			if (c.wait is WaitForSeconds)
				return time >= c.until - 1e-6;
			if (c.wait is WWW w)
				return w.WaitDone ();
			if (c.wait is Coroutine sub)
				return sub.done;
			return !(c.wait is WaitForEndOfFrame);
		}
		static void Advance (Coroutine c)
		{
			while (true) {
				var top = c.stack.Peek ();
				bool moved;
				try {
					moved = top.MoveNext ();
				} catch (Exception e) {
					LogException (e);
					moved = false;
					c.stack.Clear ();
				}
				if (!moved) {
					if (c.stack.Count > 0)
						c.stack.Pop ();
					if (c.stack.Count > 0)
						continue;
					c.done = true;
					coroutines.Remove (c);
					return;
				}
				if (top.Current is IEnumerator nested) {
					c.stack.Push (nested);
					continue;
				}
				c.wait = top.Current;
				c.frame = frame;
				if (c.wait is WaitForSeconds ws)
					c.until = time + ws.seconds;
				return;
			}
		}
	}
}
