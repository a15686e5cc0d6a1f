/*
 * Runs the weapon list. Picking a weapon by name shows its model and sets up the buy or select
 * button. Buying spends coins or diamonds according to the weapon's price type before
 * WeaponsManager records the purchase. Buy and select both act on the weapon last picked in
 * WeaponSelected.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponListController : MonoBehaviour
{
	public Button BuyBtn;
	public Button SelectBtn;
	public WeaponsScreenController WeaponScrnCtrl;
	WeaponsManager WeaponsMngr;
	Weapon selected;
	CoinManager CoinMngr;
    DiamondManager DiamondMngr;
	public GameObject StorePopup;
	void Start()
	{
		WeaponsMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<WeaponsManager> ();
		CoinMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<CoinManager> ();
        DiamondMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<DiamondManager>();
	}
	void Update()
	{
		
	}
	public void WeaponSelected(string name)
	{
		selected = WeaponsMngr.GetWeaponWithName (name);
		if (selected != null) {
			WeaponScrnCtrl.UpdateWeaponObj(name);
			// Owned weapons offer Select only when they are not already the selected weapon.
			// Unowned weapons show their price on Buy.
			if (selected.Purchased) {
				BuyBtn.gameObject.SetActive (false);
				SelectBtn.gameObject.SetActive (selected.Name != WeaponsMngr.SelectedWeapon.Name);
			} else {
				BuyBtn.transform.Find ("Text").GetComponent<Text>().text = selected.Price.ToString ();
				BuyBtn.gameObject.SetActive (true);
				SelectBtn.gameObject.SetActive (false);
			}
		} else {
			// A name that matches no weapon hides both buttons.
			BuyBtn.gameObject.SetActive (false);
			SelectBtn.gameObject.SetActive (false);
		}       
	}
	public void BuySelectedWeapon()
	{
		// The price is checked only against the currency named by PriceType, so a Coin weapon
		// never draws on diamonds. Short funds open the store popup.
		if ((selected.PriceType == Enums.CoinType.Coin && CoinMngr.Coin >= selected.Price) || (selected.PriceType == Enums.CoinType.Diamond && DiamondMngr.Diamond >= selected.Price) ) 
		{
            if (selected.PriceType == Enums.CoinType.Coin)
            {
                CoinMngr.Coin -= selected.Price;
            }else
            {
                DiamondMngr.Diamond -= selected.Price;
            }			
			WeaponsMngr.WeaponPurchased (selected.Name);
			// After buying, Select stays hidden until the weapon is picked again.
			BuyBtn.gameObject.SetActive (false);
		} else {
			Instantiate(StorePopup);
		}
	}
	public void ChangeWeapon()
	{
		WeaponsMngr.SelectWeapon (selected.Name);
		SelectBtn.gameObject.SetActive (false);
	}
}
