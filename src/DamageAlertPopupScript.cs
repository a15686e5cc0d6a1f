/*
 * Popup buttons either load the WeaponScreen scene or destroy the popup's own GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DamageAlertPopupScript : MonoBehaviour
{
	public void GoToArsenal ()
	{
		SceneManager.LoadScene ("WeaponScreen");
	}

	public void DisposePopup ()
	{
		Destroy (gameObject);
	}
}
