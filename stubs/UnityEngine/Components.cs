// Stand-in for Unity's built-in components: nothing is drawn, heard or simulated; they keep their state.
// Physics.Raycast really tests the ray against the scene's box colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { name = "Default-Material"; }

		public Material(Material source)
		{
			name = source.name;
			foreach (KeyValuePair<string, Color> c in source.colors)
				colors[c.Key] = c.Value;
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			colors.TryGetValue(propertyName, out c);
			return c;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;

		/// <summary>This renderer's own material; an instantiated copy gets its own.</summary>
		public Material material
		{
			get { return _material ?? (_material = new Material()); }
			set { _material = value; }
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public class Collider : Component
	{
		public bool enabled = true;

		internal virtual bool Raycast(Vector3 origin, Vector3 direction, out float distance) { distance = 0; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>Slab test in the box's own frame.</summary>
		internal override bool Raycast(Vector3 origin, Vector3 direction, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(origin) - center;
			Vector3 d = Quaternion.Inverse(transform.rotation) * direction;
			float near = 0f, far = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-7f)
				{
					if (Math.Abs(os[i]) > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			distance = near;
			return true;
		}
	}

	public class Collision
	{
		public readonly GameObject gameObject;

		/// <summary>Made by the host, which plays the physics engine.</summary>
		public Collision(GameObject other) { gameObject = other; }
	}

	public struct RaycastHit
	{
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider of an active scene object on the mask's layers, within distance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool any = false;
			foreach (GameObject g in PlayerLoop.SceneObjects())
			{
				if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (Component comp in g.components)
				{
					Collider c = comp as Collider;
					float d;
					if (c != null && c.enabled && c.Raycast(origin, dir, out d) && d <= distance && (!any || d < hitInfo.distance))
					{
						hitInfo.distance = d;
						hitInfo.collider = c;
						any = true;
					}
				}
			}
			return any;
		}
	}

	public class ParticleSystem : Component
	{
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Camera : Behaviour
	{
		/// <summary>The camera of the object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class Texture : Object
	{
	}

	/// <summary>Holds the downloaded bytes; nothing is decoded or drawn.</summary>
	public class Texture2D : Texture
	{
		public readonly byte[] bytes;

		internal Texture2D(byte[] bytes) { this.bytes = bytes; }
	}

	public class HideInInspector : Attribute
	{
	}
}
