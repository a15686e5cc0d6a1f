/*
 * Converts diamonds into coins. DiamondChanged rewrites the entered amount and the coin preview
 * while the field is edited. Exchange applies both figures to the managers found in Start and then
 * closes the popup.
 */
using UnityEngine;
using UnityEngine.AppAdvisory;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ExchangePopup : MonoBehaviour
{
	public Text DiamondText;
	public Text CoinText;
	public InputField DiamondIF;

	private DiamondManager DiamondMngr;
	private CoinManager CoinMngr;

	void Start ()
	{
		DiamondMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<DiamondManager> ();
		CoinMngr = GameObject.FindGameObjectWithTag ("MainScripts").GetComponent<CoinManager> ();
	}

	public void DisposePopup ()
	{
		Destroy (gameObject);
	}

	public void Exchange ()
	{
		DiamondMngr.Diamond -= int.Parse (DiamondIF.text == string.Empty ? "0" : DiamondIF.text);
		// The coin credit is read from the preview text rather than recomputed. An empty field
		// counts as 0.
		CoinMngr.Coin += int.Parse (CoinText.text == string.Empty ? "0" : CoinText.text);
		DisposePopup ();
	}

	public void DiamondChanged ()
	{
		// Keeps the entry between 0 and the current diamond balance; one diamond gives 20 coins, so
		// 5 diamonds show 100 coins.
		if (int.Parse (DiamondIF.text == string.Empty ? "0" : DiamondIF.text) < 0)
			DiamondIF.text = "0";
		if (int.Parse (DiamondIF.text == string.Empty ? "0" : DiamondIF.text) < DiamondMngr.Diamond) {
			CoinText.text = (int.Parse (DiamondIF.text == string.Empty ? "0" : DiamondIF.text) * 20).ToString ();
		} else {
			// Entries at or above the balance are clamped to the balance. For example, typing 50
			// with 30 diamonds sets the field to 30 and the preview to 600.
			DiamondIF.text = DiamondMngr.Diamond.ToString ();
			CoinText.text = (int.Parse (DiamondIF.text == string.Empty ? "0" : DiamondIF.text) * 20).ToString ();
		}
	}

}
