/*
 * Flies one reused bullet object from the shot's origin to its target at Speed units per second,
 * with BulletCam trailing half a unit behind. It tells the play screen when the bullet camera is
 * switched on and when the flight ends.
 */
using UnityEngine;

public class CreateBullet : MonoBehaviour
{
	public GameObject Bullet;
	public float Speed = 40;

	Vector3 Target;
	bool Flying;
	Camera BulletCam;
	PlayScreenController PlayScreenCtrl;

	public void FireBullet (Vector3 from, Vector3 to, Quaternion rotation)
	{
		Target = to;
		Bullet.transform.position = from;
		Bullet.transform.rotation = rotation;
		Bullet.SetActive (true);
		Flying = true;
		BulletCam = GameObject.FindGameObjectWithTag ("BulletCam").GetComponent<Camera> ();
		BulletCam.enabled = true;
		PlayScreenCtrl = GameObject.FindGameObjectWithTag ("PlayScreenController").GetComponent<PlayScreenController> ();
		PlayScreenCtrl.BulletCamActivated ();
	}

	void Update ()
	{
		if (!Flying)
			return;
		Bullet.transform.position = Vector3.MoveTowards (Bullet.transform.position, Target, Speed * Time.deltaTime);
		BulletCam.transform.position = Bullet.transform.position - Bullet.transform.forward * 0.5f;
		BulletCam.transform.rotation = Bullet.transform.rotation;
		// MoveTowards never overshoots, so the bullet lands exactly on Target and this check ends
		// the flight; at Speed 40, a 40-unit shot lasts one second.
		if (Vector3.Distance (Bullet.transform.position, Target) < 0.01f) {
			Flying = false;
			Bullet.SetActive (false);
			PlayScreenCtrl.BulletCamDeactivated ();
		}
	}
}
