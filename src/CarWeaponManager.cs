/*
 * Holds the car's bought guns and the one currently mounted. Selecting a gun sends a buffered
 * CreateGunRPC, so every client, late joiners included, replaces the old gun object with the new
 * prefab under gunPivot and tags it with this view's ID. The owner also syncs currentGunIndex and
 * the weapon icon. Attack calls go through the local player's car rather than this component's own
 * view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class CarWeaponManager : Photon.MonoBehaviour {
	public GunController curentGun;
	protected List<GunController> BoughtGuns;

	protected int currentGunIndex;

	private GameObject gun;
	public Transform gunPivot;

	protected GoodItem currentGunGoodItem;

	protected virtual void Start() {
		// When offline the component removes itself, but the rest of Start still runs this frame.
		if(GameController.isOffline) {
			Destroy(this);
		}

		SetBoughtGuns ();

		if(photonView.isMine) {
			SelectGun (StorageController.SelectedCarGun);
		}
	}

	public virtual void SetBoughtGuns() {
		BoughtGuns = DataModel.instance.GetBoughtCarGuns ();
	}

	public virtual void StartAttack() {
		GameController.instance.ourCar.StartShoot ();
	}
	
	public virtual void StopAttack() {
		if(curentGun != null) {
			GameController.instance.ourCar.StopShoot ();
		}
	}

	//buttons
	public void SelectNextWeapon(int sign) {
		print(BoughtGuns.Count);
		// sign steps through BoughtGuns and wraps at both ends, so -1 from index 0 goes to the
		// last gun.
		currentGunIndex+=sign;
		if (currentGunIndex < 0) {
			currentGunIndex = BoughtGuns.Count - 1;
		}
		else if (currentGunIndex > BoughtGuns.Count - 1) {
			currentGunIndex = 0;
		}

		SelectGun (BoughtGuns [currentGunIndex].gunID);
	}

	protected void SelectGun(string gunId) {

		photonView.RPC
			(
				"CreateGunRPC",
				PhotonTargets.AllBuffered,
				gunId
			);
	}

	[PunRPC]
	protected virtual void CreateGunRPC(string gunId) {
		currentGunGoodItem = GetGunGoodItem (gunId);

		if(photonView.isMine) {
			// The index comes from matching the prefab's GunController in BoughtGuns, and is -1 if
			// it is absent.
			currentGunIndex = Array.IndexOf(BoughtGuns.ToArray(), currentGunGoodItem.prefab.GetComponent<GunController> ());
		}

		if(gun) {
			Destroy(gun);
		}
		
		gun = (GameObject)Instantiate(currentGunGoodItem.prefab, gunPivot.position, gunPivot.rotation);
		gun.transform.SetParent(gunPivot);
		gun.transform.localScale = new Vector3(1,1,1);
		
		curentGun = gun.GetComponent<GunController>();
		curentGun.parentViewID = photonView.viewID;

		SetGunIcon ();
	}

	protected virtual void SetGunIcon() {
		if(photonView.isMine && CarOrPlayerSwitcher.instance.IsInCar) {
			WeaponSelectionWidget.instance.SetGunIcon(currentGunGoodItem.icon);
		}
	}

	protected virtual GoodItem GetGunGoodItem(string id) {
		return DataModel.instance.GetCarGunById (id);
	}

	public virtual void UpdateGunUI() {
		if(curentGun == null) {
			return;
		}
		WeaponSelectionWidget.instance.SetCurrentAmmo(curentGun.currentAmmoCount);
		WeaponSelectionWidget.instance.SetMaxAmmo (curentGun.maxAmmoCount);
		WeaponSelectionWidget.instance.SetGunIcon (currentGunGoodItem.icon);
	}

	public bool OnFindAmmo(BulletType bulletType) {
		curentGun.OnFindAmmo ();
		return true;
	}

	/// <summary>
	/// Refills from DataModel.CarGunsTempAmmo, keyed by gunID.
	/// </summary>
	public void ResetCurrentGunAmmoCount () {
		curentGun.currentAmmoCount = DataModel.instance.CarGunsTempAmmo [curentGun.gunID];
	}
}
