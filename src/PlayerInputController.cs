/*
 * Each frame, while our player is on foot, sends the movement axes, jump and fire to the player.
 * It also aims the player and its gun at a point aimDistance along the camera's forward.
 * OnSwitchViewBtn toggles TPS and FPS and does nothing in other camera modes.
 */
using UnityEngine;

/// <summary>
/// Hands the input to our player while it is on foot, and switches the TPS and FPS views.
/// </summary>
public class PlayerInputController : MonoBehaviour {
	public static PlayerInputController instance;
	public float aimDistance = 100;

	void Awake () {
		instance = this;
	}

	void Update () {
		PlayerController player = GameController.instance.ourPlayer;
		if(player == null || CarOrPlayerSwitcher.instance.IsInCar) {
			return;
		}
		// Both axes range from -1 to 1.
		player.moveNormalDir = new Vector2 (Input.GetAxis ("Horizontal"), Input.GetAxis ("Vertical"));
		if(Input.GetButtonDown ("Jump")) {
			player.Jump ();
		}
		Transform cam = GameController.instance.mainCamera.transform;
		// With the camera at (0,10,-20) facing +z and aimDistance 100, the aim point is (0,10,80).
		Vector3 aimPoint = cam.position + cam.forward * aimDistance;
		player.SetTargetAndLookPoint (aimPoint);
		player.SetGunTargetPoint (aimPoint);
		if(Input.GetButtonDown ("Fire1")) {
			player.playerWeaponManager.StartAttack ();
		}
		if(Input.GetButtonUp ("Fire1")) {
			player.playerWeaponManager.StopAttack ();
		}
	}

	public void OnEnterPauseMode() {
		GameController.instance.ourPlayer.moveNormalDir = Vector2.zero;
	}

	public void OnSwitchViewBtn() {
		GameController game = GameController.instance;
		Transform cam = game.mainCamera.transform;
		if(game.cameraMode == CameraMode.TPS) {
			game.cameraMode = CameraMode.FPS;
			game.ourPlayer.OnEnterFpsMode ();
			CursorCrosshair.instance.OnEnterFpsCamMode ();
			// In FPS the camera becomes a child of the player's FPS pivot with zero local offset
			// and rotation, so it moves with the arms.
			cam.SetParent (game.ourPlayer.FPSCameraPosition);
			cam.localPosition = Vector3.zero;
			cam.localRotation = Quaternion.identity;
		} else if(game.cameraMode == CameraMode.FPS) {
			game.cameraMode = CameraMode.TPS;
			game.ourPlayer.OnEnterTpsMode ();
			CursorCrosshair.instance.OnEnterTpsCamMode ();
			// Unparenting keeps the camera's current world position and rotation.
			cam.SetParent (null);
		}
	}
}
