// Unity engine stand-in: Time, Input, Debug, PlayerPrefs, Application, SceneManager, Resources, SystemInfo, assets,
// plain components (renderers, physics 2D as plain values, silent audio) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get { return fixedStep ?? Engine.FrameStep; } set { fixedStep = value; } }
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get { return Engine.frame; } }
		static float? fixedStep;
		internal static void Reset () { deltaTime = realtimeSinceStartup = 0; timeScale = 1; fixedStep = null; }
	}

	public static class Screen
	{
		/// <summary>
		/// Unity's Screen.width and height are read-only and report the real display; this stub
		/// gives a fixed 1280 by 720 that scripts may overwrite.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }

	public static class Input
	{
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool GetKeyUp (KeyCode key) { return Engine.keysNow.Contains (key); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.Error.WriteLine (message); }
		/// <summary>
		/// The context is ignored; Unity uses it only to point the editor console at the object.
		/// </summary>
		public static void Log (object message, Object context) { Log (message); }
		public static void LogWarning (object message) { Console.Error.WriteLine ("Warning: " + message); }
		public static void LogError (object message) { Console.Error.WriteLine ("Error: " + message); }
		public static void LogException (Exception exception) { Engine.LogException (exception); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Unity keeps prefs on disk across runs; this stub keeps them in memory for the process
		/// only, and Save below does nothing.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();
		static T Get<T> (string key, T defaultValue) { object v; return prefs.TryGetValue (key, out v) && v is T ? (T)v : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { return Get (key, defaultValue); }
		public static int GetInt (string key, int defaultValue = 0) { return Get (key, defaultValue); }
		public static float GetFloat (string key, float defaultValue = 0) { return Get (key, defaultValue); }
		public static void SetString (string key, string value) { prefs[key] = value; }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void SetFloat (string key, float value) { prefs[key] = value; }
		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static void DeleteKey (string key) { prefs.Remove (key); }
		public static void DeleteAll () { prefs.Clear (); }
		public static void Save () { }
	}

	public enum RuntimePlatform { LinuxPlayer = 13, Android = 11, IPhonePlayer = 8 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static void LoadLevel (string name) { Engine.RequestLoad (Engine.SceneIndex (name)); }
		public static void LoadLevel (int index) { Engine.RequestLoad (index); }
		public static int loadedLevel { get { return Engine.scene; } }
		public static string loadedLevelName { get { return Engine.SceneName (Engine.scene); } }
		/// <summary>
		/// Unity reports the real platform and network state and OpenURL opens the link; this stub
		/// returns fixed values and only prints the link.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static void OpenURL (string url) { Console.Error.WriteLine ("Application.OpenURL: " + url); }
		public static void Quit ()
		{
			Console.Error.WriteLine ("Application.Quit");
			Engine.Quit ();
		}
	}

	public enum ConnectionTesterStatus { Error = -2, Undetermined = -1, PublicIPIsConnectable = 2 }

	/// <summary>The old network tester: no NAT test is made here.</summary>
	public static class Network
	{
		public static ConnectionTesterStatus TestConnection () { return ConnectionTesterStatus.Undetermined; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Unity gives an identifier specific to the device; this stub always returns the same
		/// fixed string.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
	}

	public static class Resources
	{
		/// <summary>Sprites: a blank one under each name listed in Resources/&lt;path&gt;.txt beside the stand-in.</summary>
		public static T[] LoadAll<T> (string path) where T : Object
		{
			var file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".txt");
			if (typeof (T) != typeof (Sprite) || !File.Exists (file))
				return new T[0];
			return File.ReadAllLines (file).Select (l => l.Trim ()).Where (l => l.Length > 0)
				.Select (n => (T)(Object)Sprite.Create (new Texture2D (1, 1), new Rect (0, 0, 1, 1), new Vector2 (0.5f, 0.5f), n)).ToArray ();
		}
		/// <summary>A blank placeholder: an empty prefab for a GameObject, none for a component, else a new blank asset.</summary>
		public static T Load<T> (string path) where T : Object
		{
			if (typeof (T) == typeof (GameObject))
				return (T)(Object)Engine.Prefab ("Resources/" + path, g => g.name = Path.GetFileName (path));
			if (typeof (Component).IsAssignableFrom (typeof (T)))
				return null;
			var o = typeof (T).IsAssignableFrom (typeof (Texture2D)) ? (T)(Object)new Texture2D (8, 8) : (T)Activator.CreateInstance (typeof (T), true);
			o.name = Path.GetFileName (path);
			return o;
		}
	}

	// ---- assets ----

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		internal byte[] data;
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
		public Texture2D (int width, int height, TextureFormat format, bool mipChain) : this (width, height) { }
		/// <summary>
		/// Unity's ReadPixels copies from the active render target and Apply uploads the pixels;
		/// both are empty here, so the texture's data is unchanged.
		/// </summary>
		public void ReadPixels (Rect source, int destX, int destY) { }
		public void Apply () { }
		/// <summary>The stand-in keeps the bytes it is given; a PNG header gives its size.</summary>
		public bool LoadImage (byte[] bytes)
		{
			data = bytes;
			if (bytes != null && bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G') {
				width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
				height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
				return true;
			}
			return false;
		}
		/// <summary>The bytes it was loaded from, else a PNG of its (blank, transparent) pixels.</summary>
		public byte[] EncodeToPNG ()
		{
			if (data != null)
				return data;
			var raw = new MemoryStream ();
			using (var z = new ZLibStream (raw, CompressionLevel.Fastest, true))
				for (int y = 0; y < height; y++)
					z.Write (new byte[1 + width * 4], 0, 1 + width * 4);
			var png = new MemoryStream ();
			png.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk (png, "IHDR", Be (width).Concat (Be (height)).Concat (new byte[] { 8, 6, 0, 0, 0 }).ToArray ());
			Chunk (png, "IDAT", raw.ToArray ());
			Chunk (png, "IEND", new byte[0]);
			return png.ToArray ();
		}
		static byte[] Be (int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static void Chunk (Stream s, string type, byte[] body)
		{
			var typed = System.Text.Encoding.ASCII.GetBytes (type).Concat (body).ToArray ();
			uint crc = 0xFFFFFFFF;
			foreach (var b in typed)
				crc = (crc >> 8) ^ Crc ((crc ^ b) & 0xFF);
			s.Write (Be (body.Length), 0, 4);
			s.Write (typed, 0, typed.Length);
			s.Write (Be ((int)~crc), 0, 4);
		}
		static uint Crc (uint c)
		{
			for (int k = 0; k < 8; k++)
				c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			return c;
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) { return Create (texture, rect, pivot, "Sprite"); }
		internal static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, string name) { return new Sprite { texture = texture, rect = rect, pivot = pivot, name = name }; }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public sealed class AudioClip : Object { }

	/// <summary>Silent: keeps what it is told to play.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = clip != null; }
		public void Stop () { isPlaying = false; }
		public void PlayOneShot (AudioClip clip, float volumeScale = 1) { }
	}

	// ---- plain components ----

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	/// <summary>No physics: a plain rotation (degrees) and velocity that only the scripts change.</summary>
	public sealed class Rigidbody2D : Component
	{
		public float rotation { get; set; }
		public float angularVelocity { get; set; }
		public Vector2 velocity { get; set; }
		public bool isKinematic { get; set; }
		public void MoveRotation (float angle) { rotation = angle; }
		public bool IsSleeping () { return angularVelocity == 0 && velocity == Vector2.zero; }
	}

	public class Collider2D : Behaviour { }

	public sealed class BoxCollider2D : Collider2D { }

	/// <summary>No particles are simulated: it only keeps whether it plays.</summary>
	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public int particleCount { get { return 0; } }
		public Color startColor { get; set; } = Color.white;
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	/// <summary>No animation clips: it only keeps the triggers set.</summary>
	public sealed class Animator : Behaviour
	{
		internal readonly HashSet<string> triggers = new HashSet<string> ();
		public void SetTrigger (string name) { triggers.Add (name); }
	}

	/// <summary>No on-screen keyboard on this device: never opened, never done.</summary>
	public sealed class TouchScreenKeyboard
	{
		public bool done { get { return false; } }
	}

	public sealed class Canvas : Behaviour { }

	public sealed class CanvasGroup : Component
	{
		public float alpha { get; set; } = 1;
		public bool blocksRaycasts { get; set; } = true;
	}

	public sealed class CanvasRenderer : Component
	{
		float alpha = 1;
		public float GetAlpha () { return alpha; }
		public void SetAlpha (float a) { alpha = a; }
	}

	// ---- attributes ----

	[AttributeUsage (AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// Unity's Header, Range and Tooltip attributes keep their arguments in public fields; these
	/// constructors discard them.
	/// </summary>
	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	[AttributeUsage (AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute (float min, float max) { } }
	[AttributeUsage (AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute (string tooltip) { } }
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent (Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public string name { get { return Engine.SceneName (buildIndex); } }
		public bool IsValid () { return buildIndex >= 0; }
	}

	public static class SceneManager
	{
		public static void LoadScene (string sceneName) { Engine.RequestLoad (Engine.SceneIndex (sceneName)); }
		public static void LoadScene (int sceneBuildIndex) { Engine.RequestLoad (sceneBuildIndex); }
		public static Scene GetActiveScene () { return new Scene { buildIndex = Engine.scene }; }
	}
}
