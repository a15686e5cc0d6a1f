// Stand-in for Unity's physics, navigation, rendering, sound and UI components (not Unity itself):
// plain state, box-shaped colliders, and agents that walk straight to their destination.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;

		public Vector3 GetPoint (float distance) { return origin + direction * distance; }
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
		static List<string> names = new List<string> { "Default", "", "", "", "", "UI", "", "" };

		/// <summary>
		/// Unlike Unity, which returns -1 for an unknown name, this stub adds the name as a new
		/// layer and returns its index.
		/// </summary>
		public static int NameToLayer (string layerName)
		{
			if (!names.Contains (layerName))
				names.Add (layerName);
			return names.IndexOf (layerName);
		}

		public static int GetMask (params string[] layerNames) { return layerNames.Aggregate (0, (mask, n) => mask | 1 << NameToLayer (n)); }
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
			// Hits come sorted nearest first here, whereas Unity gives RaycastAll results in no
			// set order.
			return hits.OrderBy (h => h.distance).ToArray ();
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = RaycastAll (ray, maxDistance, layerMask).FirstOrDefault ();
			return hitInfo.collider != null;
		}

		/// <summary>The slab test in the collider's space; the normal faces the ray.</summary>
		static bool Hit (Collider c, Ray ray, float maxDistance, out RaycastHit hit)
		{
			Vector3 dir = ray.direction.normalized, o = c.transform.InverseTransformPoint (ray.origin) - c.center, d = Quaternion.Inverse (c.transform.rotation) * dir;
			// Starting near at 0 reports a hit at distance 0 when the ray starts inside a box,
			// which Unity does not detect. The normal is the reversed ray rather than the surface
			// normal Unity gives.
			float near = 0, far = maxDistance;
			for (int i = 0; i < 3; i++) {
				float t1 = (-c.size [i] / 2 - o [i]) / d [i], t2 = (c.size [i] / 2 - o [i]) / d [i];
				near = System.Math.Max (near, System.Math.Min (t1, t2));
				far = System.Math.Min (far, System.Math.Max (t1, t2));
			}
			hit = new RaycastHit { point = ray.origin + dir * near, normal = -dir, distance = near, collider = c };
			return near <= far;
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
		public Material (string name) { this.name = name; }
	}

	public class Renderer : Component { public Material material; }

	public class LineRenderer : Renderer { }

	public class ParticleSystem : Component { }

	public class Light : Behaviour { }

	public class Camera : Behaviour { public float fieldOfView = 60; }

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
	public class Text : MonoBehaviour { public string text = ""; }

	public class Image : MonoBehaviour { public Color color = new Color (1, 1, 1); }

	/// <summary>Listener and Handler stand for the control's bound "On Value Changed" handler.</summary>
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public MonoBehaviour Listener;
		public string Handler;

		protected void Changed<T> (ref T current, T value)
		{
			if (Equals (current, value))
				return;
			current = value;
			if (Listener != null)
				Engine.Call (Listener, Handler);
		}
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		public float minValue, maxValue = 1;
		float current;

		public float value { get { return current; } set { Changed (ref current, Mathf.Clamp (value, minValue, maxValue)); } }
	}

	public class InputField : Selectable
	{
		string current = "";

		public string text { get { return current; } set { Changed (ref current, value); } }
	}
}
