// Stand-in for the game engine (UnityEngine): cameras, colliders and the components and assets
// the scripts use. Renderers, sounds, particles and animations keep their state only: nothing is
// drawn, played or simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object {}
	public class Font : Object {}
	public class AudioClip : Object {}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Material() {}
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }
		/// <summary>
		/// The property name is ignored and mainTexture is always returned, unlike Unity, which
		/// looks up the named property.
		/// </summary>
		public Texture GetTexture(string propertyName) { return mainTexture; }
	}

	// One submesh: the scripts never make more.
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public int subMeshCount { get { return 1; } }
		public int[] GetTriangles(int submesh) { return triangles; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Reading mesh gives the shared mesh itself, unlike Unity, which hands the filter its own
		/// copy on first read.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	// A renderer's material is its own copy once read through material, as in the engine.
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material() };
		internal bool ownsMaterial;
		public Material sharedMaterial { get { return sharedMaterials[0]; } set { sharedMaterials = new[] { value }; } }
		public Material material
		{
			get
			{
				if (!ownsMaterial) { sharedMaterials[0] = sharedMaterials[0] == null ? new Material() : new Material(sharedMaterials[0]); ownsMaterial = true; }
				return sharedMaterials[0];
			}
			set { sharedMaterial = value; ownsMaterial = false; }
		}
		// The object's box (see Collider), aligned to the world axes.
		public Bounds bounds
		{
			get
			{
				Vector3 e = Vector3.zero;
				foreach (Vector3 axis in Collider.Axes(transform)) e = e + new Vector3(Mathf.Abs(axis.x), Mathf.Abs(axis.y), Mathf.Abs(axis.z));
				// The center stays at the origin, unlike Unity, whose bounds are centered on the
				// object in world space; the size comes from the transform, not the mesh.
				return new Bounds { extents = e * 0.5f };
			}
		}
	}

	public class MeshRenderer : Renderer {}

	// The object's box: a unit cube scaled, turned and placed by its transform, so a plane with a
	// zero scale along one axis still catches a ray that crosses it.
	public class Collider : Component
	{
		internal static Vector3[] Axes(Transform t)
		{
			Vector3 s = t.lossyScale;
			Quaternion r = t.rotation;
			return new[] { r * Vector3.right * s.x, r * Vector3.up * s.y, r * Vector3.forward * s.z };
		}

		internal bool Intersect(Ray ray, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0;
			Vector3[] axes = Axes(transform);
			for (int i = 0; i < 3; i++)
			{
				float half = axes[i].magnitude / 2;
				Vector3 n = half > 0 ? axes[i].normalized : Vector3.Cross(axes[(i + 1) % 3], axes[(i + 2) % 3]).normalized;
				float e = Vector3.Dot(n, transform.position - ray.origin), f = Vector3.Dot(n, ray.direction);
				if (Mathf.Abs(f) < 1e-6f) { if (Mathf.Abs(e) > half) return false; continue; }
				near = System.Math.Max(near, System.Math.Min((e - half) / f, (e + half) / f));
				far = System.Math.Min(far, System.Math.Max((e - half) / f, (e + half) / f));
			}
			distance = near;
			return near <= far + 1e-5f && near >= 0;
		}
	}

	public class BoxCollider : Collider {}

	public struct RaycastHit
	{
		public Collider collider;
		public Rigidbody rigidbody { get { return collider.rigidbody; } }
	}

	public static class Physics
	{
		// Nearest first.
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<KeyValuePair<float, Collider>> hits = new List<KeyValuePair<float, Collider>>();
			foreach (Collider c in Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<Collider>())
			{
				float d;
				if (c.Intersect(ray, out d)) hits.Add(new KeyValuePair<float, Collider>(d, c));
			}
			// Hits are sorted by distance here, unlike Unity, whose RaycastAll gives its hits in
			// no set order.
			return hits.OrderBy(h => h.Key).Select(h => new RaycastHit { collider = h.Value }).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			RaycastHit[] hits = RaycastAll(ray);
			hit = hits.FirstOrDefault();
			return hits.Length > 0;
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float depth;
		public Rect rect = new Rect(0, 0, 1, 1);

		// Of the enabled cameras tagged MainCamera, the one with the greatest depth.
		public static Camera main
		{
			get
			{
				return Engine.objects.Where(go => go.activeInHierarchy && go.tag == "MainCamera").Select(go => go.camera)
					.Where(c => c != null && c.enabled).OrderByDescending(c => c.depth).FirstOrDefault();
			}
		}
		public static Camera mainCamera { get { return main; } }
		public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		float HalfHeight(float depthFromCamera) { return orthographic ? orthographicSize : depthFromCamera * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

		// Screen point to -1..1 across this camera's viewport.
		Vector2 Ndc(Vector3 p) { return new Vector2((p.x - rect.x * Screen.width) / (rect.width * Screen.width) * 2 - 1, (p.y - rect.y * Screen.height) / (rect.height * Screen.height) * 2 - 1); }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector2 n = Ndc(p);
			float h = HalfHeight(p.z);
			return transform.position + transform.right * (n.x * h * aspect) + transform.up * (n.y * h) + transform.forward * p.z;
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			if (orthographic) { p.z = nearClipPlane; return new Ray(ScreenToWorldPoint(p), transform.forward); }
			p.z = 1;
			Vector3 direction = ScreenToWorldPoint(p) - transform.position;
			return new Ray(transform.position + direction * nearClipPlane, direction);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3((rect.x + (local.x / (h * aspect) + 1) / 2 * rect.width) * Screen.width,
				(rect.y + (local.y / h + 1) / 2 * rect.height) * Screen.height, local.z);
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) {}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
		public Material material;
	}

	// Placed in viewport space by its position (0..1), sized by its scale (a share of the screen)
	// plus its pixel inset.
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w / 2 + pixelInset.x, p.y * Screen.height - h / 2 + pixelInset.y, w + pixelInset.width, h + pixelInset.height).Contains(screenPosition);
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public Color startColor = Color.white;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animation : Behaviour
	{
		public string lastPlayed;
		/// <summary>
		/// Play always returns true, unlike Unity, which returns false when no animation by that
		/// name can be played.
		/// </summary>
		public bool Play(string animationName) { lastPlayed = animationName; return true; }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public bool freezeRotation;
		public void WakeUp() {}
	}

	// Draws nothing.
	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix;
		public static void DrawLine(Vector3 from, Vector3 to) {}
		public static void DrawWireCube(Vector3 center, Vector3 size) {}
	}
}
