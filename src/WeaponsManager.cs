/*
 * Builds the three weapons on Awake, then restores from PlayerPrefs which were bought, each
 * upgrade's level and the selected weapon. Every saved upgrade level is replayed one by one so the
 * stats match. Buying a weapon or upgrade, or selecting a weapon, updates the objects and saves at
 * once.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponsManager : MonoBehaviour
{
	public static WeaponsManager Instance;

	public List<Weapon> Weapons;
	public Weapon SelectedWeapon;

	void Awake ()
	{
		Instance = this;
		Weapons = new List<Weapon> {
			new Weapon ("M24", 0, Enums.CoinType.Coin, 50, 20, 5, 3f),
			new Weapon ("SVD", 500, Enums.CoinType.Coin, 80, 40, 8, 2.5f),
			new Weapon ("Barrett", 50, Enums.CoinType.Diamond, 150, 60, 5, 3.5f)
		};
		// The first weapon is owned with no saved flag.
		Weapons [0].Purchased = true;
		foreach (Weapon w in Weapons) {
			if (PlayerPrefs.GetInt ("Weapon_" + w.Name, 0) == 1)
				w.Purchased = true;
			// Levels are replayed from the current one up to the saved one, adding each level's
			// gains in turn. A saved Ammo level of 2 on the M24 applies levels 1 and 2, so damage
			// goes 50 + 10 + 10 = 70. A saved level above 3 throws on the missing key.
			foreach (Enums.Upgrade type in w.WeaponUpgrades.Keys)
				while (w.UpgradeLevels [type] < PlayerPrefs.GetInt ("Upgrade_" + w.Name + "_" + type, 0))
					Apply (w, w.WeaponUpgrades [type] [w.UpgradeLevels [type] + 1]);
		}
		// An unknown saved name leaves SelectedWeapon null.
		SelectedWeapon = GetWeaponWithName (PlayerPrefs.GetString ("SelectedWeapon", "M24"));
	}

	public Weapon GetWeaponWithName (string name)
	{
		return Weapons.Find (w => w.Name == name);
	}

	public void WeaponPurchased (string name)
	{
		// An unknown name throws on the null weapon before anything is saved.
		GetWeaponWithName (name).Purchased = true;
		PlayerPrefs.SetInt ("Weapon_" + name, 1);
		PlayerPrefs.Save ();
	}

	public void SelectWeapon (string name)
	{
		SelectedWeapon = GetWeaponWithName (name);
		PlayerPrefs.SetString ("SelectedWeapon", name);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// The saved level is the one Awake replays up to on the next start.
	/// </summary>
	public void UpgradePurchased (WeaponUpgrade upgrade)
	{
		Apply (SelectedWeapon, upgrade);
		PlayerPrefs.SetInt ("Upgrade_" + SelectedWeapon.Name + "_" + upgrade.Type, upgrade.Level);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Gains are added, not assigned, so applying the same upgrade twice counts it twice. The
	/// recorded level is the upgrade's own level.
	/// </summary>
	static void Apply (Weapon w, WeaponUpgrade upgrade)
	{
		w.Damage += upgrade.Damage;
		w.Stability += upgrade.Stability;
		w.ClipSize += upgrade.ClipSize;
		w.ReloadTime += upgrade.ReloadTime;
		w.UpgradeLevels [upgrade.Type] = upgrade.Level;
	}
}

public class Weapon
{
	public string Name;
	public int Price;
	public Enums.CoinType PriceType;
	public bool Purchased;
	public int Damage;
	public int Stability;
	public int ClipSize;
	public float ReloadTime;
	public Dictionary<Enums.Upgrade, int> UpgradeLevels = new Dictionary<Enums.Upgrade, int> ();
	public Dictionary<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> WeaponUpgrades = new Dictionary<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> ();

	public Weapon (string name, int price, Enums.CoinType priceType, int damage, int stability, int clipSize, float reloadTime)
	{
		Name = name;
		Price = price;
		PriceType = priceType;
		Damage = damage;
		Stability = stability;
		ClipSize = clipSize;
		ReloadTime = reloadTime;
		foreach (Enums.Upgrade type in System.Enum.GetValues (typeof (Enums.Upgrade))) {
			UpgradeLevels [type] = 0;
			WeaponUpgrades [type] = new Dictionary<int, WeaponUpgrade> ();
			// Each part has three levels priced 100, 200 and 300. Ammo adds 10 damage; Muzzle,
			// Grip and Scope add 5 stability each; Clip adds 1 to ClipSize; Body adds -0.25 to
			// ReloadTime. Every other gain is 0.
			for (int level = 1; level <= 3; level++)
				WeaponUpgrades [type] [level] = new WeaponUpgrade {
					Type = type,
					Level = level,
					Price = 100 * level,
					Damage = type == Enums.Upgrade.Ammo ? 10 : 0,
					Stability = type == Enums.Upgrade.Muzzle || type == Enums.Upgrade.Grip || type == Enums.Upgrade.Scope ? 5 : 0,
					ClipSize = type == Enums.Upgrade.Clip ? 1 : 0,
					ReloadTime = type == Enums.Upgrade.Body ? -0.25f : 0
				};
		}
	}
}

// The gains are added to the weapon's stats; ReloadTime is negative (a shorter reload).
public class WeaponUpgrade
{
	public Enums.Upgrade Type;
	public int Level;
	public int Price;
	public int Damage;
	public int Stability;
	public int ClipSize;
	public float ReloadTime;
}
