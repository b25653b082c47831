// Stand-in for the Unity engine's object model (UnityEngine): objects and components, the messages
// found by name, Invoke, coroutines, prefabs and Instantiate, Destroy at frame end, scenes and the
// frame loop that the host calls. A plain replacement written for this project, not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Engine.Clone(original, parent); }
		public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component).gameObject;
			if (g.transform.parent == null) g.keep = true;
			else Debug.Log("DontDestroyOnLoad only works for root GameObjects: " + g.name);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				T c = g.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, inScene = true, keep;
		public string tag = "Untagged";
		public Transform transform { get; internal set; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			// Every object gets a RectTransform here, where a plain GameObject in Unity has a
			// Transform, so a cast of any object's transform to RectTransform succeeds here.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return inScene && !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActivationChanged(this, was);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return default(T);
		}

		public Component GetComponent(Type t)
		{
			return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
		}

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy && inScene) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform.children)
			{
				T c = child.gameObject.GetComponentInChildren<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b && activeInHierarchy) Engine.Wake(b);
			return c;
		}

		/// <summary>Finds an active scene object by name.</summary>
		public static GameObject Find(string name)
		{
			// Only the whole name is compared, so a path such as a/b is not followed, while
			// Unity's GameObject.Find also accepts a path.
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public bool CompareTag(string t) { return gameObject.tag == t; }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		/// <summary>World position: the parent's world position plus the local one (no rotation or scale).</summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent { get { return parentTransform; } }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			bool was = gameObject.activeInHierarchy;
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) position = world;
			Engine.ActivationChanged(gameObject, was);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Only direct children are matched by exact name; Unity's Transform.Find also follows a
		/// path through descendants.
		/// </summary>
		public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started, onEnableSent;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (value && gameObject.activeInHierarchy) Engine.Wake(this);
				else if (!value) Engine.Sleep(this, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, left = time, repeat = repeatRate, frame = Engine.frame });
		}

		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because " + name + " is inactive");
				return null;
			}
			Coroutine c = new Coroutine { owner = this, routine = routine, frame = Engine.frame };
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}

		public void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wait;
		internal int frame;
		internal bool done;
	}

	/// <summary>Waits the given seconds of scaled time; it never ends at timeScale 0.</summary>
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The engine's part: the scene objects, the pending destroys, invokes and coroutines, the scene
	/// builders that the host registers, and the frame loop.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;
		static bool loading;
		static int pendingScene = -1;
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>Every object in the scene, active or not, in the order they were made.</summary>
		public static IReadOnlyList<GameObject> SceneObjects { get { return objects.ToArray(); } }

		/// <summary>The scenes in build order: a name and the host's builder that makes the scene's objects.</summary>
		public static List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float left, repeat;
			public int frame;
		}

		/// <summary>Takes a built object out of the scene: a prefab gets no messages, its clones do.</summary>
		public static GameObject Prefab(GameObject g)
		{
			g.inScene = false;
			objects.Remove(g);
			foreach (Transform child in g.transform.children) Prefab(child.gameObject);
			return g;
		}

		internal static void RequestScene(int index) { pendingScene = index; }
		internal static int SceneIndex(string name) { return Scenes.FindIndex(s => s.Key == name); }

		/// <summary>Loads a scene now: every scene object but the kept roots goes, then the builder runs and the scene wakes.</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.transform.parent == null && !g.keep) DestroyNow(g);
			}
			int first = objects.Count;
			Quietly(Scenes[index].Value);
			foreach (GameObject g in objects.Skip(first).Where(o => o.transform.parent == null).ToArray())
			{
				if (g.activeInHierarchy) Activate(g);
			}
		}

		internal static void ActivationChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (now && !was) Activate(g);
			else if (was && !now) Deactivate(g);
		}

		static void Activate(GameObject g)
		{
			if (loading) return;
			foreach (Component c in g.components.ToArray())
			{
				if (c is Behaviour b) Wake(b);
			}
			foreach (Transform child in g.transform.children.ToArray())
			{
				if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
			}
		}

		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c is Behaviour b) Sleep(b, true);
			}
			foreach (Transform child in g.transform.children.ToArray()) Deactivate(child.gameObject);
		}

		internal static void Wake(Behaviour b)
		{
			if (loading || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && !b.onEnableSent && b.gameObject.activeInHierarchy)
			{
				b.onEnableSent = true;
				Send(b, "OnEnable");
			}
		}

		internal static void Sleep(Behaviour b, bool objectGoes)
		{
			if (b.onEnableSent)
			{
				b.onEnableSent = false;
				Send(b, "OnDisable");
			}
			if (objectGoes && b is MonoBehaviour m) StopCoroutines(m);
		}

		internal static void StopCoroutines(MonoBehaviour m)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)m) c.done = true;
		}

		internal static MethodInfo FindMethod(Type t, string name, int args)
		{
			var key = (t, name, args);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type s = t; s != null && m == null; s = s.BaseType)
				{
					m = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				}
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls a message by name when the behaviour has it; an exception is logged and play goes on.</summary>
		internal static void Send(Behaviour b, string message, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), message, args.Length);
			if (m == null) return;
			try
			{
				m.Invoke(b, args);
			}
			catch (TargetInvocationException ex) { Debug.LogError(ex.InnerException.ToString()); }
		}

		/// <summary>Sends a message to the enabled behaviours of an active object.</summary>
		internal static void SendToObject(GameObject g, string message, object arg)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c is MonoBehaviour b && b.enabled && g.activeInHierarchy) Send(b, message, arg);
			}
		}

		internal static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception ex)
			{
				c.done = true;
				Debug.LogError(ex.ToString());
				return;
			}
			// Only WaitForSeconds delays; any other yielded value, a nested Coroutine or null
			// included, resumes on the next frame, whereas Unity waits for a yielded coroutine to
			// finish.
			if (c.routine.Current is WaitForSeconds w) c.wait = w.seconds;
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject g in objects.ToArray())
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c is MonoBehaviour b && b.enabled && b.onEnableSent && g.activeInHierarchy) yield return b;
				}
			}
		}

		/// <summary>One frame of 1/60 s unscaled.</summary>
		public static void Frame()
		{
			frame++;
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			StartPending();
			// FixedUpdate runs exactly once per 1/60 s frame, not on Unity's own fixed timestep,
			// which can run it zero or several times in a frame.
			foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "FixedUpdate");
			Physics2D.Step(objects);
			foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "Update");
			Input.EndFrame();
			RunInvokes();
			RunCoroutines();
			LeanTween.Tick();
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				pendingScene = -1;
				LoadScene(index);
				// The new scene's Start messages come before anything else can reach it.
				StartPending();
			}
		}

		static void StartPending()
		{
			foreach (MonoBehaviour b in Live())
			{
				if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.frame == frame || !invokes.Contains(i)) continue;
				if (!i.owner) { invokes.Remove(i); continue; }
				i.left -= Time.deltaTime;
				if (i.left > 0) continue;
				if (i.repeat > 0) i.left += i.repeat;
				else invokes.Remove(i);
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Send(i.owner, i.method);
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.frame == frame) continue;
				if (!c.owner) { c.done = true; continue; }
				if (c.wait > 0)
				{
					c.wait -= Time.deltaTime;
					if (c.wait > 0) continue;
				}
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is Component comp)
			{
				if (comp is Behaviour b) Sleep(b, true);
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			GameObject g = (GameObject)o;
			if (g.activeInHierarchy) Deactivate(g);
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			MarkDestroyed(g);
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform child in g.transform.children) MarkDestroyed(child.gameObject);
		}

		/// <summary>Clones an object with its children and components; references into the clone point at the clones.</summary>
		internal static T Clone<T>(T original, Transform parent) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, map);
			foreach (object c in map.Values)
			{
				if (c is Component) Remap(c, map);
			}
			copy.name = source.name + "(Clone)";
			Quietly(() => copy.transform.SetParent(parent, false));
			if (copy.activeInHierarchy) Activate(copy);
			return original is GameObject ? (T)(object)copy : (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = copy;
			copy.components.Clear();
			foreach (Component c in source.components)
			{
				// The copy is shallow: a list or array field is shared by original and clone, and
				// references inside collections are not remapped, while Unity's Instantiate gives
				// the clone its own serialized collections.
				Component cc = (Component)MemberwiseCopy(c);
				cc.gameObject = copy;
				if (cc is Transform t)
				{
					t.parentTransform = null;
					t.children = new List<Transform>();
					copy.transform = t;
				}
				if (cc is Behaviour b) { b.awoken = false; b.started = false; b.onEnableSent = false; }
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				Quietly(() => cc.transform.SetParent(copy.transform, false));
			}
			return copy;
		}

		static void Quietly(Action a)
		{
			bool was = loading;
			loading = true;
			try { a(); }
			finally { loading = was; }
		}

		static MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object MemberwiseCopy(object o) { return memberwise.Invoke(o, null); }

		static void Remap(object c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v != null && map.TryGetValue(v, out object clone)) f.SetValue(c, clone);
				}
			}
		}
	}
}
