/*
 * HUD widget that shows the gun icon and ammo counts. The next and previous buttons step our car's
 * weapon manager by +1 or -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSelectionWidget : MonoBehaviour {
	public static WeaponSelectionWidget instance;
	public Image gunIcon;
	public Text currentAmmoText;
	public Text maxAmmoText;

	void Awake () {
		instance = this;
	}

	public void SetGunIcon(Sprite icon) {
		gunIcon.sprite = icon;
	}

	public void SetCurrentAmmo(int count) {
		currentAmmoText.text = count.ToString ();
	}

	public void SetMaxAmmo(int count) {
		maxAmmoText.text = count.ToString ();
	}

	public void OnNextBtn() {
		// Always steps the car's weapon manager, even while the player is on foot.
		GameController.instance.ourCar.carWeaponManager.SelectNextWeapon (1);
	}

	public void OnPrevBtn() {
		GameController.instance.ourCar.carWeaponManager.SelectNextWeapon (-1);
	}
}
