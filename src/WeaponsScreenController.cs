/*
 * Shows only the selected weapon's model among WeaponModels' children, matched by weapon name. It
 * points the screen camera at a named upgrade part of that model, and two buttons load other
 * scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WeaponsScreenController : MonoBehaviour
{
	public GameObject WeaponModels;
	public Camera ScreenCamera;

	Transform ShownWeapon;

	void Start ()
	{
		UpdateWeaponObj (WeaponsManager.Instance.SelectedWeapon.Name);
	}

	public void UpdateWeaponObj (string name)
	{
		foreach (Weapon weapon in WeaponsManager.Instance.Weapons)
			WeaponModels.transform.Find (weapon.Name).gameObject.SetActive (weapon.Name == name);
		ShownWeapon = WeaponModels.transform.Find (name);
	}

	public void SetCameraTarget (Enums.Upgrade type)
	{
		// ShownWeapon is set by UpdateWeaponObj, so Start must run before this.
		ScreenCamera.transform.LookAt (ShownWeapon.Find (type.ToString ()));
	}

	public void MissionScreenBtnClicked ()
	{
		SceneManager.LoadScene ("MissionScreen");
	}

	public void BackClicked ()
	{
		SceneManager.LoadScene ("MainMenu");
	}
}
