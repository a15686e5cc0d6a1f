/*
 * Runs the upgrade menu for the currently selected weapon. Each part button is enabled only while
 * a next upgrade level exists for that part. Choosing a part selects that upgrade, shows its stats
 * and price, and aims the weapon screen camera at the part. Buying spends coins, records the
 * purchase in WeaponsManager, refreshes the stats and buttons, and hides the buy button. With too
 * few coins the store popup opens instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeMenuControler : MonoBehaviour
{
	public Button MuzzleBtn;
	public Button AmmoBtn;
	public Button GripBtn;
	public Button ScopeBtn;
	public Button BodyBtn;
	public Button ClipBtn;
	public Button BuyBtn;
	public WeaponStatHudController StatController;
	public WeaponsScreenController WeaponScreenController;
	public GameObject StorePopup;
	WeaponsManager WeaponMngr;

	WeaponUpgrade SelectedUpgrade;
	CoinManager CoinMngr;
	void Start () {
		WeaponMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<WeaponsManager> ();
		CoinMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<CoinManager> ();
		CheckAvailableUpdates ();
	}

	void Update () {

	}
	public void ShowUpgradeInfo(int type)
	{
		// Upgrades are keyed first by part, then by level, and the next one is current level + 1:
		// level 2 picks key 3. The int from the button is cast to Enums.Upgrade.
		SelectedUpgrade = WeaponMngr.SelectedWeapon.WeaponUpgrades [(Enums.Upgrade)type] [WeaponMngr.SelectedWeapon.UpgradeLevels [(Enums.Upgrade)type] + 1];
		StatController.ShowUpgradeInfo (SelectedUpgrade);
		BuyBtn.transform.Find ("Text").GetComponent<Text>().text = SelectedUpgrade.Price.ToString ();
		BuyBtn.gameObject.SetActive (true);
		WeaponScreenController.SetCameraTarget ((Enums.Upgrade)type);
	}
	public void BuyUpgrade()
	{
		// SelectedUpgrade is set only by ShowUpgradeInfo, so a part must be chosen before buying.
		if (CoinMngr.Coin >= SelectedUpgrade.Price) {
			CoinMngr.Coin -= SelectedUpgrade.Price;
			WeaponMngr.UpgradePurchased (SelectedUpgrade);
			StatController.ResetWeaponData ();
			// Buttons are re-checked after buying: a part that has reached its last level has no
			// key at current + 1, so its button turns off.
			CheckAvailableUpdates ();
			BuyBtn.gameObject.SetActive (false);
		} else {
			Instantiate(StorePopup);
		}
	}
	public void CheckAvailableUpdates()
	{
		MuzzleBtn.interactable = WeaponMngr.SelectedWeapon.WeaponUpgrades [Enums.Upgrade.Muzzle].ContainsKey (WeaponMngr.SelectedWeapon.UpgradeLevels [Enums.Upgrade.Muzzle] + 1);
		AmmoBtn.interactable = WeaponMngr.SelectedWeapon.WeaponUpgrades [Enums.Upgrade.Ammo].ContainsKey (WeaponMngr.SelectedWeapon.UpgradeLevels [Enums.Upgrade.Ammo] + 1);
		GripBtn.interactable = WeaponMngr.SelectedWeapon.WeaponUpgrades [Enums.Upgrade.Grip].ContainsKey (WeaponMngr.SelectedWeapon.UpgradeLevels [Enums.Upgrade.Grip] + 1);
		ScopeBtn.interactable = WeaponMngr.SelectedWeapon.WeaponUpgrades [Enums.Upgrade.Scope].ContainsKey (WeaponMngr.SelectedWeapon.UpgradeLevels [Enums.Upgrade.Scope] + 1);
		BodyBtn.interactable = WeaponMngr.SelectedWeapon.WeaponUpgrades [Enums.Upgrade.Body].ContainsKey (WeaponMngr.SelectedWeapon.UpgradeLevels [Enums.Upgrade.Body] + 1);
		ClipBtn.interactable = WeaponMngr.SelectedWeapon.WeaponUpgrades [Enums.Upgrade.Clip].ContainsKey (WeaponMngr.SelectedWeapon.UpgradeLevels [Enums.Upgrade.Clip] + 1);
	}
}
