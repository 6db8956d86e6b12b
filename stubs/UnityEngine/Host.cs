// A stand-in of the Unity engine API (not Unity's code): the host's calls (scenes, prefabs, screen,
// keys, frames) and the frame loop, with Input, Screen, Application, Time and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static List<Object> toDestroy = new List<Object>();
		static int building;
		internal static string pendingLoad;
		internal static HashSet<string> held = new HashSet<string>();
		static HashSet<string> nextDown = new HashSet<string>();
		static HashSet<string> nextUp = new HashSet<string>();
		internal static HashSet<string> down = new HashSet<string>();
		internal static HashSet<string> up = new HashSet<string>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Back to a fresh engine: no objects, scenes, prefabs, keys or time.</summary>
		public static void Reset() {
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			objects.Clear();
			scenes.Clear();
			resources.Clear();
			toDestroy.Clear();
			held.Clear();
			nextDown.Clear();
			nextUp.Clear();
			down.Clear();
			up.Clear();
			pendingLoad = null;
			building = 0;
			Time.time = 0;
			Time.timeScale = 1;
			Application.loadedLevel = 0;
			Screen.fullScreen = false;
			Screen.showCursor = true;
			SetScreen(1280, 800);
			Physics.Clear();
		}

		/// <summary>Adds a scene to the build order; build makes its objects.</summary>
		public static void AddScene(string name, Action build) {
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>What Resources.Load(name) returns.</summary>
		public static void AddResource(string name, Object asset) {
			resources[name] = asset;
		}

		internal static Object Load(string name) {
			Object found;
			return resources.TryGetValue(name, out found) ? found : null;
		}

		/// <summary>Takes the object and its children out of the scene: only Instantiate copies it.</summary>
		public static GameObject MakePrefab(GameObject prefab) {
			foreach (Transform t in Hierarchy(prefab.transform)) {
				t.gameObject.isPrefab = true;
				objects.Remove(t.gameObject);
			}
			return prefab;
		}

		/// <summary>Runs build with Awake held back, then awakes the new objects, as a scene load does.</summary>
		public static void Build(Action build) {
			building++;
			try {
				build();
			} finally {
				building--;
			}
			foreach (GameObject g in objects.ToArray()) Awaken(g);
		}

		public static void SetScreen(int width, int height) {
			Screen.width = width;
			Screen.height = height;
		}

		public static void Press(string keyOrButton) {
			if (held.Add(keyOrButton)) nextDown.Add(keyOrButton);
		}

		public static void Release(string keyOrButton) {
			if (held.Remove(keyOrButton)) nextUp.Add(keyOrButton);
		}

		public static void Press(KeyCode key) {
			Press(key.ToString());
		}

		public static void Release(KeyCode key) {
			Release(key.ToString());
		}

		public static void LoadScene(string name) {
			LoadScene(scenes.FindIndex(s => s.Key == name));
		}

		public static void LoadScene(int index) {
			foreach (GameObject g in objects.ToArray()) {
				if (g.transform.parent == null && !g.keptOnLoad) DestroyNow(g);
			}
			Application.loadedLevel = index;
			Build(scenes[index].Value);
		}

		/// <summary>Plays frames: each is one 0.02 s physics step of game time.</summary>
		public static void Tick(int frames = 1) {
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame() {
			down = nextDown;
			up = nextUp;
			nextDown = new HashSet<string>();
			nextUp = new HashSet<string>();
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Running()) Call(b, "Start");
			// Each frame runs exactly one FixedUpdate pass and one physics step. Unity instead
			// runs as many fixed steps in a frame as the elapsed time needs, which can be none or
			// several.
			foreach (MonoBehaviour b in Running()) Call(b, "FixedUpdate");
			Physics.Step();
			foreach (MonoBehaviour b in Running()) Call(b, "Update");
			foreach (GameObject g in objects.ToArray()) {
				Animation a = g.GetComponent<Animation>();
				if (a != null && g.activeInHierarchy) a.Advance();
			}
			foreach (MonoBehaviour b in Running()) {
				foreach (Coroutine co in b.coroutines.ToArray()) {
					if (co.resumeAt <= Time.time + 0.0001f && b.coroutines.Contains(co) && b.gameObject.activeInHierarchy) {
						if (!co.Step()) b.coroutines.Remove(co);
					}
				}
			}
			foreach (Object o in toDestroy.ToArray()) {
				if (o is GameObject) DestroyNow((GameObject)o);
				else if (o is Component) {
					((Component)o).gameObject.components.Remove((Component)o);
					o.destroyed = true;
				}
			}
			toDestroy.Clear();
			down.Clear();
			up.Clear();
			if (pendingLoad != null) {
				string scene = pendingLoad;
				pendingLoad = null;
				LoadScene(scene);
			}
		}

		internal static void QueueDestroy(Object obj) {
			if (obj) toDestroy.Add(obj);
		}

		static void DestroyNow(GameObject g) {
			foreach (Transform t in Hierarchy(g.transform)) {
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components) c.destroyed = true;
				objects.Remove(t.gameObject);
			}
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
		}

		internal static List<Transform> Hierarchy(Transform root) {
			List<Transform> all = new List<Transform>();
			all.Add(root);
			for (int i = 0; i < all.Count; i++) all.AddRange(all[i].children);
			return all;
		}

		internal static IEnumerable<MonoBehaviour> Behaviours(GameObject root, bool all) {
			foreach (Transform t in Hierarchy(root.transform)) {
				foreach (Component c in t.gameObject.components.ToArray()) {
					if (c is MonoBehaviour && (all || t.gameObject.activeInHierarchy)) yield return (MonoBehaviour)c;
				}
			}
		}

		static List<MonoBehaviour> Running() {
			List<MonoBehaviour> running = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray()) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components) {
					if (c is MonoBehaviour) running.Add((MonoBehaviour)c);
				}
			}
			return running;
		}

		/// <summary>Awake, once, for the behaviours of an active scene object and its children.</summary>
		internal static void Awaken(GameObject root) {
			if (building > 0 || root.isPrefab) return;
			foreach (MonoBehaviour b in Behaviours(root, false)) {
				if (!b.awoken && !b.destroyed) {
					b.awoken = true;
					Invoke(b, "Awake", null);
				}
			}
		}

		// A message to a behaviour that runs: Start comes first, once.
		static void Call(MonoBehaviour b, string message) {
			if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) return;
			if (!b.started) {
				b.started = true;
				Invoke(b, "Start", null);
			}
			if (message != "Start") Invoke(b, message, null);
		}

		internal static void Send(GameObject g, string message, object value) {
			if (g.isPrefab) return;
			foreach (Component c in g.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.enabled && g.activeInHierarchy) Invoke(b, message, value);
			}
		}

		static void Invoke(MonoBehaviour b, string message, object value) {
			MethodInfo m = Method(b.GetType(), message);
			if (m == null) return;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			object result = m.Invoke(b, args);
			if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
		}

		static MethodInfo Method(Type type, string name) {
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length <= 1) {
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Instantiate: a copy of the hierarchy whose references inside it point at the copies.</summary>
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Transform> sources = Hierarchy(original.transform);
			foreach (Transform t in sources) {
				Transform copyTransform = (Transform)Activator.CreateInstance(t.GetType(), true);
				GameObject copy = new GameObject(t.gameObject.name, copyTransform);
				copy.tag = t.gameObject.tag;
				copy.active = t.gameObject.active;
				map[t.gameObject] = copy;
				map[t] = copyTransform;
				copyTransform.localPos = t.localPos;
				copyTransform.localRot = t.localRot;
				copyTransform.localScl = t.localScl;
				if (t != original.transform) {
					Transform parent = (Transform)map[t.parentTransform];
					copyTransform.parentTransform = parent;
					parent.children.Add(copyTransform);
				}
				foreach (Component c in t.gameObject.components) {
					if (c is Transform) continue;
					map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
				}
			}
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			GameObject root = (GameObject)map[original];
			root.transform.localPos = position;
			root.transform.localRot = rotation;
			foreach (Transform t in sources) objects.Add((GameObject)map[t.gameObject]);
			Awaken(root);
			return root;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				if (t == typeof(MonoBehaviour) || t == typeof(Transform)) continue;
				// Every instance field, private and non-serialized ones included, is copied into
				// the clone. Unity's Instantiate copies only serialized fields, so the others
				// start at their defaults there.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			Renderer r = to as Renderer;
			if (r != null) {
				for (int i = 0; i < r.materials.Length; i++) r.materials[i] = new Material(r.materials[i]);
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) {
				Object copy;
				return map.TryGetValue(o, out copy) ? copy : o;
			}
			Array array = value as Array;
			if (array != null) {
				Array result = (Array)array.Clone();
				for (int i = 0; i < result.Length; i++) result.SetValue(Remap(array.GetValue(i), map), i);
				return result;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType) {
				IList result = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) result.Add(Remap(item, map));
				return result;
			}
			return value;
		}
	}

	public static class Time {
		public static float time;
		public static float timeScale = 1;
		/// <summary>
		/// deltaTime is fixed at 0.02 and ignores timeScale. In Unity it is the measured frame time
		/// scaled by timeScale, so here game time advances 0.02 s per frame even when timeScale is
		/// 0.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Input {
		public static bool anyKey { get { return Host.held.Count > 0; } }
		public static bool GetKeyDown(KeyCode key) { return Host.down.Contains(key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return Host.up.Contains(key.ToString()); }
		public static bool GetButton(string buttonName) { return Host.held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return Host.down.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return Host.up.Contains(buttonName); }
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 800;
		public static ScreenOrientation orientation;
		public static bool autorotateToPortrait = true;
		public static bool autorotateToPortraitUpsideDown = true;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;
		public static bool fullScreen;
		public static bool showCursor = true;
	}

	public static class Application {
		public static int loadedLevel;
		public static int targetFrameRate = -1;
		/// <summary>
		/// platform always reports LinuxPlayer here, whereas Unity reports the platform that is
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void LoadLevel(string name) {
			Host.pendingLoad = name;
		}
	}

	public static class Resources {
		public static Object Load(string path) {
			return Host.Load(path);
		}
	}
}
