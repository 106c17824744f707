// Stand-in for UnityEngine.WWW: real HTTP through HttpClient, polled by coroutines (isDone).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		long received, length = -1;
		byte[] _bytes = new byte[0];

		public string url { get; }
		public string error { get; private set; }
		public bool isDone => task.IsCompleted;
		public byte[] bytes => isDone ? _bytes : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public int size => isDone ? _bytes.Length : 0;
		public float progress => isDone ? 1f : length > 0 ? (float)received / length : 0f;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Fetch(postData, headers);
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url.Contains("://") ? url : "http://" + url);   // no scheme: http, as in Unity
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
						{ req.Content.Headers.Remove(h.Key); req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
				using var res = await client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
				length = res.Content.Headers.ContentLength ?? -1;
				var ms = new MemoryStream();
				using (Stream s = await res.Content.ReadAsStreamAsync().ConfigureAwait(false))
				{
					byte[] buf = new byte[8192];
					int n;
					while ((n = await s.ReadAsync(buf, 0, buf.Length).ConfigureAwait(false)) > 0) { ms.Write(buf, 0, n); received += n; }
				}
				_bytes = ms.ToArray();
				if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
		}

		/// <summary>
		/// Does nothing here, where Unity decodes the downloaded image into the texture.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D tex) { }
		/// <summary>
		/// Empty: the request runs on to its end, where Unity's Dispose aborts a download in
		/// progress.
		/// </summary>
		public void Dispose() { }
	}
}
