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
		// Integer division: stability below 20 divides by zero, and values such as 20 to 39 all
		// give the same sway.
		StabilityPos.x = Mathf.Sin (Time.time * 2) / (stabilityFactor / 20);
		StabilityPos.y = Mathf.Sin (Time.time * 1.3f) * 0.5f / (stabilityFactor / 20);
		transform.localRotation = Quaternion.Euler (StabilityPos);
	}
}
