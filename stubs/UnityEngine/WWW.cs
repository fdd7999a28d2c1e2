// Stand-in for the Unity engine: WWW and WWWForm - real HTTP through one shared HttpClient, done on a worker task and polled by coroutines.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(5) };

		readonly string url;
		byte[] data = new byte[0];
		string failure;
		volatile bool done;

		// GET url.
		public WWW(string url) : this(url, (HttpContent)null) { }

		// POST the form's fields to url, form-urlencoded.
		public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.fields)) { }

		WWW(string url, HttpContent content)
		{
			this.url = url;
			Task.Run(() => Fetch(content));
		}

		async Task Fetch(HttpContent content)
		{
			try
			{
				using (HttpResponseMessage response = content == null ? await client.GetAsync(url) : await client.PostAsync(url, content))
				{
					data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }

		// Null on success; the failure or the HTTP status otherwise.
		public string error { get { return done ? failure : null; } }

		public byte[] bytes { get { return done ? data : new byte[0]; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		// A new blank texture of the PNG's size (pixels are not decoded); 8x8 when the data is not a PNG, as Unity gives.
		public Texture2D texture
		{
			get
			{
				byte[] b = bytes;
				bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G'
					&& b[12] == 'I' && b[13] == 'H' && b[14] == 'D' && b[15] == 'R';
				return png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(8, 8);
			}
		}

		static int BigEndian(byte[] b, int at)
		{
			return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
		}
	}
}
