/*
 * Store screen that, when left, re-dresses the shop player from the saved selections, dropping any
 * previewed items.
 */
using UnityEngine;

public class PlayerStoreScreen : BaseScreen {


	public void OnBackBtn() {
		ShopController.instance.playerClothingController.WearAllClothing();
		ScreenManager.instance.ShowPreviousScreen();
	}
	public override void Show() {
		base.Show();
		ShopController.instance.UpdateBalance();
	}
}
