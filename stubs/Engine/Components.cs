// Stand-in for the Unity engine's built-in components: Camera (orthographic or perspective
// projection), Canvas (world units are screen pixels), RectTransformUtility, renderers with their
// material colour, meshes, box colliders with ray casts and trigger enter, a Rigidbody moved by its
// velocity in the fixed step, an Animator that keeps its parameters, and audio sources that play
// for their clip's length on the frame clock. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public Color backgroundColor;

		static IEnumerable<Camera> Enabled => Engine.AllObjects().SelectMany(g => g.GetComponents<Camera>()).Where(c => c.isActiveAndEnabled);
		public static Camera main => Enabled.FirstOrDefault(c => c.CompareTag("MainCamera"));
		public static int allCamerasCount => Enabled.Count();

		float PixelsPerUnit(float depth) => orthographic ? Screen.height / (2f * orthographicSize)
			: Screen.height / (2f * depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0));

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float k = PixelsPerUnit(local.z);
			return new Vector3(Screen.width / 2f + local.x * k, Screen.height / 2f + local.y * k, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			float k = PixelsPerUnit(screen.z);
			Vector3 local = new Vector3((screen.x - Screen.width / 2f) / k, (screen.y - Screen.height / 2f) / k, screen.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 screen)
		{
			if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, nearClipPlane)), transform.forward);
			Vector3 far = ScreenToWorldPoint(new Vector3(screen.x, screen.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}
	}

	public class Canvas : Behaviour
	{
		public float scaleFactor = 1f;
	}

	public static class RectTransformUtility
	{
		static Vector3 ToWorld(Vector2 screen, Camera cam, float z) =>
			cam == null ? new Vector3(screen.x, screen.y, z) : cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, z - cam.transform.position.z));

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) =>
			rect.rect.Contains(rect.InverseTransformPoint(ToWorld(screenPoint, null, rect.position.z)));

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);

		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = ToWorld(screenPoint, cam, rect.position.z);
			return true;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		[NonSerialized] bool mOwnMaterial;
		/// <summary>As the engine: the first use makes this renderer its own copy.</summary>
		public Material material
		{
			get { if (!mOwnMaterial) { sharedMaterial = new Material(sharedMaterial); mOwnMaterial = true; } return sharedMaterial; }
			set { sharedMaterial = value; mOwnMaterial = true; }
		}
	}
	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ??= new Mesh(); } set { sharedMesh = value; } }
	}

	public class Sprite : Object { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The world bounds of the box: its eight corners through the transform.</summary>
		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 c = center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
				Vector3 w = transform.TransformPoint(c);
				min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
				max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
			}
			return true;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		internal static IEnumerable<Collider> Active => Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);

		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity);
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			float best = maxDistance;
			foreach (Collider c in Active)
			{
				if (c.isTrigger || !c.Bounds(out Vector3 min, out Vector3 max)) continue;
				if (Slab(ray, min, max, out float d) && d <= best) { best = d; hit = new RaycastHit { collider = c }; }
			}
			return hit.collider != null;
		}

		static bool Slab(Ray r, Vector3 min, Vector3 max, out float dist)
		{
			float tmin = 0, tmax = float.PositiveInfinity;
			float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) { dist = 0; return false; } continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			dist = tmin;
			return tmin <= tmax;
		}

		static readonly HashSet<(Collider, Collider)> sTouching = new HashSet<(Collider, Collider)>();

		/// <summary>The fixed step: bodies move by their velocity; a body's collider that starts
		/// overlapping a trigger (or touches one as a trigger) sends OnTriggerEnter to both.</summary>
		internal static void Step()
		{
			var bodies = Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList();
			foreach (Rigidbody b in bodies) b.transform.position += b.velocity * Time.fixedDeltaTime;
			var colliders = Active.ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody b in bodies)
				foreach (Collider mine in b.GetComponents<Collider>().Where(c => c.enabled))
					foreach (Collider other in colliders)
					{
						if (other.gameObject == b.gameObject || !(mine.isTrigger || other.isTrigger)) continue;
						if (!mine.Bounds(out Vector3 a0, out Vector3 a1) || !other.Bounds(out Vector3 b0, out Vector3 b1)) continue;
						if (a0.x > b1.x || b0.x > a1.x || a0.y > b1.y || b0.y > a1.y || a0.z > b1.z || b0.z > a1.z) continue;
						now.Add((mine, other));
						if (sTouching.Contains((mine, other))) continue;
						foreach (Behaviour s in mine.GetComponents<Behaviour>()) Engine.Call(s, "OnTriggerEnter", other);
						foreach (Behaviour s in other.GetComponents<Behaviour>()) Engine.Call(s, "OnTriggerEnter", mine);
					}
			sTouching.Clear();
			sTouching.UnionWith(now);
		}
	}

	public static class Physics2D
	{
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void MovePosition(Vector3 p) { transform.position = p; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> mParameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) { mParameters[name] = value; }
		public bool GetBool(string name) => mParameters.TryGetValue(name, out object v) && (bool)v;
	}

	public class AudioClip : Object
	{
		public float length = 0.5f;
		public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		[NonSerialized] float mEnd = -1;
		public bool isPlaying => clip != null && mEnd >= 0 && (loop || Time.time < mEnd);
		public void Play() { mEnd = clip == null ? -1 : Time.time + clip.length; }
	}
}
