/*
 * Each test starts a match through WeaponTests.StartMatch and takes our player out of our car with
 * the enter-car button, which toggles between seating and dropping the player. It then drives
 * input axes, buttons and UI callbacks frame by frame and checks the player's position, animator
 * parameters, HP, camera mode, HUD buttons and weapon state.
 */
using UnityEngine;
using Xunit;

public class PlayerTests {
	// our player got out of our car, which stands at the origin facing +z
	static PlayerController Out () {
		PlayerController player = WeaponTests.StartMatch ().ourPlayer;
		// The player starts seated, so this press drops it out of the car.
		GameWindow.instance.OnEnterCarBtn ();
		return player;
	}

	static bool IsAttack (PlayerController player) {
		return player.characterAnimation.animator.GetBool ("IsAttack");
	}

	[Fact]
	public void InputWalksThePlayerGravityGroundsItAndJumpLiftsIt () {
		PlayerController player = Out ();
		Animator animator = player.characterAnimation.animator;
		// 3 units up; forward is toward the aim point, along +z like the camera
		Input.SetAxis ("Vertical", 1);
		// After a second of forward input gravity holds the player at y 0 and it has walked 4 to 5
		// units along +z. ActionID 1 and RunDir 1 mark the forward run; backward input flips
		// RunDir to -1 within one frame.
		EngineLoop.Run (1);
		Assert.Equal (0, player.transform.position.y);
		Assert.InRange (player.transform.position.z, 4, 5);
		Assert.Equal (1, animator.GetFloat ("ActionID"));
		Assert.Equal (1, animator.GetFloat ("RunDir"));
		Input.SetAxis ("Vertical", -1);
		EngineLoop.Step ();
		Assert.Equal (-1, animator.GetFloat ("RunDir"));
		Input.SetAxis ("Vertical", 0);
		Input.SetButton ("Jump", true);
		// 0.2 s after Jump the player is between 1 and 3 units up, no longer in the run action,
		// and layer 1 plays Jump.
		EngineLoop.Run (0.2f);
		Assert.Equal (0, animator.GetFloat ("ActionID"));
		Assert.InRange (player.transform.position.y, 1, 3);
		Assert.Equal ("Jump", animator.GetCurrentState (1));
	}

	[Fact]
	public void PlayerShootsItsGunFromTheAttackAnimation () {
		PlayerController player = Out ();
		Input.SetButton ("Fire1", true);
		// One frame of Fire1 starts the attack animation and makes exactly one shot. The pistol's
		// temporary ammo then reads 99.
		EngineLoop.Step ();
		Assert.True (IsAttack (player));
		Assert.Equal ("TopLayer.Attack", player.characterAnimation.animator.GetCurrentState ());
		Assert.Single (WeaponTests.Made.all);
		Assert.Equal (99, DataModel.instance.CarGunsTempAmmo["pistol"]);
		Input.SetButton ("Fire1", false);
		EngineLoop.Step ();
		Assert.False (IsAttack (player));
		// facing away from the aim, it turns first and then shoots
		player.transform.rotation = Quaternion.Euler (0, 90, 0);
		Input.SetButton ("Fire1", true);
		EngineLoop.Run (0.3f);
		Assert.True (player.transform.forward.z > 0.99f);
		Assert.True (IsAttack (player));
		Assert.True (player.isNowShooting);
	}

	[Fact]
	public void KilledPlayerDiesCreditsItsKillerAndRespawnsWithFullHP () {
		PlayerController player = Out ();
		// 100 damage with our car's viewID as killer kills the player and adds one frag to our
		// car.
		player.damageReciver.Damage (100, GameController.instance.ourCar.photonView.viewID);
		Assert.True (player.characterAnimation.animator.GetBool ("IsDestructed"));
		Assert.Equal (1, GameController.instance.ourCar.frags);
		Assert.Equal ("x1", GameWindow.instance.fragsWidget.fragsText.text);
		// Respawn falls between 2.28 s and 2.32 s: HP is still 0 at the first check and back to
		// 100 at the second, with the destructed flag cleared and the HUD showing 100.
		EngineLoop.Run (2.28f);
		Assert.Equal (0, player.playerInfo.hitPoints);
		EngineLoop.Run (0.04f);
		Assert.Equal (100, player.playerInfo.hitPoints);
		Assert.False (player.characterAnimation.animator.GetBool ("IsDestructed"));
		Assert.Equal ("100", GameWindow.instance.playerHPText.text);
	}

