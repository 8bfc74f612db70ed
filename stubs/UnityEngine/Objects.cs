// Stand-in for Unity's scene objects: Object, Component, Behaviour, MonoBehaviour, GameObject and Transform.
// Messages (Awake, Start, Update, OnTriggerEnter, ...) are private methods found by name, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string _name;

		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>Copies a prefab or scene object, children included, into the scene.</summary>
		public static Object Instantiate(Object original) { return PlayerLoop.Clone(original); }

		/// <summary>Takes effect at the end of the frame, or t seconds later.</summary>
		public static void Destroy(Object obj, float t) { PlayerLoop.ScheduleDestroy(obj, t); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, destroyed;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public int layer;
		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			Attach(new Transform());
			if (inScene)
				PlayerLoop.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>Whether the object's root is in the loaded scene (a prefab's is not).</summary>
		internal bool inScene
		{
			get { Transform t = transform; while (t.parent != null) t = t.parent; return PlayerLoop.roots.Contains(t.go); }
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return c as T;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in transform.GetComponentsInChildren(typeof(T)))
				found.Add(c as T);
			return found.ToArray();
		}

		/// <summary>Awake then OnEnable run at once, when the object is active in the scene.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (inScene && activeInHierarchy)
				PlayerLoop.Enable(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			active = value;
			if (!inScene || wasActive == activeInHierarchy) return;
			foreach (Component c in transform.GetComponentsInChildren(typeof(Component), true))
			{
				if (!c.go.activeSelf) continue;
				if (value) PlayerLoop.Enable(c);
				else PlayerLoop.Send(c, "OnDisable", null);
			}
		}

		/// <summary>"/Name" finds a root object; a path such as "/A/B" goes down through children.</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.TrimStart('/').Split('/');
			foreach (GameObject g in PlayerLoop.SceneObjects())
			{
				if (g.name != parts[0] || (path.StartsWith("/") && g.transform.parent != null)) continue;
				Transform t = parts.Length == 1 ? g.transform : g.transform.FindChild(string.Join("/", parts, 1, parts.Length - 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in PlayerLoop.SceneObjects())
				if (g.tag == tag && g.activeInHierarchy) found.Add(g);
			return found.ToArray();
		}

		/// <summary>Calls the method on every script of this object; one that takes no parameter is called without the value.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				PlayerLoop.Send(c, methodName, value);
		}
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>Keeps the world position and rotation, as Unity's setter does.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (_parent != null) _parent.children.Remove(this);
				else PlayerLoop.roots.Remove(go);
				_parent = value;
				if (value != null) value.children.Add(this);
				else PlayerLoop.roots.Add(go);
				position = p;
				rotation = r;
			}
		}

		internal void SetParentQuiet(Transform p)
		{
			_parent = p;
			p.children.Add(this);
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		public Vector3 InverseTransformPoint(Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		/// <summary>A direct child by name, or a path of names separated by '/'.</summary>
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		/// <summary>This object's and its children's components of the type, depth first; inactive objects are skipped.</summary>
		public Component[] GetComponentsInChildren(Type t) { return GetComponentsInChildren(t, false); }

		internal Component[] GetComponentsInChildren(Type t, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(t, includeInactive, found);
			return found.ToArray();
		}

		void Collect(Type t, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.activeSelf) return;
			foreach (Component c in go.components)
				if (t.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			foreach (Transform child in children)
				child.Collect(t, includeInactive, found);
		}
	}
}
