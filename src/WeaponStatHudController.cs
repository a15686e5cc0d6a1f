/*
 * Shows the selected weapon's damage, stability, clip and reload stats, each followed by a given
 * upgrade's gain.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponStatHudController : MonoBehaviour
{
	public Text DamageText;
	public Text StabilityText;
	public Text ClipText;
	public Text ReloadText;

	void Start ()
	{
		ResetWeaponData ();
	}

	public void ResetWeaponData ()
	{
		// An empty upgrade has no gains, so only the plain stats show.
		ShowUpgradeInfo (new WeaponUpgrade ());
	}

	public void ShowUpgradeInfo (WeaponUpgrade upgrade)
	{
		Weapon weapon = WeaponsManager.Instance.SelectedWeapon;
		DamageText.text = Stat (weapon.Damage, upgrade.Damage);
		StabilityText.text = Stat (weapon.Stability, upgrade.Stability);
		ClipText.text = Stat (weapon.ClipSize, upgrade.ClipSize);
		ReloadText.text = Stat (weapon.ReloadTime, upgrade.ReloadTime);
	}

	string Stat (float value, float gain)
	{
		// Gains print with their sign and a zero gain prints nothing: 50 with 10 gives "50 +10",
		// and 3 with -0.25 gives "3 -0.25".
		return value + (gain > 0 ? " +" + gain : gain < 0 ? " " + gain : "");
	}
}
