// The stand-in's player loop: what the Unity player does around the scripts, driven by the host.
// The host loads a level by name, registers prefabs and bundles, and steps frames: Start (once, before a
// component's first update), FixedUpdate, Update, LateUpdate, coroutines, end-of-frame destroys, then time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resumeAt;
		}

		/// <summary>Game seconds that one frame lasts before Time.timeScale.</summary>
		public static float FrameTime = 0.02f;
		public static readonly List<string> OpenedUrls = new List<string>();

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

		/// <summary>Destroys every scene object, then names the new level.</summary>
		public static void LoadLevel(string levelName)
		{
			foreach (GameObject g in roots.ToArray())
				DestroyNow(g);
			roots.Clear();
			routines.Clear();
			destroys.Clear();
			Application.loadedLevelName = levelName;
		}

		/// <summary>Takes the object out of the scene and serves it to Resources.Load under path.</summary>
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			roots.Remove(prefab);
			prefabs[path] = prefab;
		}

		public static void RegisterBundle(string file, Dictionary<string, Object> assets)
		{
			foreach (Object o in assets.Values)
				if (o is GameObject) roots.Remove((GameObject)o);
			bundles[file] = new AssetBundle(assets);
		}

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++)
				Frame();
		}

		public static void Run(float seconds)
		{
			Step((int)Math.Ceiling(seconds / (FrameTime * Time.timeScale) - 1e-4));
		}

		/// <summary>Steps frames until done() holds, waiting for the network if need be; false after realSeconds.</summary>
		public static bool RunUntil(Func<bool> done, float realSeconds)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(realSeconds);
			while (!done())
			{
				if (DateTime.UtcNow > end) return false;
				Frame();
				System.Threading.Thread.Sleep(1);
			}
			return true;
		}

		static void Frame()
		{
			Time.deltaTime = FrameTime * Time.timeScale;
			foreach (MonoBehaviour b in Live())
				if (!b.started)
				{
					b.started = true;
					IEnumerator e = Send(b, "Start", null) as IEnumerator;
					if (e != null) StartCoroutine(b, e);
				}
			foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" })
				foreach (MonoBehaviour b in Live())
					if (b.started) Send(b, message, null);
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed || !r.owner.go.activeInHierarchy) routines.Remove(r);
				else if (Time.time >= r.resumeAt && !(r.body.Current is WWW && !((WWW)r.body.Current).isDone)) Resume(r);
			}
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			Time.time += Time.deltaTime;
		}

		/// <summary>Enabled scripts of active scene objects, still alive.</summary>
		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject g in SceneObjects())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.destroyed) live.Add((MonoBehaviour)c);
			return live;
		}

		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots.ToArray())
				foreach (Component t in root.transform.GetComponentsInChildren(typeof(Transform), true))
					all.Add(t.go);
			return all;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Resume(r);
			return new Coroutine();
		}

		static void Resume(Routine r)
		{
			if (!r.body.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.resumeAt = Time.time + (wait != null ? wait.seconds : Time.deltaTime / 2);
		}

		/// <summary>Awake (once) then OnEnable, as when a component or its object becomes active.</summary>
		internal static void Enable(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake", null);
			}
			if (!(c is Behaviour) || ((Behaviour)c).enabled)
				Send(c, "OnEnable", null);
		}

		/// <summary>Calls a script's message method by name, private ones included; a method that takes
		/// no parameter is called without the value.</summary>
		internal static object Send(Component c, string message, object value)
		{
			if (!(c is MonoBehaviour) || c.destroyed) return null;
			string key = c.GetType().FullName + "." + message;
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == message && m.GetParameters().Length <= 1) list.Add(m);
				methods[key] = found = list.ToArray();
			}
			foreach (MethodInfo m in found)
				if (m.GetParameters().Length == 1 && value != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
					return Invoke(m, c, new[] { value });
			foreach (MethodInfo m in found)
				if (m.GetParameters().Length == 0)
					return Invoke(m, c, null);
			return null;
		}

		static object Invoke(MethodInfo m, Component c, object[] args)
		{
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			GameObject g = obj as GameObject;
			Component[] gone = g != null ? g.transform.GetComponentsInChildren(typeof(Component), true) : new[] { (Component)obj };
			foreach (Component c in gone)
			{
				if (c.destroyed) continue;
				if (c.go.activeInHierarchy && c.awoken)
				{
					if (!(c is Behaviour) || ((Behaviour)c).enabled) Send(c, "OnDisable", null);
					Send(c, "OnDestroy", null);
				}
				c.destroyed = true;
			}
			if (g == null) ((Component)obj).go.components.Remove((Component)obj);
			else if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			else roots.Remove(g);
		}

		/// <summary>Copies a GameObject tree (or a component's object) into the scene. Scripts get their public
		/// fields copied, engine components all their state; references into the copied tree point at the copies.</summary>
		internal static Object Clone(Object original)
		{
			Component asComponent = original as Component;
			GameObject source = asComponent != null ? asComponent.go : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			roots.Add(copy);
			foreach (Component c in copy.transform.GetComponentsInChildren(typeof(Component)))
				Enable(c);
			return asComponent != null ? map[asComponent] : copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.layer = source.layer;
			copy.tag = source.tag;
			if (!source.activeSelf) copy.SetActive(false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			if (parent != null) copy.transform.SetParentQuiet(parent);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component cc = (Component)Activator.CreateInstance(c.GetType());
					copy.Attach(cc);
					map[c] = cc;
				}
			foreach (Transform child in source.transform.children)
				CopyTree(child.go, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || t.Assembly == typeof(Component).Assembly)
						f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (value is Material) return new Material((Material)value);
			if (value is Object && map.TryGetValue((Object)value, out mapped)) return mapped;
			Array array = value as Array;
			if (array == null || !typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) return value;
			Array copy = (Array)array.Clone();
			for (int i = 0; i < copy.Length; i++)
				copy.SetValue(Remap(copy.GetValue(i), map), i);
			return copy;
		}
	}
}
