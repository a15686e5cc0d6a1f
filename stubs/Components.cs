// Stand-in for Unity's physics, navigation, rendering, sound and UI components (not Unity itself):
// plain state, box-shaped colliders, and agents that walk straight to their destination.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	/// <summary>A box of the given size around the center, in the object's own space.</summary>
	public class Collider : Behaviour
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class BoxCollider : Collider { }

	public class MeshCollider : Collider { }

	public static class LayerMask
	{
		static List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer (string layerName)
		{
			if (!names.Contains (layerName))
				names.Add (layerName);
			return names.IndexOf (layerName);
		}

		public static int GetMask (params string[] layerNames)
		{
			return layerNames.Aggregate (0, (mask, n) => mask | 1 << NameToLayer (n));
		}
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll (Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit> ();
			foreach (GameObject g in GameObject.Scene)
				if (g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
					foreach (Collider c in g.components.OfType<Collider> ())
						if (c.enabled && Hit (c, ray, maxDistance, out RaycastHit hit))
							hits.Add (hit);
			return hits.OrderBy (h => h.distance).ToArray ();
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = RaycastAll (ray, maxDistance, layerMask).FirstOrDefault ();
			return hitInfo.collider != null;
		}

		/// <summary>The slab test in the collider's space.</summary>
		static bool Hit (Collider c, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default (RaycastHit);
			Quaternion toLocal = Quaternion.Inverse (c.transform.rotation);
			Vector3 dir = ray.direction.normalized;
			Vector3 o = c.transform.InverseTransformPoint (ray.origin) - c.center, d = toLocal * dir;
			float near = 0, far = maxDistance;
			int side = -1;
			for (int i = 0; i < 3; i++) {
				float half = c.size [i] / 2;
				if (Mathf.Abs (d [i]) < 1e-6f) {
					if (o [i] < -half || o [i] > half)
						return false;
					continue;
				}
				float t1 = (-half - o [i]) / d [i], t2 = (half - o [i]) / d [i];
				if (t1 > t2) {
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				if (t1 > near) {
					near = t1;
					side = i;
				}
				far = System.Math.Min (far, t2);
				if (near > far)
					return false;
			}
			Vector3 normal = side < 0 ? -dir : c.transform.rotation * new Vector3 (side == 0 ? -System.Math.Sign (d.x) : 0, side == 1 ? -System.Math.Sign (d.y) : 0, side == 2 ? -System.Math.Sign (d.z) : 0);
			hit = new RaycastHit { point = ray.origin + dir * near, normal = normal, distance = near, collider = c };
			return true;
		}
	}

	/// <summary>Walks in a straight line toward its destination at its speed, each frame.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance;
		public bool hasPath, pathPending;
		public Vector3 destination, velocity;

		public float remainingDistance { get { return hasPath ? Vector3.Distance (transform.position, destination) : 0; } }

		public bool SetDestination (Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		public void ResetPath ()
		{
			hasPath = false;
			velocity = Vector3.zero;
		}

		void Update ()
		{
			if (!hasPath)
				return;
			Vector3 to = destination - transform.position;
			if (to.magnitude <= System.Math.Max (stoppingDistance, 0.01f)) {
				ResetPath ();
				return;
			}
			velocity = to.normalized * speed;
			transform.rotation = Quaternion.LookRotation (new Vector3 (to.x, 0, to.z));
			transform.position = Vector3.MoveTowards (transform.position, destination, speed * Time.deltaTime);
		}
	}

	public class Material : Object
	{
		public Material (string name)
		{
			this.name = name;
		}
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class LineRenderer : Renderer { }

	public class ParticleSystem : Component { }

	public class Light : Behaviour { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value) { bools [name] = value; }
		public bool GetBool (string name) { return bools.TryGetValue (name, out bool v) && v; }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying;

		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
	}

	/// <summary>Listener and Handler stand for the control's bound "On Value Changed" handler.</summary>
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public MonoBehaviour Listener;
		public string Handler;

		protected void Changed ()
		{
			if (Listener != null)
				Engine.Call (Listener, Handler);
		}
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		public float minValue, maxValue = 1;
		float current;

		public float value {
			get { return current; }
			set {
				value = Mathf.Clamp (value, minValue, maxValue);
				if (value == current)
					return;
				current = value;
				Changed ();
			}
		}
	}

	public class InputField : Selectable
	{
		string current = "";

		public string text {
			get { return current; }
			set {
				if (value == current)
					return;
				current = value;
				Changed ();
			}
		}
	}
}
