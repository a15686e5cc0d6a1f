// Stand-in for Unity's Transform, math types and static services (not Unity itself). Scale is kept but
// not applied to positions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform parentTransform;
		List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent (value); } }
		public int childCount { get { return children.Count; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint (localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public void SetParent (Transform newParent, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentTransform?.children.Remove (this);
			parentTransform = newParent;
			newParent?.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
		}

		public Transform GetChild (int index) { return children [index]; }
		/// <summary>
		/// Only direct children are searched, by exact name. Unity's Transform.Find also takes a
		/// '/'-separated path to a deeper descendant.
		/// </summary>
		public Transform Find (string n) { return children.FirstOrDefault (c => c.name == n); }
		public Transform FindChild (string n) { return Find (n); }
		public Vector3 TransformPoint (Vector3 p) { return position + rotation * p; }
		public Vector3 TransformPoint (float x, float y, float z) { return TransformPoint (new Vector3 (x, y, z)); }
		public Vector3 InverseTransformPoint (Vector3 p) { return Quaternion.Inverse (rotation) * (p - position); }
		public void LookAt (Transform target) { rotation = Quaternion.LookRotation (target.position - position); }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return Mathf.Sqrt (sqrMagnitude); } }
		public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }
		public float this [int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp (t, 0, 1); }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 to = target - current;
			return to.magnitude <= maxDistanceDelta ? target : current + to.normalized * maxDistanceDelta;
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		static Quaternion Axis (float degrees, Vector3 axis)
		{
			float h = degrees * Mathf.Deg2Rad / 2, s = (float)Math.Sin (h);
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos (h));
		}

		/// <summary>Unity's order: z, then x, then y.</summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			return Axis (y, new Vector3 (0, 1, 0)) * Axis (x, new Vector3 (1, 0, 0)) * Axis (z, Vector3.forward);
		}

		public static Quaternion Euler (Vector3 euler) { return Euler (euler.x, euler.y, euler.z); }

		public Vector3 eulerAngles {
			get {
				float sinX = Mathf.Clamp (2 * (w * x - y * z), -1, 1);
				return new Vector3 (Wrap (Math.Asin (sinX)), Wrap (Math.Atan2 (2 * (w * y + x * z), 1 - 2 * (x * x + y * y))), Wrap (Math.Atan2 (2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
			}
		}

		static float Wrap (double radians)
		{
			float d = (float)radians * Mathf.Rad2Deg;
			return d < 0 ? d + 360 : d;
		}

		public static Quaternion LookRotation (Vector3 forward)
		{
			Vector3 f = forward.normalized;
			return Euler (-(float)Math.Asin (f.y) * Mathf.Rad2Deg, (float)Math.Atan2 (f.x, f.z) * Mathf.Rad2Deg, 0);
		}

		public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }

		public static Quaternion Lerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp (t, 0, 1);
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			Quaternion q = new Quaternion (a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
			float n = Mathf.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion (q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z, a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (r.x, r.y, r.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color green { get { return new Color (0, 1, 0); } }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)Math.PI / 180, Rad2Deg = 180 / (float)Math.PI;

		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Clamp (float v, float min, float max) { return Math.Max (min, Math.Min (max, v)); }
	}

	public static class Random
	{
		/// <summary>
		/// The generator is seeded with 1, and Engine.Reset reseeds it the same way, so every run
		/// draws the same sequence. Unity seeds its generator differently at each launch.
		/// </summary>
		internal static System.Random generator = new System.Random (1);

		public static int Range (int min, int max) { return generator.Next (min, max); }
	}

	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime, timeScale = 1;

		internal static void Advance (float seconds)
		{
			unscaledDeltaTime = seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
		}
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Axes and touches are set by the host.</summary>
	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static Touch[] touches = new Touch[0];

		/// <summary>
		/// An axis that was never set reads 0 here. Unity throws ArgumentException for an axis that
		/// is not defined in its input settings.
		/// </summary>
		public static float GetAxisRaw (string axisName) { return axes.TryGetValue (axisName, out float v) ? v : 0; }
	}

	public static class Screen
	{
		/// <summary>
		/// This width is fixed. Unity reports the real screen or window width in pixels.
		/// </summary>
		public static int width = 1280;
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
		/// <summary>
		/// This draws nothing. Unity draws the ray in the editor's Scene view for the given
		/// duration.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Application
	{
		/// <summary>
		/// This only prints the address. Unity hands it to the platform to open.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("Open URL: " + url); }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue (key, out object v) ? (int)v : defaultValue; }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static string GetString (string key, string defaultValue = "") { return values.TryGetValue (key, out object v) ? (string)v : defaultValue; }
		public static void SetString (string key, string value) { values [key] = value; }
		public static void Save () { }
	}

	public static class Resources
	{
		public static Object Load (string path) { return Engine.LoadAsset (path); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame, from the layouts the host registered.</summary>
		public static void LoadScene (string sceneName) { Engine.LoadNext (sceneName); }
	}
}
