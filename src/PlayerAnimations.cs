/*
 * Moves the weapon model between its rest pose and a reload pose. Start records the weapon's local
 * pose as the rest pose and offsets it to get the reload pose. Update eases toward whichever pose
 * TweenToReloadPos selects. Reload sets that flag and clears it again after the selected weapon's
 * ReloadTime.
 */
using UnityEngine;

public class PlayerAnimations : MonoBehaviour
{
	GameObject Weapon;

	WeaponsManager WeaponsMngr;

	Vector3 DefaultPos;
	Vector3 DefaultRot;

	float CameraMoveSmooth = 8f;

	bool TweenToReloadPos;
	Vector3 ReloadPos;
	Vector3 ReloadRot;

	void Start ()
	{
		WeaponsMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<WeaponsManager> ();

		Weapon = GameObject.FindGameObjectWithTag ("Weapon");
		
		DefaultPos = Weapon.transform.localPosition;
		DefaultRot = Weapon.transform.localRotation.eulerAngles;

		ReloadPos = new Vector3 (DefaultPos.x + 0.04f, DefaultPos.y, DefaultPos.z - 0.42f);
		ReloadRot = new Vector3 (DefaultRot.x + 6.7f, DefaultRot.y - 28f, DefaultRot.z + 345);
	}

	void Update ()
	{
		if (TweenToReloadPos) {
			// Lerping by deltaTime * 8 closes a fixed share of the remaining gap each frame, about
			// 13% at 60 fps. The motion therefore slows as it nears the pose and does not
			// overshoot.
			Weapon.transform.localRotation = Quaternion.Lerp (Weapon.transform.localRotation, Quaternion.Euler (ReloadRot), Time.deltaTime * CameraMoveSmooth);
			Weapon.transform.localPosition = Vector3.Lerp (Weapon.transform.localPosition, ReloadPos, Time.deltaTime * CameraMoveSmooth);
		} else {
			Weapon.transform.localRotation = Quaternion.Lerp (Weapon.transform.localRotation, Quaternion.Euler (DefaultRot), Time.deltaTime * CameraMoveSmooth);
			Weapon.transform.localPosition = Vector3.Lerp (Weapon.transform.localPosition, DefaultPos, Time.deltaTime * CameraMoveSmooth);
		}
	}

	public void Reload ()
	{
		TweenToReloadPos = true;
		// ToNormal is called by name through Invoke, so renaming it would silently stop the return
		// to rest.
		Invoke ("ToNormal", WeaponsMngr.SelectedWeapon.ReloadTime);
	}

	public void ToNormal ()
	{
		TweenToReloadPos = false;
	}
}
