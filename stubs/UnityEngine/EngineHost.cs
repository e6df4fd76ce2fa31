// Stand-in of the Unity engine API: the player loop (frame driver) and the host's handle on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Builds the named scene; set by the host. Awake of components added meanwhile waits until it returns.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>The object the next Physics.Raycast hits (one hit; a layer mask must contain its layer).</summary>
		public static GameObject tapped;
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static bool quit;
		public static int frameCount;
		/// <summary>Exceptions thrown by scripts (logged and counted, as the player does).</summary>
		public static int errors;

		internal static float time;
		internal static bool makingTemplate;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static readonly List<AsyncOperation> loadOps = new List<AsyncOperation>();
		static HashSet<KeyCode> keysUp = new HashSet<KeyCode>(), keysPressed = new HashSet<KeyCode>();
		static bool building, liveDirty;
		static string pendingScene, folder;

		internal sealed class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due, rate;
		}

		internal sealed class Messages
		{
			/// <summary>
			/// OnEnable, OnDisable and other messages are never bound here, so scripts never
			/// receive them, unlike Unity.
			/// </summary>
			public Action<MonoBehaviour> awake, start, update, fixedUpdate, lateUpdate, onDestroy;
			public Action<MonoBehaviour, bool> focus;
		}

		public static string dataFolder {
			get {
				if (folder == null) {
					string env = Environment.GetEnvironmentVariable("GAME_SAVE");
					folder = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : env;
				}
				return folder;
			}
		}

		public static List<GameObject> Roots() { return roots.FindAll(g => !g.destroyed); }

		public static void PressKey(KeyCode key) { keysPressed.Add(key); }

		internal static bool KeyUp(KeyCode key) { return keysUp.Contains(key); }

		/// <summary>One frame: Start, FixedUpdate, Update, Invokes, coroutines, LateUpdate, then destroys and a pending scene load.</summary>
		public static void Frame()
		{
			frameCount++;
			time += Time.deltaTime;
			HashSet<KeyCode> k = keysUp;
			keysUp = keysPressed;
			keysPressed = k;
			keysPressed.Clear();
			int n = live.Count;
			for (int i = 0; i < n; i++) {
				MonoBehaviour b = live[i];
				if (b.started || !b.awoken || b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				b.started = true;
				Call(b.msgs.start, b);
			}
			// FixedUpdate runs exactly once per frame here, on the same deltaTime as Update; Unity
			// runs it zero or more times per frame on its own fixed timestep.
			Phase(0);
			Phase(1);
			RunInvokes();
			RunCoroutines();
			Phase(2);
			Destroys();
			if (liveDirty) {
				live.RemoveAll(b => b.destroyed);
				liveDirty = false;
			}
			keysUp.Clear();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		static void Destroys()
		{
			while (destroyQueue.Count > 0) {
				Object[] q = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in q) DestroyNow(o, false);
			}
		}

		static void Phase(int which)
		{
			int n = live.Count;
			for (int i = 0; i < n; i++) {
				MonoBehaviour b = live[i];
				Action<MonoBehaviour> a = which == 0 ? b.msgs.fixedUpdate : which == 1 ? b.msgs.update : b.msgs.lateUpdate;
				if (a == null || !b.started || b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				Call(a, b);
			}
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / Time.deltaTime - 1e-3);
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Frames run faster than the wall clock; the lead they gained is kept in the save folder, so a game clock
		/// of wall time plus realtimeSinceStartup goes on where the last run left it.</summary>
		internal static float lead;
		static double wallAtReset;

		static double Wall() { return (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds; }

		/// <summary>The game clock in Unix seconds, as TimeService reads it.</summary>
		internal static double Clock { get { return wallAtReset + lead + time; } }

		static string ClockFile { get { return Path.Combine(dataFolder, "clock.txt"); } }

		/// <summary>The clock never goes back: a later time already in the file (moved on by hand) stays.</summary>
		internal static void SaveClock()
		{
			if (folder == null || !Directory.Exists(folder)) return;
			double now = Clock;
			if (!File.Exists(ClockFile) || ReadClock() < now)
				File.WriteAllText(ClockFile, now.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		static double ReadClock() { return double.Parse(File.ReadAllText(ClockFile), System.Globalization.CultureInfo.InvariantCulture); }

		/// <summary>Drops every object and pending work; Time to 0; PlayerPrefs re-read from the folder (null: the default).</summary>
		public static void Reset(string dataFolder)
		{
			SaveClock();
			foreach (GameObject g in roots) Mark(g);
			roots.Clear();
			live.Clear();
			deferred.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			loadOps.Clear();
			keysUp.Clear();
			keysPressed.Clear();
			axes.Clear();
			building = makingTemplate = liveDirty = quit = false;
			pendingScene = null;
			tapped = null;
			mousePosition = Vector3.zero;
			time = 0;
			frameCount = errors = 0;
			Application.loadedLevelName = "";
			Resources.ClearCache();
			folder = dataFolder;
			PlayerPrefs.Load();
			wallAtReset = Wall();
			lead = File.Exists(ClockFile) ? (float)Math.Max(0, ReadClock() - wallAtReset) : 0;
		}

		static void Mark(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform t in g.transform.children) Mark(t.go);
		}

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			pendingScene = name;
			if (op != null) loadOps.Add(op);
		}

		/// <summary>Loads now: destroys every live object, builds the scene, then wakes its scripts in the order added.</summary>
		public static void LoadScene(string name)
		{
			pendingScene = null;
			// Every root object goes here, unlike Unity, which keeps objects marked
			// DontDestroyOnLoad across a scene load.
			foreach (GameObject g in roots.ToArray()) DestroyNow(g, true);
			destroyQueue.Clear();
			invokes.Clear();
			coroutines.Clear();
			live.Clear();
			liveDirty = false;
			building = true;
			try {
				if (SceneBuilder != null) SceneBuilder(name);
			} finally {
				building = false;
			}
			Application.loadedLevelName = name;
			MonoBehaviour[] d = deferred.ToArray();
			deferred.Clear();
			foreach (MonoBehaviour b in d)
				if (!b.destroyed && !b.awoken && b.gameObject.activeInHierarchy) Awake(b);
			// What the scene's Awakes destroyed is gone before its first frame.
			Destroys();
			foreach (AsyncOperation op in loadOps) {
				op.progress = 1;
				op.isDone = true;
			}
			loadOps.Clear();
		}

		public static void Focus(bool focus)
		{
			foreach (MonoBehaviour b in live.ToArray())
				if (b.awoken && !b.destroyed && b.msgs.focus != null) {
					try { b.msgs.focus(b, focus); } catch (Exception e) { LogException(e); }
				}
			if (!focus) SaveClock();
		}

		internal static void Add(MonoBehaviour b)
		{
			if (b.msgs == null) b.msgs = MessagesOf(b.GetType());
			live.Add(b);
			if (building) deferred.Add(b);
			else if (!b.awoken && b.gameObject.activeInHierarchy) Awake(b);
		}

		static void Awake(MonoBehaviour b)
		{
			if (b.msgs == null) b.msgs = MessagesOf(b.GetType());
			b.awoken = true;
			Call(b.msgs.awake, b);
		}

		/// <summary>Wakes the scripts of an object that became active in the hierarchy.</summary>
		internal static void Activated(GameObject g)
		{
			if (building || g.template || !g.activeFlag || g.destroyed) return;
			foreach (Component c in g.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken && !b.destroyed) Awake(b);
			}
			foreach (Transform t in g.transform.children.ToArray()) Activated(t.go);
		}

		static void Call(Action<MonoBehaviour> a, MonoBehaviour b)
		{
			if (a == null) return;
			try { a(b); } catch (Exception e) { LogException(e); }
		}

		static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			errors++;
			Debug.LogError(e.ToString());
		}

		internal static void DestroyNow(Object o, bool immediate)
		{
			if (o.destroyed) return;
			liveDirty = true;
			GameObject go = o as GameObject;
			if (go != null) {
				List<GameObject> all = new List<GameObject>();
				Subtree(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray()) {
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.awoken && !b.destroyed) Call(b.msgs.onDestroy, b);
					}
				Transform p = go.transform.parentTr;
				if (p != null) p.children.Remove(go.transform);
				else roots.Remove(go);
				foreach (GameObject g in all) {
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
			} else if (o is Transform) {
				Debug.LogError("Destroying the transform component is not permitted.");
			} else if (o is Component) {
				Component c = (Component)o;
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awoken) Call(b.msgs.onDestroy, b);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			} else {
				o.destroyed = true;
			}
		}

		static void Subtree(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (Transform t in g.transform.children) Subtree(t.go, all);
		}

		/// <summary>Instantiate: engine/NGUI components copy their fields; game scripts are made new with their public
		/// fields copied, references into the copied tree pointing at the copy (as Unity's serialized fields).</summary>
		internal static GameObject Copy(GameObject src)
		{
			List<MonoBehaviour> wake = new List<MonoBehaviour>();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> scripts = new List<Component>();
			GameObject root = CopyTree(src, null, wake, map, scripts);
			foreach (Component c in scripts) {
				Component n = (Component)map[c];
				foreach (FieldInfo f in PublicFields(c.GetType())) f.SetValue(n, Remap(f.GetValue(c), map));
			}
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			foreach (MonoBehaviour b in wake) Add(b);
			return root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, List<MonoBehaviour> wake, Dictionary<Object, Object> map, List<Component> scripts)
		{
			GameObject g = new GameObject(src.name, parent, false);
			map[src] = g;
			map[src.transform] = g.transform;
			g.activeFlag = src.activeFlag;
			g.layer = src.layer;
			Transform st = src.transform;
			g.transform.localPosition = st.localPosition;
			g.transform.localRotation = st.localRotation;
			g.transform.localScale = st.localScale;
			for (int i = 1; i < src.components.Count; i++) {
				Component c = src.components[i];
				if (c.destroyed) continue;
				Component n;
				if (c.GetType().Assembly == typeof(Object).Assembly) {
					n = (Component)c.CloneRaw();
					n.pendingDestroy = false;
					MonoBehaviour m = n as MonoBehaviour;
					if (m != null) m.awoken = m.started = false;
				} else {
					n = (Component)Activator.CreateInstance(c.GetType(), true);
					scripts.Add(c);
					if (n is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
				}
				map[c] = n;
				g.Attach(n);
				if (n is MonoBehaviour) wake.Add((MonoBehaviour)n);
			}
			foreach (Transform t in st.children) CopyTree(t.go, g.transform, wake, map, scripts);
			return g;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) return map.ContainsKey(o) ? map[o] : o;
			System.Collections.IList list = v as System.Collections.IList;
			if (list == null) return v;
			System.Collections.IList copy = (System.Collections.IList)(v is Array ? ((Array)v).Clone() : Activator.CreateInstance(v.GetType()));
			for (int i = 0; i < list.Count; i++) {
				if (v is Array) copy[i] = Remap(list[i], map);
				else copy.Add(Remap(list[i], map));
			}
			return copy;
		}

		static readonly Dictionary<Type, FieldInfo[]> publicFields = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] PublicFields(Type t)
		{
			FieldInfo[] r;
			if (!publicFields.TryGetValue(t, out r)) {
				// Only public fields are copied here, so a private field marked SerializeField
				// keeps its default and a public one marked NonSerialized is still copied; Unity's
				// Instantiate does the opposite for both.
				r = Array.FindAll(t.GetFields(BindingFlags.Public | BindingFlags.Instance), f => !f.IsInitOnly && (f.FieldType.IsValueType
					|| f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsArray
					|| f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)));
				publicFields[t] = r;
			}
			return r;
		}

		// Invoke and coroutines

		static void RunInvokes()
		{
			if (invokes.Count == 0) return;
			foreach (Invocation inv in invokes.ToArray()) {
				if (!invokes.Contains(inv)) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (inv.due > time + 1e-4f) continue;
				if (inv.rate > 0) inv.due += inv.rate;
				else invokes.Remove(inv);
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				else {
					try { m.Invoke(inv.owner, null); } catch (Exception e) { LogException(e); }
				}
			}
		}

		static void RunCoroutines()
		{
			if (coroutines.Count == 0) return;
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (co.frame == frameCount || co.until > time + 1e-4f) continue;
				if (co.waitOp != null && !co.waitOp.isDone) continue;
				if (co.waitCo != null && !co.waitCo.done) continue;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Step(Coroutine co)
		{
			co.frame = frameCount;
			co.until = 0;
			co.waitOp = null;
			co.waitCo = null;
			while (true) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); } catch (Exception e) { LogException(e); co.done = true; return; }
				if (!more) {
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) co.until = time + ((WaitForSeconds)y).seconds;
				else if (y is AsyncOperation) co.waitOp = (AsyncOperation)y;
				else if (y is Coroutine) co.waitCo = (Coroutine)y;
				return;
			}
		}

		// Messages found by reflection (any visibility), cached per type

		internal static void Send(GameObject g, string name, object[] args)
		{
			int argc = args == null ? 0 : args.Length;
			foreach (Component c in g.components.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name, argc);
				// A message that no script takes is dropped silently here; Unity's SendMessage
				// logs an error by default, as it uses SendMessageOptions.RequireReceiver.
				if (m == null || (argc == 1 && args[0] != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0]))) continue;
				try { m.Invoke(c, args); } catch (Exception e) { LogException(e); }
			}
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();

		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			MethodInfo r;
			if (methods.TryGetValue((type, name, argc), out r)) return r;
			for (Type t = type; r == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { r = m; break; }
			methods[(type, name, argc)] = r;
			return r;
		}

		internal static Messages MessagesOf(Type t)
		{
			Messages r;
			if (messages.TryGetValue(t, out r)) return r;
			r = new Messages {
				awake = Bind(FindMethod(t, "Awake", 0)),
				start = Bind(FindMethod(t, "Start", 0)),
				update = Bind(FindMethod(t, "Update", 0)),
				fixedUpdate = Bind(FindMethod(t, "FixedUpdate", 0)),
				lateUpdate = Bind(FindMethod(t, "LateUpdate", 0)),
				onDestroy = Bind(FindMethod(t, "OnDestroy", 0)),
			};
			MethodInfo f = FindMethod(t, "OnApplicationFocus", 1);
			if (f != null && f.GetParameters()[0].ParameterType == typeof(bool))
				r.focus = (Action<MonoBehaviour, bool>)typeof(EngineHost).GetMethod("BindBool", BindingFlags.NonPublic | BindingFlags.Static)
					.MakeGenericMethod(f.DeclaringType).Invoke(null, new object[] { f });
			messages[t] = r;
			return r;
		}

		static Action<MonoBehaviour> Bind(MethodInfo m)
		{
			if (m == null) return null;
			return (Action<MonoBehaviour>)typeof(EngineHost).GetMethod("BindVoid", BindingFlags.NonPublic | BindingFlags.Static)
				.MakeGenericMethod(m.DeclaringType).Invoke(null, new object[] { m });
		}

		static Action<MonoBehaviour> BindVoid<T>(MethodInfo m) where T : MonoBehaviour
		{
			// Any message returning IEnumerator, Awake and Update included, is started as a
			// coroutine here; Unity accepts that for Start but reports an error for Awake or
			// Update.
			if (m.ReturnType == typeof(IEnumerator)) {
				Func<T, IEnumerator> f = (Func<T, IEnumerator>)Delegate.CreateDelegate(typeof(Func<T, IEnumerator>), m);
				return b => b.StartCoroutine(f((T)b));
			}
			if (m.ReturnType != typeof(void)) return b => m.Invoke(b, null);
			Action<T> d = (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), m);
			return b => d((T)b);
		}

		static Action<MonoBehaviour, bool> BindBool<T>(MethodInfo m) where T : MonoBehaviour
		{
			if (m.ReturnType != typeof(void)) return (b, v) => m.Invoke(b, new object[] { v });
			Action<T, bool> d = (Action<T, bool>)Delegate.CreateDelegate(typeof(Action<T, bool>), m);
			return (b, v) => d((T)b, v);
		}
	}
}
