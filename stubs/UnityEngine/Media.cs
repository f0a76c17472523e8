// Stand-in for Unity's audio, animation and rendering: there is no device and no renderer, so
// these keep what the game sets. An AudioSource plays until Stop or until its clip's length has
// passed; an Animator keeps its parameters and the state its last trigger or Play named;
// EncodeToPNG writes a valid PNG of a blank (black) screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine {
	public class AudioClip : Object {
		internal float length;
		public bool isReadyToPlay { get; internal set; } = true;
		internal AudioClip(string name, float length = 0f) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour {
		internal static readonly List<string> oneShots = new List<string>();
		bool playing;
		float startTime;

		public AudioClip clip { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get { return playing && clip != null && Time.time - startTime < clip.length; } }
		public void Play() { playing = true; startTime = Time.time; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Only adds the clip's name to oneShots, or an empty string for a null clip, and plays
		/// nothing. Unity instead creates a temporary object with an AudioSource that plays the
		/// clip at the position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { oneShots.Add(clip == null ? "" : clip.name); }
	}

	public class AnimationClip : Object { }

	public struct AnimatorClipInfo {
		public AnimationClip clip { get; internal set; }
	}

	public class Animator : Behaviour {
		internal Dictionary<string, object> parameters = new Dictionary<string, object>();
		internal string state = "Idle";
		float stateStart;

		/// <summary>
		/// Moves straight into the state that has the trigger's name. In Unity a trigger only sets
		/// the parameter, and the controller's transitions choose the next state.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; enter(name, 0f); }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void Play(string stateName, int layer, float normalizedTime) { enter(stateName, normalizedTime); }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state } } }; }
		// normalized time of the current state, its clip taken as one second long
		public float GetTime() { float t = Time.time - stateStart; return t - (float)Math.Floor(t); }
		void enter(string name, float normalizedTime) { state = name; stateStart = Time.time - normalizedTime; }

		internal override Component cloneFor(GameObject owner) {
			Animator a = (Animator)base.cloneFor(owner);
			a.parameters = new Dictionary<string, object>(parameters);
			return a;
		}
	}

	public class Texture : Object {
		internal Texture(string name) { this.name = name; }
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Texture {
		readonly int w, h;
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base("Texture2D") { w = width; h = height; }
		/// <summary>
		/// Empty in this stub, so the texture stays blank. Unity copies the pixels of the active
		/// render target into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		public byte[] EncodeToPNG() {
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true)) {
				byte[] row = new byte[1 + w * 3];
				for (int i = 0; i < h; i++) z.Write(row, 0, row.Length);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new MemoryStream();
			writeInt(ihdr, w); writeInt(ihdr, h);
			ihdr.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
			chunk(png, "IHDR", ihdr.ToArray());
			chunk(png, "IDAT", raw.ToArray());
			chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void writeInt(Stream s, int v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4); }

		static void chunk(Stream s, string type, byte[] data) {
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			writeInt(s, data.Length);
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			writeInt(s, (int)~crc);
		}
	}

	public class Sprite : Object {
		internal Sprite(string name) { this.name = name; }
	}

	public class Material : Object {
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 mainTextureOffset { get; set; }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; mainTextureOffset = source.mainTextureOffset; }
		internal Material(string name) { this.name = name; }
	}

	// .material and .materials give this renderer its own copies of the shared materials, as in Unity
	public class Renderer : Component {
		Material[] mats = { new Material("Default-Material") };
		bool instanced;

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		public Material material { get { return own()[0]; } set { own()[0] = value; } }
		public Material[] materials { get { return (Material[])own().Clone(); } set { mats = (Material[])value.Clone(); instanced = true; } }

		Material[] own() {
			if (!instanced) { mats = mats.Select(m => m == null ? null : new Material(m)).ToArray(); instanced = true; }
			return mats;
		}

		internal override Component cloneFor(GameObject owner) {
			Renderer r = (Renderer)base.cloneFor(owner);
			r.instanced = false;
			return r;
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class ParticleSystem : Component {
		public int maxParticles { get; set; } = 1000;
		internal bool playing;
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}
}