	[Fact]
	public void EnterCarButtonShowsNearTheCarAndSeatsOrDropsThePlayer () {
		PlayerController player = Out ();
		GameController game = GameController.instance;
		Assert.Null (player.transform.parent);
		// Dropped out, the player stands 3 above the car with no parent, its body shown and the
		// camera in third person.
		Assert.Equal (new Vector3 (0, 3, 0), player.transform.position);
		Assert.True (player.bodyContainer.activeSelf);
		Assert.Equal (CameraMode.TPS, game.cameraMode);
		// At 40 units from the car the HUD offers call-my-car; at 2 units it offers entering
		// instead. Each is checked after 0.6 s.
		player.transform.position = new Vector3 (40, 0, 0);
		EngineLoop.Run (0.6f);
		Assert.False (GameWindow.instance.enterCarBtn.activeSelf);
		Assert.True (GameWindow.instance.callMyCarBtn.activeSelf);
		player.transform.position = new Vector3 (2, 0, 0);
		EngineLoop.Run (0.6f);
		Assert.True (GameWindow.instance.enterCarBtn.activeSelf);
		Assert.False (GameWindow.instance.callMyCarBtn.activeSelf);

		// Near the car the same button seats the player under PlayerPlacePivot and hides its body.
		GameWindow.instance.OnEnterCarBtn ();
		Assert.Same (game.ourCar.PlayerPlacePivot, player.transform.parent);
		Assert.False (player.bodyContainer.activeSelf);
		Assert.Equal (CameraMode.CarMode, game.cameraMode);
	}

	[Fact]
	public void ViewButtonSwitchesTpsAndFps () {
		PlayerController player = Out ();
		GameController game = GameController.instance;
		Transform camera = game.mainCamera.transform;
		CursorCrosshair crosshair = CursorCrosshair.instance;
		// First press: FPS parents the camera to FPSCameraPosition and moves the crosshair to the
		// FPS marker. Second press: back to TPS, with the camera unparented and the crosshair at
		// the TPS marker.
		PlayerInputController.instance.OnSwitchViewBtn ();
		Assert.Equal (CameraMode.FPS, game.cameraMode);
		Assert.Same (player.FPSCameraPosition, camera.parent);
		Assert.Equal (crosshair.fpsCursorPos.anchoredPosition, crosshair.AimSprite.rectTransform.anchoredPosition);
		PlayerInputController.instance.OnSwitchViewBtn ();
		Assert.Equal (CameraMode.TPS, game.cameraMode);
		Assert.Null (camera.parent);
		Assert.Equal (crosshair.tpsCursorPos.anchoredPosition, crosshair.AimSprite.rectTransform.anchoredPosition);
	}

	[Fact]
	public void PauseHidesOurCarAndPlayerAndStopsTheirWeapons () {
		GameController game = WeaponTests.StartMatch ();
		game.ourCar.carWeaponManager.StartAttack ();
		// After half a second of pause our car is hidden and the minigun's temporary ammo still
		// reads 99; resume shows the car again.
		GameWindow.instance.OnPauseBtn ();
		EngineLoop.Run (0.5f);
		Assert.True (game.ourCar.isHidden);
		Assert.Equal (99, DataModel.instance.CarGunsTempAmmo["minigun"]);
		GameWindow.instance.OnResumeBtn ();
		Assert.False (game.ourCar.isHidden);

		GameWindow.instance.OnEnterCarBtn ();
		PlayerController player = game.ourPlayer;
		// Out of the car the player attacks. Pausing hides its body and clears IsAttack after a
		// frame, and resume shows the body again.
		player.playerWeaponManager.StartAttack ();
		Assert.True (IsAttack (player));
		GameWindow.instance.OnPauseBtn ();
		EngineLoop.Step ();
		Assert.False (player.bodyContainer.activeSelf);
		Assert.False (IsAttack (player));
		GameWindow.instance.OnResumeBtn ();
		Assert.True (player.bodyContainer.activeSelf);
	}
}
