/*
 * Shop singleton that holds the clothing controller and writes the saved StorageController balance
 * into its label on UpdateBalance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour {
	public static ShopController instance;
	public PlayerClothingController playerClothingController;
	public Text balanceLabel;

	void Awake () {
		instance = this;
	}

	public void UpdateBalance() {
		balanceLabel.text = StorageController.Balance.ToString ();
	}
}
