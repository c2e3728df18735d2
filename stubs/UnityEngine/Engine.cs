// Stands in for Unity's runtime: Time, Application (the scene list and loading), Input, PlayerPrefs, Screen,
// QualitySettings, Debug, Gizmos and Resources, and Engine, the small frame loop that calls the scripts' messages
// (Awake, Start, trigger contacts, Update, Invoke and coroutines, LateUpdate, OnBecameVisible, OnGUI) and that the
// example drives with input and contacts. Nothing of Unity's own code is here; only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum KeyCode { None, Escape, J, L }
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)Engine.time; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelLoadedAt); } }
	}

	public static class Application {
		public static string dataPath = "";
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static bool isLoadingLevel { get; internal set; }

		public static void LoadLevel(int index) { Engine.nextScene = index >= 0 && index < Engine.sceneNames.Count ? Engine.sceneNames[index] : index.ToString(); }
		public static void LoadLevel(string name) { Engine.nextScene = name; }
		/// <summary>
		/// The scene loads after a fixed count of four frame ends here; Unity's asynchronous load
		/// lasts as long as the loading takes.
		/// </summary>
		public static void LoadLevelAsync(string levelName) {
			if (isLoadingLevel) return;
			isLoadingLevel = true;
			Engine.asyncScene = levelName;
			Engine.asyncFrames = 4;
		}
		/// <summary>
		/// Only sends OnApplicationQuit and sets quit for the example's loop; Unity closes the
		/// player.
		/// </summary>
		public static void Quit() {
			foreach (MonoBehaviour mb in Engine.Behaviours()) Engine.Call(mb, "OnApplicationQuit", null);
			Engine.quit = true;
		}
	}

	public static class Input {
		/// <summary>
		/// Gives the value last set through SetAxis, unchanged until set again; Unity derives it
		/// from devices with the Input Manager's smoothing.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return Engine.axes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetButtonDown(string buttonName) { return Engine.down.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key.ToString()); }
		/// <summary>
		/// Same as GetKeyDown here: true only on the frame of the press, where Unity's GetKey stays
		/// true for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return Engine.down.Contains(key.ToString()); }
		public static bool GetMouseButtonDown(int button) { return Engine.down.Contains("Mouse" + button); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Kept in memory only and cleared by Reset; Unity writes them to disk so they outlast the
		/// run.
		/// </summary>
		internal static SortedDictionary<string, object> prefs = new SortedDictionary<string, object>(StringComparer.Ordinal);
		static object Get(string key) { object v; return prefs.TryGetValue(key, out v) ? v : null; }
		public static int GetInt(string key) { object v = Get(key); return v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v = Get(key); return v is float ? (float)v : 0; }
		public static string GetString(string key) { return Get(key) as string ?? ""; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Screen {
		public static bool showCursor = true;
		public static int width { get; private set; }
		public static int height { get; private set; }
		static Screen() { width = 1024; height = 640; }
		public static Resolution[] resolutions {
			// A fixed list of three sizes, unlike Unity, which reports the display's supported
			// modes.
			get { return new Resolution[] { Size(1024, 640), Size(1280, 800), Size(1440, 900) }; }
		}
		public static Resolution currentResolution { get { return Size(width, height); } }
		static Resolution Size(int w, int h) { Resolution r = new Resolution(); r.width = w; r.height = h; return r; }
		/// <summary>
		/// The fullscreen argument is ignored here; Unity switches the display mode with it.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class QualitySettings {
		public static QualityLevel currentLevel = QualityLevel.Good;
	}

	public static class Debug {
		public static void Log(object message) { Engine.log.Add(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Draws nothing here; in Unity the line shows in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class Gizmos {
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public static class Resources {
		// The prefabs the example registered; for art, a blank placeholder of the asked type.
		public static Object Load(string path, Type systemTypeInstance) {
			if (systemTypeInstance == typeof(GameObject)) return Engine.Prefab(path);
			if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(AudioClip) || systemTypeInstance == typeof(AnimationClip)) {
				Object asset = (Object)Activator.CreateInstance(systemTypeInstance);
				asset.name = path;
				return asset;
			}
			return null;
		}
	}

	// The frame loop and what the example needs to drive it.
	public static class Engine {
		internal class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public object wait; public double until; public int frame, phase; public bool done; }
		internal class Pending { public MonoBehaviour owner; public string name; public double at; }
		class Contact { public Collider a, b; public bool entered, ending; }

		const float frameTime = 0.05f;
		public static List<string> Drawn = new List<string>();
		public static List<Exception> Errors = new List<Exception>();
		public static bool quit;
		public static int loads;

		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<string> sceneNames = new List<string>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static bool buildingPrefab, buildingScene;
		static List<Component> toAwake = new List<Component>();
		static List<MonoBehaviour> toStart = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Pending> invokes = new List<Pending>();
		static List<Contact> contacts = new List<Contact>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static double time, levelLoadedAt;
		static int frameCount, phase;
		internal static string nextScene, asyncScene;
		internal static int asyncFrames;
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> down = new HashSet<string>();
		static HashSet<string> pressed = new HashSet<string>();
		internal static Vector2? guiClick;
		static Vector2? queuedClick;
		internal static List<string> log = new List<string>();

		public static void AddScene(string name, Action build) { sceneNames.Add(name); scenes[name] = build; }
		public static void AddPrefab(string name, Func<GameObject> build) { prefabBuilders[name] = build; prefabs.Remove(name); }
		public static void SetAxis(string axis, float value) { axes[axis] = value; }
		public static void Press(string name) { pressed.Add(name); }
		public static void Click(float x, float y) { queuedClick = new Vector2(x, y); pressed.Add("Mouse0"); }
		public static void Touch(Collider a, Collider b) { contacts.Add(new Contact { a = a, b = b }); }
		public static void Part(Collider a, Collider b) {
			foreach (Contact k in contacts) if ((k.a == a && k.b == b) || (k.a == b && k.b == a)) k.ending = true;
		}
		public static string TakeLog() { string s = string.Join("\n", log); log.Clear(); return s; }
		public static List<string> Prefs() {
			return PlayerPrefs.prefs.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)).ToList();
		}

		public static void Reset() {
			PlayerPrefs.DeleteAll();
			axes.Clear(); pressed.Clear(); down.Clear();
			queuedClick = guiClick = null;
			Errors.Clear(); log.Clear(); Drawn.Clear();
			Time.timeScale = 1;
			Screen.SetResolution(1024, 640, false);
			Screen.showCursor = true;
			QualitySettings.currentLevel = QualityLevel.Good;
			GUI.defaultSkin = new GUISkin();
			Random.rng = new System.Random(1);
			quit = false;
		}

		// Loads a scene now: the old scene's objects go, the new one is built, then all of it is awakened.
		public static void Load(string name) {
			Action build;
			nextScene = asyncScene = null;
			Application.isLoadingLevel = false;
			if (!scenes.TryGetValue(name, out build)) { Errors.Add(new ArgumentException("Level '" + name + "' couldn't be loaded")); return; }
			foreach (GameObject go in scene.ToArray()) Kill(go);
			scene.Clear(); toStart.Clear(); toAwake.Clear(); routines.Clear(); invokes.Clear(); contacts.Clear(); destroyQueue.Clear();
			loads++;
			Application.loadedLevel = sceneNames.IndexOf(name);
			Application.loadedLevelName = name;
			levelLoadedAt = time;
			buildingScene = true;
			try { build(); } finally { buildingScene = false; }
			List<Component> built = toAwake;
			toAwake = new List<Component>();
			foreach (Component c in built) Awake(c);
		}

		public static void Frame() {
			frameCount++;
			// Every frame lasts a fixed 0.05 seconds times timeScale, where Unity measures the
			// real time since the last frame.
			Time.deltaTime = frameTime * Time.timeScale;
			time += Time.deltaTime;
			down = pressed;
			pressed = new HashSet<string>();
			guiClick = queuedClick;
			queuedClick = null;

			while (toStart.Count > 0) {
				MonoBehaviour[] starting = toStart.ToArray();
				toStart.Clear();
				foreach (MonoBehaviour mb in starting) {
					if (mb.destroyed || mb.started) continue;
					mb.started = true;
					IEnumerator routine = Call(mb, "Start", null) as IEnumerator;
					if (routine != null) StartRoutine(mb, "Start", routine);
				}
			}

			foreach (Contact k in contacts.ToArray()) {
				if (k.a.destroyed || k.b.destroyed) { contacts.Remove(k); continue; }
				if (!k.entered) { k.entered = true; Send(k, "OnTriggerEnter"); }
				else if (!k.ending) Send(k, "OnTriggerStay");
				if (k.ending) { contacts.Remove(k); Send(k, "OnTriggerExit"); }
			}

			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.enabled) Call(mb, "Update", null);

			foreach (Pending p in invokes.ToArray()) {
				if (p.owner.destroyed) { invokes.Remove(p); continue; }
				if (time >= p.at - 1e-5) { invokes.Remove(p); Call(p.owner, p.name, null); }
			}
			RunRoutines(false);

			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.enabled) Call(mb, "LateUpdate", null);
			ProcessDestroys();

			foreach (GameObject go in scene.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					Renderer r = c as Renderer;
					if (r == null || r.seen) continue;
					// Each renderer counts as seen once, on the first frame it exists, with no
					// camera test; Unity sends OnBecameVisible when a camera actually sees it, and
					// again after each OnBecameInvisible.
					r.seen = true;
					foreach (Component m in go.components.ToArray()) if (m is MonoBehaviour) Call(m, "OnBecameVisible", null);
				}
			}
			Drawn = new List<string>();
			foreach (MonoBehaviour mb in Behaviours()) {
				if (!mb.started || !mb.enabled) continue;
				GUI.BeginOnGUI();
				Call(mb, "OnGUI", null);
			}
			guiClick = null;
			RunRoutines(true);
			ProcessDestroys();

			if (nextScene != null) Load(nextScene);
			else if (asyncScene != null && --asyncFrames <= 0) Load(asyncScene);
		}

		internal static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed)
					foreach (Component c in go.components) if (c is MonoBehaviour && !c.destroyed) all.Add((MonoBehaviour)c);
			return all;
		}

		static void Send(Contact k, string message) {
			foreach (Component c in k.a.gameObject.components.ToArray()) if (c is MonoBehaviour) Call(c, message, k.b);
			foreach (Component c in k.b.gameObject.components.ToArray()) if (c is MonoBehaviour) Call(c, message, k.a);
		}

		// A message or coroutine is found by name on the script's class or a base class, private or public;
		// a message with an argument also reaches a method that takes none.
		static MethodInfo FindMethod(Type type, string name, bool withArgument) {
			string key = type.FullName + "|" + name + "|" + withArgument;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0)) ?? candidates.FirstOrDefault();
			}
			methods[key] = found;
			return found;
		}

		internal static object Call(Component target, string name, object argument) {
			MethodInfo m = FindMethod(target.GetType(), name, argument != null);
			if (m == null) return null;
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1) {
				Type type = ps[0].ParameterType;
				if (argument != null && !type.IsInstanceOfType(argument) && type.IsPrimitive) argument = Convert.ChangeType(argument, type);
				args = new object[] { argument };
			}
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Errors.Add(e.InnerException); return null; }
		}

		internal static void StartRoutine(MonoBehaviour owner, string name, IEnumerator body) {
			Routine r = new Routine { owner = owner, name = name, body = body };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r) {
			try {
				if (!r.body.MoveNext()) { r.done = true; return; }
			} catch (Exception e) {
				Errors.Add(e);
				r.done = true;
				return;
			}
			r.wait = r.body.Current;
			r.frame = frameCount;
			r.phase = phase;
			WaitForSeconds w = r.wait as WaitForSeconds;
			if (w != null) r.until = time + w.seconds;
		}

		static void RunRoutines(bool endOfFrame) {
			phase++;
			foreach (Routine r in routines.ToArray()) {
				if (r.done) continue;
				if (r.owner.destroyed) { r.done = true; continue; }
				bool ready = endOfFrame
					? r.wait is WaitForEndOfFrame && r.phase < phase
					: !(r.wait is WaitForEndOfFrame) && r.frame < frameCount && (!(r.wait is WaitForSeconds) || time >= r.until - 1e-5);
				if (ready) Step(r);
			}
			routines.RemoveAll(r => r.done);
		}

		static void Awake(Component c) {
			if (c.destroyed) return;
			AudioSource source = c as AudioSource;
			if (source != null && source.playOnAwake && source.clip != null) source.Play();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			Call(mb, "Awake", null);
			toStart.Add(mb);
		}

		internal static void Added(Component c) {
			if (c.owner.isPrefab) return;
			if (buildingScene) toAwake.Add(c);
			else Awake(c);
		}

		internal static GameObject Prefab(string name) {
			GameObject go;
			if (prefabs.TryGetValue(name, out go)) return go;
			Func<GameObject> build;
			if (!prefabBuilders.TryGetValue(name, out build)) return null;
			buildingPrefab = true;
			try { go = build(); } finally { buildingPrefab = false; }
			prefabs[name] = go;
			return go;
		}

		// Instantiate: the hierarchy with its components' field values; references inside it point at the copies.
		internal static GameObject Clone(GameObject original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasBuildingPrefab = buildingPrefab;
			buildingPrefab = false;
			GameObject root;
			try { root = CloneTree(original, null, map); } finally { buildingPrefab = wasBuildingPrefab; }
			List<Component> copies = map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList();
			foreach (Component c in copies) Remap(c, map);
			foreach (Component c in copies) Added(c);
			return root;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform._localPosition = source.transform._localPosition;
			go.transform._localRotation = source.transform._localRotation;
			go.transform._localScale = source.transform._localScale;
			if (parent != null) go.transform.SetParentLocal(parent);
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = c.Copy();
				copy.owner = go;
				MonoBehaviour mb = copy as MonoBehaviour;
				if (mb != null) mb.started = false;
				copy.OnCopied();
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map) {
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(c);
					Object o = value as Object;
					Object mapped;
					if ((object)o != null && map.TryGetValue(o, out mapped)) f.SetValue(c, mapped);
					Array array = value as Array;
					if (array != null && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType())) {
						Array copy = (Array)array.Clone();
						for (int i = 0; i < copy.Length; i++) {
							Object e = copy.GetValue(i) as Object;
							if ((object)e != null && map.TryGetValue(e, out mapped)) copy.SetValue(mapped, i);
						}
						f.SetValue(c, copy);
					}
				}
			}
		}

		static void ProcessDestroys() {
			List<Object> queue = destroyQueue;
			destroyQueue = new List<Object>();
			foreach (Object o in queue) {
				GameObject go = o as GameObject;
				Component c = o as Component;
				if (go != null) Kill(go);
				else if (c is Transform) Kill(c.gameObject);
				else if (c != null) { c.destroyed = true; c.owner.components.Remove(c); }
				else if ((object)o != null) o.destroyed = true;
			}
			scene.RemoveAll(g => g.destroyed);
		}

		static void Kill(GameObject go) {
			if (go.destroyed) return;
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
			if ((object)go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}
	}
}
