// A stand-in of the Unity engine API (not Unity's code): engine objects, game objects, components,
// behaviours and coroutines, as far as the scripts in src/ call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int nextId;
		internal readonly int id = ++nextId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool aLive = a;
			bool bLive = b;
			if (!aLive || !bLive) return aLive == bLive;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object && this == (Object)other;
		}

		public override int GetHashCode() {
			return id;
		}

		public override string ToString() {
			return name + " (" + GetType().Name + ")";
		}

		public static Object Instantiate(Object original) {
			// Takes only a GameObject here and a component fails the cast, while Unity's
			// Instantiate also clones a component's object and returns the copied component.
			GameObject go = (GameObject)original;
			return Host.Clone(go, go.transform.position, go.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Host.Clone((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj) {
			Host.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.keptOnLoad = true;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;

		public RequireComponent(Type requiredComponent) {
			type = requiredComponent;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool isPrefab;
		internal bool keptOnLoad;
		string objectTag = "Untagged";

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			Attach(new Transform());
			Host.objects.Add(this);
		}

		internal GameObject(string name, Transform t) {
			this.name = name;
			Attach(t);
		}

		public string tag {
			get { return objectTag; }
			set { objectTag = value; }
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			if (value) {
				Host.Awaken(this);
			} else {
				foreach (MonoBehaviour b in Host.Behaviours(this, true)) {
					b.coroutines.Clear();
				}
			}
		}

		internal Component Attach(Component c) {
			c.owner = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.type) == null) AddComponent(r.type);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			if (c is Transform) {
				((Transform)c).TakeOver(transform);
				components[0] = c;
				c.owner = this;
				return c;
			}
			Attach(c);
			Host.Awaken(this);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public void SendMessage(string methodName) {
			Host.Send(this, methodName, null);
		}

		public void SendMessage(string methodName, object value) {
			Host.Send(this, methodName, value);
		}

		public static GameObject Find(string name) {
			foreach (GameObject g in Host.objects) {
				// Compares whole names only, while Unity's GameObject.Find also takes a
				// slash-separated path through the hierarchy.
				if (g.name == name && g.activeInHierarchy) return g;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined just finds nothing here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject g in Host.objects) {
				if (g.tag == tag && g.activeInHierarchy) return g;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Host.objects) {
				if (g.tag == tag && g.activeInHierarchy) found.Add(g);
			}
			return found.ToArray();
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public AudioSource audio { get { return owner.audio; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Animation animation { get { return owner.animation; } }
		public GUIText guiText { get { return owner.guiText; } }

		public T GetComponent<T>() where T : Component {
			return owner.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine(routine);
			if (co.Step()) coroutines.Add(co);
			return co;
		}

		public static void print(object message) {
			Console.WriteLine(message);
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction {
		IEnumerator routine;
		internal float resumeAt;

		internal Coroutine(IEnumerator routine) {
			this.routine = routine;
		}

		// Runs the routine to its next yield; false once it has ended.
		internal bool Step() {
			if (!routine.MoveNext()) return false;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			// Any yield but WaitForSeconds, null or a Coroutine included, resumes after a fixed
			// 0.01 s, while Unity resumes after null on the next frame and waits for a yielded
			// Coroutine to finish.
			resumeAt = Time.time + (wait != null ? wait.seconds : 0.01f);
			return true;
		}
	}
}
