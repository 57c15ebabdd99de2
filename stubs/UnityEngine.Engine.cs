// Stand-in for the Unity engine (host): the frame loop, scenes, prefabs, time and the static services
// (Application, Resources, PlayerPrefs, Input, Debug). Engine holds the calls Unity has no public
// form for, which the host uses: register scenes and prefabs, set the save folder, step time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedStep = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int buildingAsset;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Stack<List<MonoBehaviour>> batches = new Stack<List<MonoBehaviour>>();
		static readonly List<MonoBehaviour> sleeping = new List<MonoBehaviour>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingLevel;
		static float fixedTime;
		internal static bool inFixedStep;

		/// <summary>Where ES2 files and PlayerPrefs are kept.</summary>
		public static string SaveFolder = ".";
		/// <summary>Where Debug.Log, print and the sound and ad stand-ins write.</summary>
		public static Action<string> Log = Console.WriteLine;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }

		/// <summary>The asset registered under path, built once; its scripts never run, only its copies' do.</summary>
		public static GameObject Prefab(string path)
		{
			GameObject go;
			if (prefabs.TryGetValue(path, out go)) return go;
			Func<GameObject> build;
			if (!prefabBuilders.TryGetValue(path, out build)) return null;
			buildingAsset++;
			try { go = build(); }
			finally { buildingAsset--; }
			prefabs[path] = go;
			return go;
		}

		/// <summary>Destroys every object, drops the built prefabs and starts time again: a fresh start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) MarkDestroyed(go);
			objects.Clear();
			coroutines.Clear();
			sleeping.Clear();
			toDestroy.Clear();
			batches.Clear();
			prefabs.Clear();
			Physics2D.Clear();
			pendingLevel = null;
			Time.timeScale = 1;
			Time.time = fixedTime = 0;
			Random.seed = 0;
			Input.acceleration = Vector3.zero;
			Application.loadedLevelName = "";
			PlayerPrefs.Reload();
		}

		/// <summary>Loads a scene at once (the engine's start); Application.LoadLevel waits for the frame's end.</summary>
		public static void LoadLevel(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.kept) MarkDestroyed(go);
			objects.RemoveAll(go => go.destroyed);
			Application.loadedLevelName = name;
			BeginBatch();
			try { build(); }
			finally { EndBatch(); }
		}

		internal static void RequestLevel(string name) { pendingLevel = name; }

		/// <summary>Runs frames of the given length until that much real time has passed.</summary>
		public static void Step(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += FixedStep) Frame(FixedStep);
		}

		public static void Frame(float dt)
		{
			Time.unscaledDeltaTime = dt;
			RunStarts();
			float target = Time.time + dt * Time.timeScale;
			while (fixedTime + FixedStep <= target + 1e-5f)
			{
				fixedTime += FixedStep;
				Time.time = fixedTime;
				inFixedStep = true;
				try
				{
					foreach (MonoBehaviour b in Live()) Call(b, "FixedUpdate");
					Physics2D.Step(FixedStep);
				}
				finally { inFixedStep = false; }
				FlushDestroy();
				RunStarts();
			}
			Time.time = target;
			Time.deltaTime = dt * Time.timeScale;
			foreach (MonoBehaviour b in Live()) Call(b, "Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.waitUntil <= Time.time) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			FlushDestroy();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		// Behaviours that run this frame: awake, started, enabled and on active objects.
		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.started && b.enabled && !b.destroyed) list.Add(b);
				}
			}
			return list;
		}

		// Start runs once, before a behaviour's first FixedUpdate or Update.
		static void RunStarts()
		{
			bool again = true;
			while (again)
			{
				again = false;
				foreach (GameObject go in objects.ToArray())
				{
					if (go.destroyed || !go.activeInHierarchy) continue;
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b == null || b.started || !b.awoken || !b.enabled || b.destroyed) continue;
						b.started = true;
						again = true;
						object r = Call(b, "Start");
						if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
					}
				}
			}
		}

		internal static object Call(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			object r = null;
			if (m != null) Guard(() => r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg }));
			return r;
		}

		/// <summary>Runs a script's code; as in Unity, an exception is logged and the game goes on.</summary>
		internal static void Guard(Action run)
		{
			try { run(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				string[] trace = (e.StackTrace ?? "").Split('\n');
				Debug.LogError(e.GetType().Name + ": " + e.Message + " " + (trace.FirstOrDefault(l => l.Contains(".cs:")) ?? trace[0]).Trim());
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			methods[key] = m;
			return m;
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
		}

		// The engine's serializer leaves public List and array fields empty, not null.
		internal static void FillEmptyLists(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		}

		// Awake runs at once, or, while a scene is built or a prefab copied, once the whole of it is wired.
		internal static void Created(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || c.gameObject.isAsset) return;
			if (batches.Count > 0) batches.Peek().Add(b);
			else Wake(new List<MonoBehaviour> { b });
		}
		static void BeginBatch() { batches.Push(new List<MonoBehaviour>()); }
		static void EndBatch() { Wake(batches.Pop()); }
		static void Wake(List<MonoBehaviour> list)
		{
			foreach (MonoBehaviour b in list)
			{
				if (b.destroyed || b.awoken) continue;
				if (!b.gameObject.activeInHierarchy) { sleeping.Add(b); continue; }
				b.awoken = true;
				Call(b, "Awake");
			}
		}
		// An object switched on gets the Awake it missed while it was off.
		internal static void WakeSleeping()
		{
			if (batches.Count > 0) return;
			List<MonoBehaviour> ready = sleeping.FindAll(b => b.destroyed || b.gameObject.activeInHierarchy);
			sleeping.RemoveAll(ready.Contains);
			Wake(ready);
		}

		// Instantiate: copies the whole tree with its components; references inside it point at the copy.
		internal static GameObject Copy(GameObject source, Vector3? position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			BeginBatch();
			GameObject copy;
			try
			{
				copy = CloneTree(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				if (position.HasValue)
				{
					copy.transform.position = position.Value;
					copy.transform.rotation = rotation;
				}
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Value is Component) Created((Component)pair.Value);
			}
			finally { EndBatch(); }
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.SetActive(source.activeSelf);
			map[source] = go;
			Transform st = source.transform, t = go.transform;
			map[st] = t;
			t.SetParentLocal(parent);
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, n);
				map[c] = n;
			}
			foreach (Transform child in st.children.ToArray())
				if (!child.destroyed) CloneTree(child.gameObject, t, map);
			return go;
		}

		static readonly Assembly engineAssembly = typeof(Engine).Assembly;

		// Unity copies what it serializes: public fields and the fields of its own components.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!f.IsPublic && t.Assembly != engineAssembly) continue;
					f.SetValue(to, Map(f.GetValue(from), map));
				}
			}
		}

		static object Map(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			Object o = v as Object;
			if ((object)o != null) { Object c; return map.TryGetValue(o, out c) ? c : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
				return n;
			}
			IList list = v as IList;
			if (list != null)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) n.Add(Map(e, map));
				return n;
			}
			if (v.GetType().IsSerializable)
			{
				object n = Activator.CreateInstance(v.GetType());
				foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					f.SetValue(n, Map(f.GetValue(v), map));
				return n;
			}
			return v;
		}

		internal static void Destroy(Object o)
		{
			if (!Object.IsNull(o)) toDestroy.Add(o);
		}

		// Destroy takes effect at the end of the step or frame.
		static void FlushDestroy()
		{
			if (toDestroy.Count == 0) return;
			Object[] list = toDestroy.ToArray();
			toDestroy.Clear();
			foreach (Object o in list)
			{
				GameObject go = o as GameObject;
				if (go != null)
				{
					if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
					MarkDestroyed(go);
				}
				else if (o is Component)
				{
					o.destroyed = true;
					((Component)o).gameObject.components.Remove((Component)o);
				}
			}
			objects.RemoveAll(g => g.destroyed);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}
	}

	public static class Time
	{
		static float scale = 1;
		public static float time { get; internal set; }
		/// <summary>In FixedUpdate it is the fixed step, as in Unity.</summary>
		public static float deltaTime
		{
			get { return Engine.inFixedStep ? Engine.FixedStep : scaled; }
			internal set { scaled = value; }
		}
		static float scaled;
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get { return scale; } set { scale = value < 0 ? 0 : value; } }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		/// <summary>The scene is built at the end of this frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.Prefab(path); }
	}

	/// <summary>Kept in one file in the save folder, a key and value a line.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string File { get { return Path.Combine(Engine.SaveFolder, "playerprefs.txt"); } }

		internal static void Reload() { values = null; }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (System.IO.File.Exists(File))
					foreach (string line in System.IO.File.ReadAllLines(File))
					{
						int i = line.IndexOf('\t');
						if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
					}
				return values;
			}
		}
		static void Set(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Engine.SaveFolder);
			System.IO.File.WriteAllLines(File, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
		public static int GetInt(string key, int defaultValue = 0)
		{
			string v;
			return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public static class Input
	{
		/// <summary>The phone's tilt, set by the host.</summary>
		public static Vector3 acceleration;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Log("Error: " + message); }
	}
}
