// Facebook SDK stand-in (not the Facebook SDK): signs in the user that facebook.json beside the
// program names (fbuid, first_name, email); with none named every login answers "cancelled".
// The invite dialog picks the friends it names ("friends", Facebook ids; none: nobody). Share,
// invite and photo posts are written to the log instead of being posted. Answers arrive in a later
// frame, as the SDK's do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate ();
	public delegate void FacebookDelegate<T> (T result) where T : IResult;
	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}
	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }
	public interface IShareResult : IResult { }
	public interface IAppRequestResult : IResult { IEnumerable<string> To { get; } }

	class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object> ();
		public IEnumerable<string> To { get; set; } = new string[0];
	}

	public static class FB
	{
		/// <summary>The settings file: {"fbuid": "...", "first_name": "...", "email": "...", "friends": ["..."]}.</summary>
		public static string SettingsFile = Path.Combine (AppContext.BaseDirectory, "facebook.json");

		static Dictionary<string, string> user;
		static readonly Queue<Action> answers = new Queue<Action> ();
		static Postman postman;
		static bool initialized;

		/// <summary>Both belong to the engine's start they began in: a new start (tests) finds the postman gone.</summary>
		public static bool IsInitialized { get { return initialized && postman != null; } }
		public static bool IsLoggedIn { get { return user != null && postman != null; } }

		public static void Init (InitDelegate onInitComplete)
		{
			Later (() => { initialized = true; onInitComplete (); });
		}

		public static void LogInWithReadPermissions (IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Dictionary<string, string> named = ReadSettings ();
			Later (() => {
				if (!IsInitialized) {
					callback (new Result { Error = "FB.Init has not run" });
					return;
				}
				user = named;
				Debug.Log ("Facebook stand-in: login " + (user == null ? "cancelled" : "of " + user ["fbuid"]) + " (" + string.Join (",", permissions) + ")");
				callback (new Result { Cancelled = user == null });
			});
		}

		public static void LogOut ()
		{
			user = null;
		}

		/// <summary>GET "me..." answers the signed-in user's id, first_name and email; a POST is logged.</summary>
		public static void API (string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
		{
			Later (() => {
				Result result = new Result ();
				if (user == null) {
					result.Error = "not logged in";
				} else if (method == HttpMethod.POST) {
					Debug.Log ("Facebook stand-in: would post to " + query + (formData == null ? "" : " a form of " + formData.data.Length + " bytes"));
				} else if (query.StartsWith ("me")) {
					result.ResultDictionary ["id"] = user ["fbuid"];
					result.ResultDictionary ["first_name"] = user ["first_name"];
					result.ResultDictionary ["email"] = user ["email"];
				} else {
					result.Error = "unknown query " + query;
				}
				callback (result);
			});
		}

		/// <summary>Share and invite are dialogs: they need FB.Init, no login.</summary>
		public static void ShareLink (Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			Later (() => {
				Debug.Log ("Facebook stand-in: would share " + contentURL + " \"" + contentTitle + "\" \"" + contentDescription + "\"");
				callback (new Result ());
			});
		}

		/// <summary>With no one named, the dialog picks the settings file's friends.</summary>
		public static void AppRequest (string message, IEnumerable<string> to, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			string[] picked = (to ?? Friends ()).ToArray ();
			Later (() => {
				Debug.Log ("Facebook stand-in: would invite " + string.Join (",", picked) + " \"" + title + "\" \"" + message + "\"");
				callback (new Result { To = picked });
			});
		}

		static Dictionary<string, JsonElement> Settings ()
		{
			return File.Exists (SettingsFile) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>> (File.ReadAllText (SettingsFile)) : null;
		}

		static Dictionary<string, string> ReadSettings ()
		{
			Dictionary<string, JsonElement> named = Settings ();
			if (named == null || string.IsNullOrEmpty (Value (named, "fbuid"))) return null;
			return new[] { "fbuid", "first_name", "email" }.ToDictionary (k => k, k => Value (named, k));
		}

		static string[] Friends ()
		{
			Dictionary<string, JsonElement> named = Settings ();
			JsonElement v;
			return named != null && named.TryGetValue ("friends", out v) ? v.EnumerateArray ().Select (f => f.GetString ()).ToArray () : new string[0];
		}

		static string Value (Dictionary<string, JsonElement> d, string key)
		{
			JsonElement v;
			return d.TryGetValue (key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString () : "";
		}

		static void Later (Action answer)
		{
			if (postman == null) {
				// A new start of the engine (tests): the SDK starts anew too.
				answers.Clear ();
				user = null;
				initialized = false;
				GameObject go = new GameObject ("FacebookStandIn");
				UnityEngine.Object.DontDestroyOnLoad (go);
				postman = go.AddComponent<Postman> ();
			}
			answers.Enqueue (answer);
		}

		/// <summary>Delivers the answers, one frame after they were asked for.</summary>
		class Postman : MonoBehaviour
		{
			void Update ()
			{
				for (int n = answers.Count; n > 0; n--) answers.Dequeue () ();
			}
		}
	}
}
