/*
 * A CarWeaponManager that takes its guns from DataModel's player guns and selects the stored
 * player gun only on the owning client. Attacks go through our PlayerController's shooting rather
 * than the gun directly.
 */
using UnityEngine;

/// <summary>
/// The player's guns, chosen and fired as the car's are.
/// </summary>
public class PlayerWeaponManager : CarWeaponManager {

	protected override void Start() {
		SetBoughtGuns ();

		if(photonView.isMine) {
			SelectGun (StorageController.SelectedPlayerGun);
		}
	}

	public override void SetBoughtGuns() {
		BoughtGuns = DataModel.instance.GetBoughtPlayerGuns ();
	}

	protected override GoodItem GetGunGoodItem(string id) {
		return DataModel.instance.GetPlayerGunById (id);
	}

	protected override void SetGunIcon() {
		// The icon changes only for our own player on foot, so a call while seated leaves the car
		// gun's icon in place.
		if(photonView.isMine && !CarOrPlayerSwitcher.instance.IsInCar) {
			WeaponSelectionWidget.instance.SetGunIcon(currentGunGoodItem.icon);
		}
	}

	public override void StartAttack() {
		GameController.instance.ourPlayer.StartShoot ();
	}

	public override void StopAttack() {
		// Does nothing until a gun has been selected.
		if(curentGun != null) {
			GameController.instance.ourPlayer.OnUnShoot ();
		}
	}

	/// <summary>
	/// The current gun index as a float, the form animator parameters take.
	/// </summary>
	public float WeaponIndexForAnimator {
		get {
			return currentGunIndex;
		}
	}

	/// <summary>
	/// On a crash, shooting stops and the gun is hidden; OnPlayerRespawn shows it again.
	/// </summary>
	public void OnPlayerCrash() {
		StopAttack ();
		curentGun.gameObject.SetActive (false);
	}

	public void OnPlayerRespawn() {
		curentGun.gameObject.SetActive (true);
	}
}
