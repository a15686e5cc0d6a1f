// The host's part, in place of Unity's editor scenes and player loop: lays out each scene's objects and
// the prefabs that the scripts load, runs frames of 1/30 s, and turns typed commands into taps.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Host
{
	const float Frame = 1 / 30f;

	/// <summary>
	/// Reads commands until standard input ends; an exception from one command is printed with that
	/// command, and the loop goes on with the next line.
	/// </summary>
	public static void Main ()
	{
		Host host = new Host ();
		string line;
		while ((line = Console.ReadLine ()) != null)
			try {
				host.Run (line);
			} catch (Exception e) {
				Console.WriteLine ("Cannot run \"" + line + "\": " + e.Message);
			}
	}

	/// <summary>
	/// Every prefab and scene builder is registered before the first scene loads. The Build
	/// callback makes one MainScripts object holding all seven managers, and keeps it across scene
	/// loads along with the AdMob, OpenIAB and Vungle objects.
	/// </summary>
	public Host ()
	{
		Engine.Reset ();
		Engine.Prefabs ["SettingsPopup"] = SettingsPopup;
		Engine.Prefabs ["StorePopup"] = Prefab<StorePopupController>;
		Engine.Prefabs ["Exchange"] = () => Listen (Add<ExchangePopup> ("Exchange"), "DiamondIF", "DiamondChanged");
		Engine.Prefabs ["EnergyBuyPopup"] = Prefab<EnergyBuyPopupController>;
		Engine.Prefabs ["DamageAlertPopup"] = Prefab<DamageAlertPopupScript>;
		Engine.Prefabs ["Bullet"] = () => Add<Image> ("Bullet").gameObject;
		Engine.Prefabs ["Blood"] = () => new GameObject ("Blood");
		Engine.Prefabs ["Maps/"] = () => new GameObject ("Map");
		Engine.Prefabs ["Citizen/tall-l"] = Citizen;
		Engine.Prefabs ["Levels/"] = Level;
		Engine.Scenes ["Splash"] = () => Add<SplashController> ("Splash");
		Engine.Scenes ["MainMenu"] = () => Add<MainMenuController> ("MainMenu");
		Engine.Scenes ["WeaponScreen"] = WeaponScreen;
		Engine.Scenes ["MissionScreen"] = () => Add<MissionScreenController> ("MissionScreen");
		Engine.Scenes ["PlayScene"] = PlayScene;
		Engine.Build (() => {
			GameObject main = new GameObject ("MainScripts") { tag = "MainScripts" };
			// Each manager is filled as soon as it is added, so a field typed as a game script can
			// only pick up an object laid out before it.
			foreach (Type t in new[] { typeof (CoinManager), typeof (DiamondManager), typeof (EnergyManager), typeof (LevelsManager), typeof (WeaponsManager), typeof (SoundManager), typeof (LanguageManager) })
				Fill (main.AddComponent (t));
			foreach (GameObject g in new[] { main, Add<GoogleMobileAdsDemoScript> ("AdMob").gameObject, Add<InAppBtn> ("OpenIAB").gameObject, Add<InitializeVungle> ("Vungle").gameObject })
				Object.DontDestroyOnLoad (g);
		});
		Engine.Load ("Splash");
	}

	/// <summary>Runs one command of the README; a tap or a typed value is followed by one frame.</summary>
	public void Run (string line)
	{
		// Only the command word is split off, so the rest keeps its spaces: "set A.B two words"
		// gives "set" and "A.B two words".
		string[] words = line.Trim ().Split (' ', 2);
		string arg = words.Length > 1 ? words [1] : "";
		// wait rounds seconds to whole frames: 0.5 / (1/30) gives 15 steps, and anything under
		// half a frame gives none. set passes an empty value when none follows, any other word is
		// a tap, and a blank line does nothing.
		if (words [0] == "wait")
			for (int i = (int)Math.Round (float.Parse (arg) / Frame); i > 0; i--)
				Engine.Step (Frame);
		else if (words [0] == "show")
			Show ();
		else if (words [0] == "axis")
			Input.axes [arg.Split (' ') [0]] = float.Parse (arg.Split (' ') [1]);
		else if (words [0] == "set")
			Set (arg.Split (' ', 2) [0], arg.Contains (' ') ? arg.Split (' ', 2) [1] : "");
		else if (words [0] != "")
			Tap (words [0], arg);
	}

	/// <summary>
	/// Target is Type.Method. The method, public or not, is called on the newest live object of
	/// that type. The argument is passed as an int when it parses as one, otherwise as the string,
	/// which is empty when none was typed.
	/// </summary>
	void Tap (string target, string arg)
	{
		Component c = Newest (target.Split ('.') [0]);
		// An unknown type, no live object or no such method prints a message and runs no frame. If
		// the type is found but the target has no dot, the index throws and Main reports it.
		if (c?.GetType ().GetMethod (target.Split ('.') [1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null) {
			Console.WriteLine ("No active control for " + target);
			return;
		}
		Engine.Call (c, target.Split ('.') [1], int.TryParse (arg, out int n) ? n : arg);
		Engine.Step (Frame);
	}

	/// <summary>
	/// Reads the named public field of the newest object of that type and takes its GameObject,
	/// directly or through the component. It writes the value into the first of Slider, InputField
	/// or Text found there. The Slider and InputField setters call a bound handler only on a
	/// change.
	/// </summary>
	void Set (string target, string value)
	{
		Component c = Newest (target.Split ('.') [0]);
		object field = c?.GetType ().GetField (target.Split ('.') [1])?.GetValue (c);
		GameObject g = field as GameObject ?? (field as Component)?.gameObject;
		if (g?.GetComponent<Slider> () is Slider slider)
			slider.value = float.Parse (value);
		else if (g?.GetComponent<InputField> () is InputField input)
			input.text = value;
		else if (g?.GetComponent<Text> () is Text text)
			text.text = value;
		else {
			Console.WriteLine ("No active field " + target);
			return;
		}
		Engine.Step (Frame);
	}

	void Show ()
	{
		GameObject main = GameObject.FindGameObjectWithTag ("MainScripts");
		Console.WriteLine ("Scene {0}; coins {1}, diamonds {2}, energy {3}", Engine.ActiveScene, main.GetComponent<CoinManager> ().Coin, main.GetComponent<DiamondManager> ().Diamond, main.GetComponent<EnergyManager> ().Energy);
		foreach (Component c in Object.FindObjectsOfType (typeof (MonoBehaviour))) {
			// Labels named Text are left out because a button's label is printed on the button's
			// own line.
			string value = c is Slider s ? s.value.ToString () : c is InputField i ? i.text : c is Text t && c.name != "Text" ? t.text : null;
			if (c is Button b)
				value = (b.interactable ? "button " : "locked button ") + b.GetComponentInChildren<Text> ().text;
			if (value != null)
				Console.WriteLine ("  " + c.name + ": " + value);
		}
	}

	/// <summary>The newest active component of that type, as the player sees it on top.</summary>
	public static Component Newest (string type)
	{
		// Types are looked up by name only in the assembly holding GameController; an unknown name
		// gives null.
		Type t = typeof (GameController).Assembly.GetType (type);
		return t == null ? null : (Component)Object.FindObjectsOfType (t).LastOrDefault ();
	}

	static T Add<T> (string name) where T : Component
	{
		T c = new GameObject (name).AddComponent<T> ();
		Fill (c);
		return c;
	}

	/// <summary>
	/// The object is named after the script type, e.g. "StorePopupController".
	/// </summary>
	static GameObject Prefab<T> () where T : Component
	{
		return Add<T> (typeof (T).Name).gameObject;
	}

	/// <summary>
	/// SetParent with false keeps local values, so x, y and z are local to the parent. A null
	/// parent leaves the object at the root, as with TargetCam and BulletCam.
	/// </summary>
	static Transform Child (Transform parent, string name, float x = 0, float y = 0, float z = 0)
	{
		Transform t = new GameObject (name).transform;
		t.SetParent (parent, false);
		t.localPosition = new Vector3 (x, y, z);
		return t;
	}

	/// <summary>Fills each empty public field by its name and type: a prefab of that name, a game script
	/// already laid out, or a new child holding that component.</summary>
	static void Fill (Component c)
	{
		// Only null fields declared on the component's own class are filled, so inherited fields
		// and values set beforehand stay as they are.
		foreach (FieldInfo f in c.GetType ().GetFields ().Where (f => f.DeclaringType == c.GetType () && f.GetValue (c) == null)) {
			if (f.FieldType == typeof (GameObject))
				f.SetValue (c, Resources.Load (f.Name) as GameObject ?? Child (c.transform, f.Name).gameObject);
			else if (typeof (Component).IsAssignableFrom (f.FieldType)) {
				Object made = f.FieldType.Assembly == typeof (GameController).Assembly ? Object.FindObjectsOfType (f.FieldType).LastOrDefault () : null;
				// The child is made either way, so it stays empty when an existing game script
				// object is used instead.
				GameObject child = Child (c.transform, f.Name).gameObject;
				f.SetValue (c, made ?? child.AddComponent (f.FieldType));
				if (f.FieldType == typeof (Button))
					Child (child.transform, "Text").gameObject.AddComponent<Text> ();
			}
		}
	}

	/// <summary>Binds the control in that field to the handler, as its On Value Changed does.</summary>
	static GameObject Listen (MonoBehaviour owner, string field, string handler)
	{
		// The field may hold a GameObject carrying a Selectable, or the Selectable itself;
		// anything else fails the cast and throws.
		object value = owner.GetType ().GetField (field).GetValue (owner);
		Selectable control = (value as GameObject)?.GetComponent<Selectable> () ?? (Selectable)value;
		control.Listener = owner;
		control.Handler = handler;
		return owner.gameObject;
	}

	/// <summary>
	/// The three sliders are set before Fill, which skips fields that are already set; they are
	/// then bound to their handlers.
	/// </summary>
	static GameObject SettingsPopup ()
	{
		SettingsPopupController popup = new GameObject ("SettingsPopup").AddComponent<SettingsPopupController> ();
		foreach (string name in new[] { "MusicVolumeObject", "SoundVolumeObject", "BloodObject" })
			typeof (SettingsPopupController).GetField (name).SetValue (popup, Child (popup.transform, name).gameObject.AddComponent<Slider> ().gameObject);
		Fill (popup);
		Listen (popup, "MusicVolumeObject", "MusicVolumeChanged");
		Listen (popup, "SoundVolumeObject", "SoundVolumeChanged");
		return Listen (popup, "BloodObject", "BloodChanged");
	}

	/// <summary>
	/// Each weapon's model gets one child per upgrade part, named after the part and spaced 0.3
	/// apart along x from -0.75. Muzzle sits at -0.75 and Clip at 0.75, and SetCameraTarget finds
	/// them by these names.
	/// </summary>
	static void WeaponScreen ()
	{
		WeaponsScreenController screen = Add<WeaponsScreenController> ("WeaponScreen");
		screen.ScreenCamera.transform.localPosition = new Vector3 (0, 0, -2);
		foreach (Weapon w in WeaponsManager.Instance.Weapons) {
			Transform model = Child (screen.WeaponModels.transform, w.Name);
			foreach (Enums.Upgrade part in Enum.GetValues (typeof (Enums.Upgrade)))
				Child (model, part.ToString (), (int)part * 0.3f - 0.75f);
		}
		Add<WeaponStatHudController> ("WeaponStats");
		Add<WeaponListController> ("WeaponList");
		Add<UpgradeMenuControler> ("UpgradeMenu");
	}

	/// <summary>
	/// The root's 0.8 by 1.8 box is centered 0.9 up, so its bottom sits at the root's height, and
	/// the root is on layer PossibleTarget. Its Body child, on layer Shootable, has a narrower 0.5
	/// box that starts disabled. The prefab is returned inactive.
	/// </summary>
	static GameObject Citizen ()
	{
		GameObject c = new GameObject ("tall-l") { tag = "Citizen", layer = LayerMask.NameToLayer ("PossibleTarget") };
		c.AddComponent<BoxCollider> ().size = new Vector3 (0.8f, 1.8f, 0.8f);
		c.GetComponent<BoxCollider> ().center = new Vector3 (0, 0.9f, 0);
		c.AddComponent<NavMeshAgent> ();
		Fill (c.AddComponent<Citizen> ());
		GameObject body = Child (c.transform, "Body").gameObject;
		body.layer = LayerMask.NameToLayer ("Shootable");
		body.AddComponent<Renderer> ();
		MeshCollider mesh = body.AddComponent<MeshCollider> ();
		mesh.size = new Vector3 (0.5f, 1.8f, 0.5f);
		mesh.center = new Vector3 (0, 0.9f, 0);
		mesh.enabled = body.AddComponent<MeshColliderUpdate> ().enabled = false;
		c.SetActive (false);
		return c;
	}

	/// <summary>One layout serves every mission: the target spawns in the player's line of fire.</summary>
	static GameObject Level ()
	{
		// PlayerPos stands 1.72 up with look limits of 30 to each side and 20 up and down. Three
		// Spawn points sit at z 40 and two InitialS points at z 15.
		GameObject level = new GameObject ("Level");
		Transform pos = Child (level.transform, "PlayerPos", 0, 1.72f, 0);
		pos.tag = "PlayerPos";
		PlayerLookLimit limit = pos.gameObject.AddComponent<PlayerLookLimit> ();
		limit.left = limit.right = 30;
		limit.up = limit.down = 20;
		foreach (int x in new[] { -20, 20, 30 })
			Child (level.transform, "Spawn", x, 0, 40).tag = "Spawn";
		foreach (int x in new[] { -10, 10 })
			Child (level.transform, "InitialS", x, 0, 15).tag = "InitialS";
		Transform data = Child (level.transform, "TargetData");
		data.tag = "TargetData";
		Enums.Action[] steps = { Enums.Action.Spawn, Enums.Action.Wait, Enums.Action.Walk, Enums.Action.Run };
		// Step i goes to points[i]: spawn at (0, 0, 20), wait there, walk to (6, 0, 20), then run
		// to (30, 0, 40), which is one of the Spawn points. Every step has Time 4.
		Vector3[] points = { new Vector3 (0, 0, 20), new Vector3 (0, 0, 20), new Vector3 (6, 0, 20), new Vector3 (30, 0, 40) };
		data.gameObject.AddComponent<TargetScript> ().Route = steps.Select ((type, i) => {
			TargetActionData step = Child (data, type.ToString (), points [i].x, 0, points [i].z).gameObject.AddComponent<TargetActionData> ();
			step.Type = type;
			step.Time = 4;
			return step.gameObject;
		}).ToArray ();
		return level;
	}

	/// <summary>
	/// PlayScreenController is added and filled first, so its SucceedPanel, FailedPanel and
	/// ZoomSlider exist before the huds and the player refer to them.
	/// </summary>
	static void PlayScene ()
	{
		PlayScreenController play = Add<PlayScreenController> ("PlayScreen");
		play.tag = "PlayScreenController";
		Fill (play.SucceedPanel.AddComponent<SuccessHud> ());
		Fill (play.FailedPanel.AddComponent<FailHud> ());
		// value is assigned before minValue, so it is clamped to the default 0 to 1 range and
		// lands on 1. This change happens before Listen binds the slider, so no handler runs.
		play.ZoomSlider.minValue = play.ZoomSlider.value = 1;
		play.ZoomSlider.maxValue = 4;
		Listen (play, "ZoomSlider", "UpdateZoom");
		Add<GameController> ("GameController").Materials = Enumerable.Range (0, 6).Select (i => new Material ("Citizen " + i)).ToArray ();
		GameObject player = new GameObject ("Player") { tag = "Player" };
		// ZoomSlider is set before Fill, so PlayerLook shares the play screen's slider.
		player.AddComponent<PlayerLook> ().ZoomSlider = play.ZoomSlider;
		Fill (player.GetComponent<PlayerLook> ());
		player.AddComponent<PlayerAnimations> ();
		Transform holder = Child (player.transform, "WeaponHolder");
		holder.gameObject.AddComponent<WeaponStability> ();
		foreach (Weapon w in WeaponsManager.Instance.Weapons) {
			Transform model = Child (holder, w.Name);
			model.tag = "Weapon";
			model.gameObject.SetActive (false);
		}
		Child (player.transform, "Barrel").tag = "WeaponBarrel";
		Fill (player.transform.Find ("Barrel").gameObject.AddComponent<PlayerShooting> ());
		foreach (string cam in new[] { "MainCamera", "ZoomCam", "TargetCam", "BulletCam" }) {
			Transform t = Child (cam == "MainCamera" || cam == "ZoomCam" ? player.transform : null, cam);
			t.tag = cam;
			t.gameObject.AddComponent<Camera> ();
		}
		GameObject.FindGameObjectWithTag ("TargetCam").AddComponent<TargetCamScript> ();
		CreateBullet bullet = new GameObject ("BulletScript") { tag = "BulletScript" }.AddComponent<CreateBullet> ();
		bullet.Bullet = Child (bullet.transform, "FlyingBullet").gameObject;
		bullet.Bullet.SetActive (false);
	}
}
