// Stand-in for the Unity engine (not the engine itself): the player loop that sends the game's
// scripts their messages, runs coroutines, loads scenes and keeps the frame's order, plus the small
// surface through which the host (example/ and tests/) drives it. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal class Invocation { public MonoBehaviour target; public string method; public float at; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<Object> destroys = new List<Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<string> sceneOrder = new List<string>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingLoad;
		static bool building;

		/// <summary>Seconds of game time that one frame lasts at a time scale of 1.</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>Where Debug.Log, the page's calls and the sounds are printed.</summary>
		public static TextWriter Output = Console.Out;

		public static void RegisterScene(string name, Action builder) {
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = builder;
		}
		public static void SetPlatform(RuntimePlatform platform) { Application.platformValue = platform; }
		public static void SetScreen(int width, int height) { Screen.widthValue = width; Screen.heightValue = height; }
		public static void SetPrefsFile(string path) { PlayerPrefs.file = path; PlayerPrefs.values = null; }
		/// <summary>A click at GUI coordinates (origin top left) for the next frame.</summary>
		public static void Click(float x, float y) { GUI.pendingClick = new Vector2(x, y); }
		/// <summary>A key released during the next frame.</summary>
		public static void Key(string name) { Input.pendingKeys.Add(name); }
		/// <summary>A touch during the next frame, at screen coordinates (origin bottom left): beginning, or
		/// moving dx pixels across.</summary>
		public static void Touch(float x, float y, float dx = 0f) {
			Input.pendingTouches.Add(new Touch { position = new Vector2(x, y), deltaPosition = new Vector2(dx, 0), phase = dx == 0f ? TouchPhase.Began : TouchPhase.Moved });
		}
		/// <summary>What the last frame's OnGUI calls drew.</summary>
		public static List<GUI.Drawn> Drawn { get { return GUI.lastFrame; } }
		/// <summary>Draws the gizmos once, as the editor's scene view would: OnDrawGizmos to every live behaviour, recorded in Gizmos.drawn.</summary>
		public static void DrawGizmos() {
			Gizmos.drawn.Clear();
			foreach (MonoBehaviour b in Live()) Call(b, "OnDrawGizmos", null);
		}

		/// <summary>An object by name, an active one first, else an inactive one.</summary>
		public static GameObject Find(string name) {
			return objects.Find(g => g.name == name && g.activeInHierarchy) ?? objects.Find(g => g.name == name);
		}

		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

		public static void Frame() {
			Input.BeginFrame();
			if (pendingLoad != null) DoLoad();
			Time.deltaTimeValue = FrameTime * Time.timeScale;
			Time.timeValue += Time.deltaTimeValue;
			Time.realtime += FrameTime;
			Time.frame++;

			foreach (MonoBehaviour b in Live()) {
				if (b.started || !b.awoken) continue;
				b.started = true;
				Call(b, "Start", null);
			}
			foreach (Animation a in Live<Animation>()) a.Begin();
			// FixedUpdate runs exactly once per frame here, with the frame's deltaTime. Unity runs
			// it zero or more times per frame on its fixed timestep.
			if (Time.timeScale > 0f) {
				Send("FixedUpdate");
				Physics.Step(Time.deltaTimeValue);
			}
			Send("Update");
			foreach (Invocation i in invokes.ToArray()) {
				if (i.at > Time.time) continue;
				invokes.Remove(i);
				if (i.target != null && i.target.gameObject.activeInHierarchy) Call(i.target, i.method, null);
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.waitingOn is WaitForEndOfFrame || c.lastStep == Time.frame) continue;
				if (c.waitingOn is WaitForSeconds && Time.time < c.resumeAt) continue;
				if (c.waitingOn is Coroutine && !((Coroutine)c.waitingOn).done) continue;
				Step(c);
			}
			foreach (Animation a in Live<Animation>()) a.Advance(Time.deltaTimeValue);
			Send("LateUpdate");
			GUI.BeginFrame();
			Send("OnGUI");
			GUI.EndFrame();
			for (int n = 0; pendingLoad != null && n < 8; n++) DoLoad();
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.waitingOn is WaitForEndOfFrame) Step(c);
			}
			foreach (Object d in destroys.ToArray()) DestroyNow(d);
			destroys.Clear();
		}

		/// <summary>Clears every object, scene load, timer and input, for a new start in the same process.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			Physics.pairs.Clear();
			Physics.gravity = new Vector3(0, -9.81f, 0);
			pendingLoad = null;
			Application.loadedLevelNameValue = "";
			Application.platformValue = RuntimePlatform.IPhonePlayer;
			Screen.widthValue = 1024; Screen.heightValue = 768;
			Time.timeValue = 0; Time.realtime = 0; Time.frame = 0; Time.timeScale = 1f; Time.deltaTimeValue = 0;
			GUI.Reset(); Input.BeginFrame(); Input.pendingKeys.Clear(); Input.pendingTouches.Clear();
			PlayerPrefs.values = null; PlayerPrefs.file = null;
			Random.rng = new System.Random(0);
			Social.Reset();
		}

		internal static void LoadLevel(string name) {
			if (!scenes.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered");
				return;
			}
			pendingLoad = name;
			Application.isLoadingLevelValue = true;
		}

		static void DoLoad() {
			string name = pendingLoad;
			pendingLoad = null;
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.root.gameObject.keep) continue;
				DestroyNow(go);
			}
			Application.loadedLevelNameValue = name;
			Build(scenes[name]);
			Application.isLoadingLevelValue = pendingLoad != null;
			// The level number passed is the scene's position in registration order, where Unity
			// passes its index in the build settings.
			foreach (MonoBehaviour b in Live()) Call(b, "OnLevelWasLoaded", sceneOrder.IndexOf(name));
		}

		/// <summary>Runs a builder, then wakes what it made, as a scene's objects wake when it loads.</summary>
		public static void Build(Action builder) {
			bool outer = !building;
			building = true;
			try { builder(); }
			finally { if (outer) building = false; }
			if (outer) foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) AwakeTree(go);
		}

		internal static void Added(Component c) {
			components.Add(c);
			if (!building) AwakeTree(c.gameObject);
		}

		internal static void AwakeTree(GameObject root) {
			if (building || !root.activeInHierarchy) return;
			foreach (Transform t in root.transform.AllBelow()) {
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (Component c in t.gameObject.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.awoken || b.destroyed) continue;
					b.awoken = true;
					// Only Awake is sent. OnEnable, which Unity sends to an enabled behaviour
					// right after Awake, is never sent by this stub.
					Call(b, "Awake", null);
				}
			}
		}

		// The behaviours that get messages: enabled, awake and on an active object.
		internal static List<MonoBehaviour> Live() { return Live<MonoBehaviour>(); }
		internal static List<T> Live<T>() where T : Component {
			List<T> list = new List<T>();
			foreach (Component c in components.ToArray()) {
				T t = c as T;
				if (t == null || c.destroyed || !c.gameObject.activeInHierarchy) continue;
				if (c is Behaviour && !((Behaviour)c).enabled) continue;
				if (c is MonoBehaviour && !((MonoBehaviour)c).awoken) continue;
				list.Add(t);
			}
			return list;
		}

		static void Send(string method) {
			// One switched off or deactivated earlier in the same pass is skipped.
			foreach (MonoBehaviour b in Live()) if (b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, method, null);
		}

		/// <summary>The host's way to send a message that the engine or the page would send.</summary>
		public static void SendMessage(GameObject go, string method, object value) {
			foreach (Component c in go.components.ToArray()) {
				// A method that no behaviour has is skipped silently, whereas Unity's SendMessage
				// logs an error for a missing receiver unless told not to require one.
				if (c is MonoBehaviour && !c.destroyed) Call((MonoBehaviour)c, method, value);
			}
		}

		/// <summary>Sends a message to the enabled behaviours of an active object, as the physics does.</summary>
		internal static void SendToLive(GameObject go, string method, object value) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed && b.enabled && b.awoken && go.activeInHierarchy) Call(b, method, value);
			}
		}

		internal static object Call(MonoBehaviour target, string method, object arg) {
			MethodInfo m = Find(target.GetType(), method, arg);
			if (m == null) return null;
			object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
			if (result is IEnumerator) return StartCoroutine(target, (IEnumerator)result);
			return result;
		}

		static MethodInfo Find(Type type, string method, object arg) {
			string key = type.FullName + "." + method + (arg == null ? "" : "/1");
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != method) continue;
					int n = m.GetParameters().Length;
					if (n == 1 && arg != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) { found = m; break; }
					if (n == 1 && arg == null && m.GetParameters()[0].HasDefaultValue) continue;
					if (n == 0 && found == null) found = m;
				}
			}
			methods[key] = found;
			return found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c) {
			c.lastStep = Time.frame;
			c.waitingOn = null;
			while (c.stack.Count > 0) {
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.stack.Clear(); break; }
				IEnumerator top = c.stack.Peek();
				if (!top.MoveNext()) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.waitingOn = y;
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		internal static void DestroyLater(Object obj) {
			if (obj != null) destroys.Add(obj);
		}

		static void DestroyNow(Object obj) {
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform t in go.transform.AllBelow()) {
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
					// Destroyed behaviours get no OnDisable or OnDestroy here, where Unity sends
					// both to behaviours that had been active.
					foreach (Component c in t.gameObject.components) Forget(c);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component comp = obj as Component;
			if (comp != null) {
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				comp.gameObject.components.Remove(comp);
				Forget(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Forget(Component c) {
			c.destroyed = true;
			components.Remove(c);
			coroutines.RemoveAll(r => r.owner == c);
			invokes.RemoveAll(i => i.target == c);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) throw new ArgumentException("Instantiate takes a GameObject or Component");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool outer = !building;
			building = true;
			GameObject copy;
			try {
				copy = CopyTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map) {
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
					if (pair.Key is Animation) ((Animation)pair.Value).CopyClips((Animation)pair.Key);
				}
			} finally { if (outer) building = false; }
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			AwakeTree(copy);
			Object result;
			return map.TryGetValue(original, out result) ? result : copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			map[source] = copy;
			copy.tag = source.tag;
			copy.activeSelfValue = source.activeSelfValue;
			Transform t = copy.transform;
			map[source.transform] = t;
			if (parent != null) t.parent = parent;
			t.localPosition = parent == null ? source.transform.position : source.transform.localPosition;
			t.localRotation = parent == null ? source.transform.rotation : source.transform.localRotation;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				map[c] = copy.AddComponent(c.GetType());
			}
			foreach (Transform child in source.transform.children.ToArray()) CopyTree(child.gameObject, t, map);
			return copy;
		}

		// Copies what the engine would serialize: public fields. References into the copied tree
		// point at the copies.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
			for (Type type = from.GetType(); type != typeof(Component) && type != null; type = type.BaseType) {
				// A copy is a new object: it wakes and starts on its own.
				if (type == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly) continue;
					if (!f.IsPublic && type.Assembly != typeof(Engine).Assembly) continue;
					// Public fields marked NonSerialized are copied too, and private fields marked
					// SerializeField in game scripts are not. A List or other class value ends up
					// shared with the copy. Unity's serialized copy does the opposite in each of
					// these cases.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = value as Array;
			if (a != null) {
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}
}
