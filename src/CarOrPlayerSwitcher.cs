/*
 * Moves our player between driving and walking by calling into both the player and our car and
 * setting their isInCar and isPlayerIn flags, the camera mode and the crosshair mode.
 * GameController.instance must already hold ourPlayer and ourCar.
 */
using UnityEngine;

/// <summary>
/// Seats our player in our car and lets it out again.
/// </summary>
public class CarOrPlayerSwitcher : MonoBehaviour {
	public static CarOrPlayerSwitcher instance;

	void Awake () {
		instance = this;
	}

	public bool IsInCar {
		get {
			return GameController.instance.ourPlayer.isInCar;
		}
	}

	public void GetInCar() {
		GameController game = GameController.instance;
		game.ourPlayer.EnterCar ();
		game.ourCar.OnPlayerSitMe ();
		game.ourCar.isPlayerIn = true;
		game.ourPlayer.isInCar = true;
		game.cameraMode = CameraMode.CarMode;
		CursorCrosshair.instance.OnEnterCarMode ();
		game.ourCar.carWeaponManager.UpdateGunUI ();
	}

	public void GetOutOfCar() {
		GameController game = GameController.instance;
		// The car's attack stops while the player is still seated.
		game.ourCar.carWeaponManager.StopAttack ();
		game.ourPlayer.OutFromCar ();
		game.ourCar.OnPlayerLeaveMe ();
		game.ourCar.isPlayerIn = false;
		game.ourPlayer.isInCar = false;
		game.cameraMode = CameraMode.TPS;
		CursorCrosshair.instance.OnEnterTpsCamMode ();
		// The gun UI is refreshed after isInCar becomes false, because
		// PlayerWeaponManager.SetGunIcon only updates while the player is on foot.
		game.ourPlayer.playerWeaponManager.UpdateGunUI ();
	}
}
