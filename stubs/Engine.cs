// Stand-in for the Unity engine (not Unity itself): objects, components, the scene list and the frame
// loop that calls Awake, Start, Update and OnDestroy by name, with Invoke and coroutines on scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return o != null; }

		/// <summary>
		/// Only a GameObject can be cloned here: a component gives Clone a null original, and
		/// CopyTree then throws NullReferenceException. Unity instead clones the component's
		/// GameObject and returns the copied component.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object
		{
			return Engine.Clone (original as GameObject) as T;
		}

		/// <summary>
		/// Destroying a component here queues its whole GameObject for removal at the end of the
		/// frame. Unity's Destroy removes only that component and leaves its GameObject in place.
		/// </summary>
		public static void Destroy (Object obj) { Engine.doomed.Add (obj as GameObject ?? ((Component)obj).gameObject); }
		/// <summary>
		/// Only a GameObject is accepted here, so a component throws InvalidCastException. Unity
		/// accepts a component and keeps that component's GameObject across loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object obj) { ((GameObject)obj).kept = true; }

		public static Object[] FindObjectsOfType (Type type)
		{
			return GameObject.Scene.Where (g => g.activeInHierarchy).SelectMany (g => g.components).Where (type.IsInstanceOfType).ToArray ();
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> Scene = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		internal bool asset, kept;
		public string tag = "Untagged";
		public int layer;

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Scene.Add (this);
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			activeSelf = value;
			if (value && !asset)
				Engine.Awaken (this);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		/// <summary>
		/// This stub searches inactive objects too. Unity's GetComponentInChildren with no argument
		/// returns components found on active GameObjects only.
		/// </summary>
		public T GetComponentInChildren<T> ()
		{
			return children.Select (c => c.GetComponentInChildren<T> ()).Prepend (GetComponent<T> ()).FirstOrDefault (c => c != null);
		}

		internal GameObject[] children { get { return Enumerable.Range (0, transform.childCount).Select (i => transform.GetChild (i).gameObject).ToArray (); } }

		/// <summary>
		/// The name is compared whole, so a '/'-separated path matches nothing here. Unity walks
		/// such a path down the hierarchy.
		/// </summary>
		public static GameObject Find (string name) { return Scene.FirstOrDefault (g => g.name == name && g.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag (tag).FirstOrDefault (); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Scene.Where (g => g.tag == tag && g.activeInHierarchy).ToArray (); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }

		internal Component Copy ()
		{
			Component c = (Component)MemberwiseClone ();
			if (c is MonoBehaviour m)
				m.routines = new List<MonoBehaviour.Routine> ();
			if (c is Behaviour b)
				b.awoken = b.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so changing it calls no OnEnable or OnDisable. Unity sends those
		/// messages when enabled changes.
		/// </summary>
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal class Routine
		{
			public IEnumerator Steps;
			public string Invoked;
			public float Due;
		}

		internal List<Routine> routines = new List<Routine> ();

		public void StartCoroutine (IEnumerator routine)
		{
			Start (new Routine { Steps = routine });
		}

		public void Invoke (string methodName, float time) { InvokeRepeating (methodName, time, -1); }

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Start (new Routine { Steps = Invoker (methodName, time, repeatRate), Invoked = methodName });
		}

		public void CancelInvoke (string methodName) { routines.RemoveAll (r => r.Invoked == methodName); }

		IEnumerator Invoker (string methodName, float time, float repeatRate)
		{
			yield return new WaitForSeconds (time);
			while (true) {
				Engine.Call (this, methodName);
				if (repeatRate < 0)
					yield break;
				yield return new WaitForSeconds (repeatRate);
			}
		}

		void Start (Routine r)
		{
			routines.Add (r);
			Resume (r);
		}

		internal void Resume (Routine r)
		{
			if (!r.Steps.MoveNext ())
				routines.Remove (r);
			else
				r.Due = Time.time + ((r.Steps.Current as WaitForSeconds)?.seconds ?? 0);
		}
	}

	/// <summary>What the host uses to lay out scenes and prefabs and to run frames.</summary>
	public static class Engine
	{
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action> ();
		public static Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>> ();
		public static string ActiveScene;
		internal static List<GameObject> doomed = new List<GameObject> ();
		internal static List<Action> later = new List<Action> ();
		static Dictionary<string, GameObject> assets = new Dictionary<string, GameObject> ();
		static string nextScene;

		public static void Reset ()
		{
			GameObject.Scene.ToList ().ForEach (DestroyNow);
			Scenes.Clear ();
			Prefabs.Clear ();
			assets.Clear ();
			later.Clear ();
			doomed.Clear ();
			nextScene = ActiveScene = null;
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.timeScale = 1;
			Input.axes.Clear ();
			Input.touches = new Touch[0];
			PlayerPrefs.values.Clear ();
			Random.generator = new System.Random (1);
			Advertisement.Ready = true;
			Advertisement.Result = ShowResult.Finished;
			Vungle.Available = true;
		}

		public static void Build (Action layout)
		{
			layout ();
			foreach (GameObject g in GameObject.Scene.ToArray ())
				Awaken (g);
		}

		public static void Load (string scene)
		{
			GameObject.Scene.Where (g => !g.kept && g.transform.parent == null).ToList ().ForEach (DestroyNow);
			ActiveScene = scene;
			Build (Scenes [scene]);
			StartAll ();
		}

		internal static void LoadNext (string scene) { nextScene = scene; }

		public static void Step (float seconds)
		{
			Time.Advance (seconds);
			foreach (Behaviour b in StartAll ())
				if (Live (b) && b.started)
					Call (b, "Update");
			foreach (MonoBehaviour m in GameObject.Scene.SelectMany (g => g.components).OfType<MonoBehaviour> ().ToArray ())
				foreach (MonoBehaviour.Routine r in m.routines.ToArray ())
					if (!m.destroyed && m.routines.Contains (r) && r.Due <= Time.time)
						m.Resume (r);
			foreach (Action a in later.ToArray ())
				a ();
			later.Clear ();
			while (doomed.Count > 0) {
				GameObject g = doomed [0];
				doomed.RemoveAt (0);
				DestroyNow (g);
			}
			if (nextScene != null) {
				string scene = nextScene;
				nextScene = null;
				Load (scene);
			}
		}

		// Start comes before a behaviour's first frame, so before any tap on a new scene.
		static Behaviour[] StartAll ()
		{
			Behaviour[] all = GameObject.Scene.SelectMany (g => g.components).OfType<Behaviour> ().ToArray ();
			foreach (Behaviour b in all)
				if (Live (b) && !b.started) {
					b.started = true;
					Call (b, "Start");
				}
			return all;
		}

		static bool Live (Behaviour b) { return b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

		/// <summary>Calls a method by name, as Unity calls its messages; an exception is logged, not thrown.</summary>
		public static object Call (object target, string method, params object[] args)
		{
			MethodInfo m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				return m?.Invoke (target, m.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException);
				return null;
			}
		}

		internal static void Awaken (GameObject g)
		{
			if (!g.activeInHierarchy || g.asset || g.destroyed)
				return;
			foreach (Behaviour b in g.components.OfType<Behaviour> ().ToArray ())
				if (!b.awoken) {
					b.awoken = true;
					Call (b, "Awake");
				}
			foreach (GameObject child in g.children)
				Awaken (child);
		}

		static void DestroyNow (GameObject g)
		{
			if (g.destroyed)
				return;
			foreach (GameObject child in g.children)
				DestroyNow (child);
			foreach (Behaviour b in g.components.OfType<Behaviour> ())
				if (b.awoken)
					Call (b, "OnDestroy");
			g.transform.SetParent (null, false);
			g.components.ForEach (c => c.destroyed = true);
			g.destroyed = true;
			GameObject.Scene.Remove (g);
		}

		internal static Object LoadAsset (string path)
		{
			if (!assets.ContainsKey (path)) {
				string key = Prefabs.ContainsKey (path) ? path : Prefabs.Keys.Where (k => k.EndsWith ("/") && path.StartsWith (k)).OrderBy (k => k.Length).LastOrDefault ();
				if (key == null)
					return null;
				GameObject prefab = Prefabs [key] ();
				MarkAsset (prefab);
				assets [path] = prefab;
			}
			return assets [path];
		}

		static void MarkAsset (GameObject g)
		{
			g.asset = true;
			GameObject.Scene.Remove (g);
			foreach (GameObject child in g.children)
				MarkAsset (child);
		}

		/// <summary>Copies a hierarchy and points the copies' references inside it at the copies.</summary>
		internal static GameObject Clone (GameObject original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object> ();
			GameObject copy = CopyTree (original, null, copies);
			Func<object, object> copied = v => v is Object o && copies.ContainsKey (o) ? copies [o] : v;
			foreach (Component c in copies.Values.OfType<Component> ())
				for (Type t = c.GetType (); t != typeof (Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue (c);
						if (value is Object[] array) {
							Array list = (Array)array.Clone ();
							for (int i = 0; i < list.Length; i++)
								list.SetValue (copied (array [i]), i);
							value = list;
						}
						f.SetValue (c, copied (value));
					}
			Awaken (copy);
			return copy;
		}

		static GameObject CopyTree (GameObject g, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject c = new GameObject (g.name) { tag = g.tag, layer = g.layer };
			c.activeSelf = g.activeSelf;
			c.transform.SetParent (parent, false);
			c.transform.localPosition = g.transform.localPosition;
			c.transform.localRotation = g.transform.localRotation;
			c.transform.localScale = g.transform.localScale;
			copies [g] = c;
			copies [g.transform] = c.transform;
			foreach (Component k in g.components.Skip (1)) {
				Component copy = k.Copy ();
				copy.gameObject = c;
				c.components.Add (copy);
				copies [k] = copy;
			}
			foreach (GameObject child in g.children)
				CopyTree (child, c.transform, copies);
			return c;
		}
	}
}
