// A stand-in of the Unity engine API (not Unity's code): assets, sound, animation, renderers,
// cameras and the UI image and text. They keep the state that the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length;

		public AudioClip(string name, float length = 1) {
			this.name = name;
			this.length = length;
		}
	}

	public class Texture : Object {
		public Texture(string name) {
			this.name = name;
		}
	}

	public class Sprite : Object {
		public Sprite(string name) {
			this.name = name;
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;

		public Material(string name) {
			this.name = name;
		}

		public Material(Material source) {
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		float startedAt = float.NegativeInfinity;

		public void Play() {
			startedAt = Time.time;
		}

		public bool isPlaying {
			get { return clip != null && Time.time < startedAt + clip.length; }
		}
	}

	/// <summary>One clip: its length and its events (a time and a method sent by SendMessage).</summary>
	public class Animation : Behaviour {
		public float length = 1;
		List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
		float startedAt;
		int nextEvent = -1;

		public void AddEvent(float time, string functionName) {
			events.Add(new KeyValuePair<float, string>(time, functionName));
			events.Sort((a, b) => a.Key.CompareTo(b.Key));
		}

		public bool isPlaying {
			get { return nextEvent >= 0 && Time.time < startedAt + length; }
		}

		public bool Play() {
			startedAt = Time.time;
			nextEvent = 0;
			// Always true here, while Unity's Animation.Play returns false when there is no clip
			// to play.
			return true;
		}

		internal void Advance() {
			while (nextEvent >= 0 && nextEvent < events.Count && Time.time >= startedAt + events[nextEvent].Key - 0.0001f) {
				string method = events[nextEvent].Value;
				nextEvent++;
				gameObject.SendMessage(method);
			}
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material[] materials = { new Material("Default") };

		public Material material {
			// Hands back the first material itself, while Unity's Renderer.material getter gives
			// this renderer its own copy of the material on first use.
			get { return materials[0]; }
			set { materials[0] = value; }
		}
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
	}

	public class TrailRenderer : Renderer {
		public float time;
	}

	public class GUIText : Behaviour {
		public Material material = new Material("Font Material");
	}

	public class Camera : Behaviour {
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Text : Behaviour {
		public string text = "";
	}
}
