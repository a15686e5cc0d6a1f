/*
 * Fires hitscan shots from the player and manages the clip shown as bullet icons. Start builds one
 * icon per round of the selected weapon's clip. Shoot is gated by a 0.3 s cooldown that Update
 * counts only while the game runs; it refines each candidate hit against the body mesh, damages
 * the nearest one, makes everyone flee, and queues the ammo decrease. The BulletCount setter
 * starts a reload when the count reaches zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PlayerShooting : MonoBehaviour
{
	public PlayScreenController PlayScreenCtrl;
	public PlayerAnimations PlayerAnimController;

	int damagePerShot = 20;
	float timer;
	float timeBetweenBullets = 0.3f;
	float range = 100000f;
	Ray shootRay;
	RaycastHit shootHit;
	RaycastHit[] shootHits;
	int shootableMask;
	ParticleSystem gunParticles;
	LineRenderer gunLine;
	AudioSource gunAudio;
	Light gunLight;
	int bulletCount;


	public GameObject Bullet;
	public GameObject BulletHolder;
	public GameObject Blood;


	GameObject[] bullets;
	public int BulletCount {
		get{ return bulletCount; }
		// Clamps to the range 0 to clip size, then redraws the icons: opaque white for loaded
		// rounds and faded black for empty ones.
		set {
			if (value < 0)
				value = 0;
			if (value > bullets.Length)
				value = bullets.Length;
			
			bulletCount = value;
			for (int i = 0; i < bullets.Length; i++)
				bullets [i].GetComponent<Image> ().color = (i < bulletCount) ? new Color (1f, 1f, 1f, 1f) : new Color (0f, 0f, 0f, 0.3f);
            if (bulletCount == 0)
            {
                PlayScreenCtrl.ReloadStarted();
                PlayerAnimController.Reload();
                // Refills evenly over the reload time, after a 0.3 s delay. For example,
                // ReloadTime 3 with ClipSize 6 adds a round every 0.5 s.
                InvokeRepeating("AddBullet", 0.3f, WeaponsMngr.SelectedWeapon.ReloadTime / WeaponsMngr.SelectedWeapon.ClipSize);
            }
		}
	}

	float effectsDisplayTime = 0.2f;

	private WeaponsManager WeaponsMngr;

	private int possibleTargetMask;

	private SoundManager SoundMngr;

	void AddBullet ()
	{		
		// Post-increment compares the old count, so the repeat stops on the call after the clip is
		// full. The setter's clamp keeps that extra increment at clip size.
		if (BulletCount++ == bullets.Length) {
			CancelInvoke ("AddBullet");
            PlayScreenCtrl.ReloadFinished();
		}
	}

	void Awake ()
	{
		shootableMask = LayerMask.GetMask ("Shootable");
		possibleTargetMask = LayerMask.GetMask ("PossibleTarget");
	}

	void Start ()
	{
		SoundMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<SoundManager> ();
		WeaponsMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<WeaponsManager> ();

		bullets = new GameObject[WeaponsMngr.SelectedWeapon.ClipSize];

		for (int i = 0; i < bullets.Length; i++) {
			GameObject t = Instantiate (Bullet);
			bullets [i] = t;
			t.transform.parent = BulletHolder.transform;
		}
		BulletCount = bullets.Length;
	}

	void Update ()
	{
		if (!PlayScreenCtrl.IsGameStarted)
			return;
		
		timer += Time.deltaTime;
	}

	public void Shoot ()
	{		
		if (timer < timeBetweenBullets || BulletCount <= 0 || PlayScreenCtrl.IsReloading)
			return;

		SoundMngr.Shoot.Play ();

		float timeToCheck = 0f;
		timer = 0f;

		List<HitData> citizensHit = new List<HitData> ();

		shootRay.origin = transform.position;
		shootRay.direction = transform.forward;

		Debug.DrawRay (transform.position, transform.forward * range, Color.green, 20f);

		shootHits = Physics.RaycastAll (shootRay, range, possibleTargetMask);

		for (int i = 0; i < shootHits.Length; i++) {
			shootHit = shootHits [i];
			Collider hitCit = shootHit.collider;
			GameObject cit = shootHit.collider.gameObject;

			if (cit.tag == "Citizen" || cit.tag == "Target") {
				MeshCollider trigger = cit.GetComponentInChildren<MeshCollider> ();
				MeshColliderUpdate script = cit.GetComponentInChildren<MeshColliderUpdate> ();
				Citizen citScript = cit.GetComponent<Citizen> ();

				// The simple collider is turned off and the child mesh collider is enabled and
				// updated, so the second ray tests the body shape. All three are restored
				// afterwards.
				hitCit.enabled = false;
				trigger.enabled = true;
				script.enabled = true;
				script.UpdateCollider ();

				// A negative local z puts the hit behind the citizen's origin, which counts as a
				// back hit.
				bool isBack = cit.transform.InverseTransformPoint (shootHit.point).z < 0;

				// A candidate whose body shape this ray misses is not recorded.
				if (Physics.Raycast (shootRay, out shootHit, range, shootableMask)) {

					// A head shot is a hit more than 1.65 local units above the citizen's origin.
					bool isHead = cit.transform.InverseTransformPoint (shootHit.point).y > 1.65f;

					citizensHit.Add (new HitData (citScript, isBack, shootHit.distance, isHead));

					if (SettingsManager.IS_BLOOD_ACTIVE) {
						GameObject blood = Instantiate (Blood);
						blood.transform.parent = cit.transform;
						blood.transform.localPosition = cit.transform.InverseTransformPoint (shootHit.point);
						blood.transform.rotation = Quaternion.LookRotation (shootHit.normal);
					}
					
				}
				hitCit.enabled = true;
				trigger.enabled = false;
				script.enabled = false;
			}
		}

		if (citizensHit.Count > 0) {
			// Only the nearest hit takes damage. liveTarget is read before Hit so that a kill can
			// be detected afterwards.
			citizensHit = citizensHit.OrderBy (x => x.Distance).ToList ();

			bool liveTarget = citizensHit [0].Cit.tag == "Target" && !citizensHit [0].Cit.IsDead;
			citizensHit [0].Cit.Hit (citizensHit [0].IsBack, citizensHit [0].IsHeadShot);
			// When the shot kills the last live target, a visible bullet is fired and the ammo
			// decrease waits 0.1 s.
			if (liveTarget && !PlayScreenCtrl.IsThereAnyTargetAlive ()) {
				CreateBullet BulletScript = GameObject.FindGameObjectWithTag ("BulletScript").GetComponent<CreateBullet> ();
				BulletScript.FireBullet (gameObject.transform.position, shootRay.GetPoint (citizensHit [0].Distance), gameObject.transform.rotation);
				timeToCheck = 0.1f;
			}
		}

		Citizen citizen;
		GameObject[] citizens = GameObject.FindGameObjectsWithTag ("Citizen");
		// Every shot, hit or miss, makes all citizens run and all targets escape.
		for (int i = 0; i < citizens.Length; i++) {
			citizen = citizens [i].GetComponent<Citizen> ();
			citizen.RunForestRun ();
		}

		TargetScript target;
		GameObject[] targets = GameObject.FindGameObjectsWithTag ("TargetData");
		for (int i = 0; i < targets.Length; i++) {
			target = targets [i].GetComponent<TargetScript> ();
			target.Escape ();
		}

		Invoke ("DecreaseBullet", timeToCheck);
	}

	void DecreaseBullet ()
	{
		BulletCount--;
	}
}

/// <summary>
/// Per-candidate result gathered by Shoot; Distance orders the hits.
/// </summary>
class HitData
{
	public bool IsBack;
	public bool IsHeadShot;
	public Citizen Cit;
	public float Distance;

	public HitData ()
	{
	}

	public HitData (Citizen cit, bool isBack, float distance, bool isHeadshot)
	{
		Cit = cit;
		IsBack = isBack;
		Distance = distance;
		IsHeadShot = isHeadshot;
	}
}
