// Unity engine stand-in: WWW and WWWForm, real HTTP through System.Net.Http in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();
		readonly List<Tuple<string, byte[], string>> files = new List<Tuple<string, byte[], string>> ();
		public void AddField (string fieldName, string value) { fields.Add (new KeyValuePair<string, string> (fieldName, value ?? "")); }
		public void AddField (string fieldName, int i) { AddField (fieldName, i.ToString ()); }
		public void AddBinaryData (string fieldName, byte[] contents, string fileName = null) { files.Add (Tuple.Create (fieldName, contents, fileName)); }
		internal HttpContent Content ()
		{
			if (files.Count == 0)
				return new FormUrlEncodedContent (fields);
			var multi = new MultipartFormDataContent ();
			foreach (var f in fields)
				multi.Add (new StringContent (f.Value), f.Key);
			foreach (var f in files)
				multi.Add (new ByteArrayContent (f.Item2 ?? new byte[0]), f.Item1, f.Item3 ?? f.Item1);
			return multi;
		}
		public byte[] data { get { return Content ().ReadAsByteArrayAsync ().Result; } }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		readonly Task task;
		byte[] m_Bytes = new byte[0];

		public WWW (string url) : this (url, (WWWForm)null) { }
		public WWW (string url, WWWForm form)
		{
			this.url = url;
			task = Task.Run (async () => {
				try {
					var response = form == null ? await client.GetAsync (url) : await client.PostAsync (url, form.Content ());
					m_Bytes = await response.Content.ReadAsByteArrayAsync ();
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				} catch (Exception e) {
					error = e.InnerException?.Message ?? e.Message;
				}
			});
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get; private set; }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Encoding.UTF8.GetString (m_Bytes); } }
		/// <summary>
		/// Progress jumps from 0 to 1 here, while Unity reports the fraction downloaded so far.
		/// </summary>
		public float progress { get { return isDone ? 1 : 0; } }
		/// <summary>The downloaded image as a (blank) texture; a failed download gives a blank 8x8 one.</summary>
		public Texture2D texture {
			get {
				var t = new Texture2D (8, 8);
				if (error == null)
					t.LoadImage (m_Bytes);
				return t;
			}
		}
		public void LoadImageIntoTexture (Texture2D tex)
		{
			if (error == null && tex.LoadImage (m_Bytes))
				return;
			tex.width = tex.height = 8;
		}
		/// <summary>
		/// Does nothing here, while Unity aborts a download that is still running.
		/// </summary>
		public void Dispose () { }

		/// <summary>Coroutines waiting on it block until it ends, so the simulated clock stays independent of the network.</summary>
		internal bool WaitDone ()
		{
			task.Wait ();
			return true;
		}
	}
}
