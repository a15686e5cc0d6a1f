using UnityEngine;

public class WeaponStability : MonoBehaviour
{

	int stabilityFactor;

	Vector3 StabilityPos = new Vector3();

	void Start ()
	{
		stabilityFactor = WeaponsManager.Instance.SelectedWeapon.Stability;
	}

	void Update ()
	{
		// Sway shrinks in proportion to stability, from its base at 20.
		StabilityPos.x = Mathf.Sin (Time.time * 2) / (stabilityFactor / 20f);
		StabilityPos.y = Mathf.Sin (Time.time * 1.3f) * 0.5f / (stabilityFactor / 20f);
		transform.localRotation = Quaternion.Euler (StabilityPos);
	}
}
