// Stand-in for Unity's WWW: a real HTTP GET, finished before the constructor returns (the game's
// server runs on this machine), so a coroutine that yields it goes on at the next frame. When the
// setting GAME_SERVER is set, every http(s) URL goes to that base address with its path kept; unset,
// web requests fail and the game's error paths run. file:// reads a local file; GetAudioClip gives a
// clip named after the file, as long as a WAV file's header says (other files: 16 kB a second).
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
	public class WWW {
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		readonly string url;
		byte[] data;

		public string error { get; private set; }
		public bool isDone { get; private set; }
		public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }

		public WWW(string url) {
			this.url = url;
			try {
				if (url.StartsWith("file://")) data = File.ReadAllBytes(url.Substring(7));
				else {
					string server = Environment.GetEnvironmentVariable("GAME_SERVER");
					if (string.IsNullOrEmpty(server)) throw new HttpRequestException("Cannot resolve destination host");
					Uri u = new Uri(url);
					HttpResponseMessage r = http.GetAsync(server.TrimEnd('/') + u.PathAndQuery).Result;
					if (!r.IsSuccessStatusCode) throw new HttpRequestException((int)r.StatusCode + " " + r.ReasonPhrase);
					data = r.Content.ReadAsByteArrayAsync().Result;
				}
			} catch (Exception e) {
				error = (e is AggregateException a ? a.InnerException : e).Message;
			}
			isDone = true;
		}

		public AudioClip GetAudioClip(bool threeD) {
			float length = data == null ? 0f : data.Length / 16000f;
			if (data != null && data.Length >= 44 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF") length = (data.Length - 44) / (float)BitConverter.ToInt32(data, 28);
			return new AudioClip(Path.GetFileName(url), length) { isReadyToPlay = data != null };
		}
	}

	public class WWWForm {
		internal readonly System.Collections.Generic.Dictionary<string, string> fields = new System.Collections.Generic.Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
	}
}
