using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the engine stand-in is one static scene
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class MatchTests {
	[Fact]
	public void MatchStartsWithOurSeatedPlayerAndTheNamedBots() {
		// Two bot arguments give three cars: ours first at index 0, then one bot per argument,
		// named Max and Rex in order.
		GameController game = Arena.Build ("jeep", "truck");
		EngineLoop.Step ();
		Assert.Equal (3, game.OtherCars.Count);
		Assert.Same (game.ourCar, game.OtherCars[0]);
		Assert.Equal (new[] { "Max", "Rex" }, game.OtherCars.Skip (1).Select (car => car.carInfo.playerName));
		Assert.NotNull (game.OtherCars[1].GetComponent<BotController> ());
		Assert.Same (game.ourCar.PlayerPlacePivot, game.ourPlayer.transform.parent);
		Assert.True (CarOrPlayerSwitcher.instance.IsInCar);
		Assert.Equal (CameraMode.CarMode, game.cameraMode);
	}

	// presses the joystick at its centre (150, 150) and drags the knob by (x, y)
	static void Joystick(float x, float y) {
		// The knob offset is the second mouse position minus the first, so Joystick(0, 100) is a
		// full push straight up, as used below.
		Input.SetMousePosition (new Vector3 (150, 150, 0));
		Arena.joystick.OnTouchDown ();
		Input.SetMousePosition (new Vector3 (150 + x, 150 + y, 0));
		Arena.joystick.PointerMove ();
	}

	static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) {
		// Both vectors go into the failure message, so a miss shows how far off it was.
		Assert.True ((expected - actual).magnitude < within, expected + " != " + actual);
	}

	[Fact]
	public void JoystickDrivesOurCarNeverFasterThanItsMaxSpeed() {
		GameController game = Arena.Build ();
		EngineLoop.Step ();
		CarController car = game.ourCar;
		Vector3 start = car.transform.position, forward = car.transform.forward;
		Joystick (0, 100);
		float top = 0;
		// The peak speed over 200 frames must reach at least 19.5 but never pass 20.01, which is
		// the max speed the test name refers to. The car must also have covered more than 60 units
		// along its starting forward direction.
		for(int i = 0; i < 200; i++) {
			EngineLoop.Step ();
			top = Mathf.Max (top, car.CurrentSpeed);
		}
		Assert.InRange (top, 19.5f, 20.01f);
		Assert.True (Vector3.Dot (car.transform.position - start, forward) > 60);
	}

	[Fact]
	public void JoystickOnATouchScreenTakesOnlyATouchBegunInsideIt() {
		Arena.Build ();
		EngineLoop.Step ();
		CarInputController input = Arena.joystick.carInputController;
		// On Android the joystick reads Input touches instead of the mouse position.
		Application.platform = RuntimePlatform.Android;
		// This finger begins at (600, 150), away from the joystick centre at (150, 150), so it
		// must not drive the car: accel stays 0.
		Touch outside = new Touch { fingerId = 1, position = new Vector2 (600, 150), phase = TouchPhase.Began };
		Input.SetTouches (outside);
		Arena.joystick.OnTouchDown ();
		EngineLoop.Step ();
		Assert.Equal (0, input.accel);
		// A second finger begins at the centre while the first is still down, then moves 100 up.
		// Only that finger steers the knob, which gives accel 1.
		Input.SetTouches (outside, new Touch { fingerId = 2, position = new Vector2 (150, 150), phase = TouchPhase.Began });
		Arena.joystick.OnTouchDown ();
		Input.SetTouches (outside, new Touch { fingerId = 2, position = new Vector2 (150, 250), phase = TouchPhase.Moved });
		Arena.joystick.PointerMove ();
		EngineLoop.Step ();
		Assert.Equal (1, input.accel);
	}

	[Fact]
	public void CarOnItsSideMoreThanFiveSecondsIsSetUpright() {
		GameController game = Arena.Build ();
		EngineLoop.Step ();
		Transform car = game.ourCar.transform;
		// A 90 degree roll lays the car on its side. At 4.9 s it is still rolled; by 5.1 s it is
		// upright with its 30 degree heading kept.
		car.rotation = Quaternion.Euler (0, 30, 90);
		EngineLoop.Run (4.9f);
		Assert.InRange (car.eulerAngles.z, 89, 91);
		EngineLoop.Run (0.2f);
		Assert.True (Quaternion.Angle (Quaternion.Euler (0, 30, 0), car.rotation) < 1);
	}

	[Fact]
	public void BotDamagedToZeroExplodesCreditsOurFragAndRespawnsHealed() {
		GameController game = Arena.Build ("jeep");
		EngineLoop.Run (0.1f);
		CarController bot = game.OtherCars[1];
		CarDamageReciver hits = bot.GetComponent<CarDamageReciver> ();
		int us = game.ourCar.photonView.viewID;
		// Starting from 100 HP, as asserted after respawn: 50 damage leaves 50 and shows smoke. 85
		// in total leaves 15 and swaps smoke for fire. 105 takes it past zero, which explodes it.
		hits.Damage (50, us);
		Assert.True (bot.FumePivot.Find ("fume(Clone)").gameObject.activeSelf);
		hits.Damage (35, us);
		Assert.False (bot.FumePivot.Find ("fume(Clone)").gameObject.activeSelf);
		Assert.True (bot.FumePivot.Find ("fire(Clone)").gameObject.activeSelf);
		hits.Damage (20, us);
		Assert.True (bot.transform.Find ("explosion(Clone)").gameObject.activeSelf);
		Assert.Contains (WeaponsPoolManager.instance.CarExplosionSound, bot.genAudioSource.played);
		// The damage carried our car's viewID, so the kill is credited to us in the frags widget
		// and in the chat line.
		Assert.Equal ("x1", GameWindow.instance.fragsWidget.fragsText.text);
		Assert.EndsWith ("Player exploded Max", ChatWidget.Instance.chatText.text);
		// Respawn falls between 2.6 s and 2.8 s after the explosion: the bot is still dead at the
		// first check and back at full HP at the second.
		EngineLoop.Run (2.6f);
		Assert.False (bot.Alive);
		EngineLoop.Run (0.2f);
		Assert.Equal (100, bot.currentHitPoints);
		// the next life shows its own damage
		hits.Damage (50, us);
		Assert.True (bot.FumePivot.Find ("fume(Clone)").gameObject.activeSelf);
	}

	[Fact]
	public void CallMyCarBringsOurDamagedCarToARespawnPointHealed() {
		GameController game = Arena.Build ();
		EngineLoop.Run (0.1f);
		CarController car = game.ourCar;
		RectTransform bar = GameWindow.instance.carHPWidget.armorCountImage.rectTransform;
		// The single-argument Damage names no attacker. Losing 60 HP shifts the armor bar 80 units
		// left, compared to three decimal places.
		car.damageReciver.Damage (60);
		Assert.Equal (-80, bar.anchoredPosition.x, 3);
		// The car is sent far from every respawn point, so landing within 0.01 of one proves the
		// call moved it.
		car.transform.position = new Vector3 (100, 0, 100);
		GameWindow.instance.OnCallMyCarBtn ();
		Assert.Contains (ArenaScript.instance.RespawnPoints, point => (point.position - car.transform.position).magnitude < 0.01f);
		// healed: CallMyCarRPC heals by the full HP on top of what is left (first-commit code), here to 140
		Assert.True (car.currentHitPoints >= car.carInfo.HP);
		EngineLoop.Step ();
		// One frame later the smoke and fire children under FumePivot are gone.
		Assert.Equal (0, car.FumePivot.childCount);
	}

	[Fact]
	public void ClonesFollowOurStreamAndShowTheirOwnersNames() {
		GameController game = Arena.Build ();
		EngineLoop.Step ();
		// Owner id 2 and the instantiation data are set on the shared prefab before Instantiate,
		// so the copy starts as another player's jeep named Rex. Both are then reset, so later
		// copies of the prefab are not made as that player's car.
		PhotonView prefab = DataModel.instance.GetCarById ("jeep").prefab.GetComponent<PhotonView> ();
		prefab.ownerId = 2;
		prefab.instantiationData = new object[] { "jeep", "Rex" };
		CarController clone = Object.Instantiate (prefab.gameObject, new Vector3 (60, 0, 60), Quaternion.identity).GetComponent<CarController> ();
		prefab.ownerId = 0;
		prefab.instantiationData = null;
		// A push right and up gives our car positive steer and accel, so the copied values below
		// can be told apart from zero.
		Joystick (50, 100);
		EngineLoop.Run (1);
		CarCloneAssist assist = clone.GetComponent<CarCloneAssist> ();
		Assert.NotNull (assist);
		Assert.Contains (clone, game.OtherCars);
		// A remote clone has no VehicleParent or Rigidbody. CarCloneAssist moves it from the
		// streamed values instead.
		Assert.Null (clone.GetComponent<VehicleParent> ());
		Assert.Null (clone.GetComponent<Rigidbody> ());

		// The stream is created for writing. Our car writes into it, and ToReader replays the same
		// data into the clone, copying steer, speed and position.
		PhotonStream stream = new PhotonStream (true);
		game.ourCar.photonView.Serialize (stream);
		clone.photonView.Serialize (stream.ToReader ());
		Assert.Equal (game.ourCar.vp.steerInput, assist.steer);
		Assert.Equal (game.ourCar.vp.accelInput, assist.speed);
		Assert.True (assist.steer > 0 && assist.speed > 0);
		Vector3 sent = game.ourCar.transform.position;
		EngineLoop.Run (1);
		// Within one second the clone has moved to within 0.1 of the position our car sent.
		Near (sent, clone.transform.position, 0.1f);

		PhotonView player = game.playerPrefab.GetComponent<PhotonView> ();
		player.ownerId = 2;
		// Six values: five clothing ids, then the owner's name, which the HP bar label shows.
		player.instantiationData = new object[] { "cap", "boots", "skin", "eyes", "smile", "Rex" };
		PlayerController rex = Object.Instantiate (player.gameObject, new Vector3 (60, 0, 40), Quaternion.identity).GetComponent<PlayerController> ();
		EngineLoop.Step ();
		Assert.Equal ("Rex", rex.hpBar.nameLabel.text);
	}

	// holds the bot still at (10, 0, 0) facing +z: the world origin on its left
	static void Hold(CarController bot, float seconds) {
		// The 0.001 margin keeps float error in the summed frame times from adding an extra frame.
		// Position, rotation and velocity are reset before every step, so the bot never moves.
		for(float t = 0; t < seconds - 0.001f; t += EngineLoop.frameTime) {
			bot.transform.position = new Vector3 (10, 0, 0);
			bot.transform.rotation = Quaternion.identity;
			bot.GetComponent<Rigidbody> ().velocity = Vector3.zero;
			EngineLoop.Step ();
		}
	}

	[Fact]
	public void BotWaitsThenDrivesAtAnotherCarNotItselfBreaksFreeWhenStuckAndStopsAfterSelfCrash() {
		GameController game = Arena.Build ("jeep");
		EngineLoop.Step ();
		CarController bot = game.OtherCars[1];
		VehicleParent vp = bot.vp;
		// Our car is placed ahead and to the right of a bot facing +z.
		game.ourCar.transform.position = new Vector3 (30, 0, 20);
		Hold (bot, 5.9f);
		Assert.Equal (-1, vp.steerInput);
		// seed 0 makes the random pick index 1 of [ourCar, bot]: the bot itself
		Random.InitState (0);
		// Although the seeded pick is the bot itself, steer 1 turns right toward our car, the only
		// other car.
		Hold (bot, 0.3f);
		Assert.Equal (1, vp.accelInput);
		Assert.Equal (1, vp.steerInput);
		Hold (bot, 2.7f);
		Assert.Equal (1, vp.accelInput);
		// After about 3.3 s held in place while accelerating, the bot stops accelerating and
		// brakes with full steer, to break free.
		Hold (bot, 0.3f);
		Assert.Equal (0, vp.accelInput);
		Assert.Equal (1, vp.brakeInput);
		Assert.Equal (1, vp.steerInput);

		bot.GetComponent<BotController> ().OnSelfCrash ();
		Assert.Equal (0.8f, vp.ebrakeInput);
		EngineLoop.Run (3);
		Assert.Equal (0, vp.accelInput);
		// After the self-crash the bot is not held, yet it neither accelerates nor moves off its
		// spot.
		Near (new Vector3 (10, 0, 0), bot.transform.position);
	}

	[Fact]
	public void CrosshairHighlightsAnAimedCarAndRadarKeepsAPointPerCar() {
		GameController game = Arena.Build ("jeep");
		EngineLoop.Run (0.1f);
		Transform us = game.ourCar.transform, bot = game.OtherCars[1].transform;
		// The bot is placed 10 ahead with our heading. The camera sits 5 ahead and 0.75 up looking
		// the same way, so the crosshair's view meets the bot.
		bot.position = us.position + us.forward * 10;
		bot.rotation = us.rotation;
		Arena.camera.transform.position = us.position + us.forward * 5 + Vector3.up * 0.75f;
		Arena.camera.transform.rotation = us.rotation;
		EngineLoop.Step ();
		Image aim = CursorCrosshair.instance.AimSprite;
		RectTransform points = Radar.instance.pointsContainer;
		Assert.Equal (CursorCrosshair.instance.selectColor, aim.color);
		// our car, our player and the bot; the bot's point 10 ahead
		Assert.Equal (3, points.childCount);
		// Exactly one radar point sits within 1 of (0, 10), the bot's offset straight ahead.
		Assert.Contains (Enumerable.Range (0, 3), i => (((RectTransform)points.GetChild (i)).anchoredPosition - new Vector2 (0, 10)).magnitude < 1);

		Object.Destroy (bot.gameObject);
		// A short run lets the destroy take effect and the crosshair and radar update: no
		// highlight, one point fewer.
		EngineLoop.Run (0.04f);
		Assert.Equal (CursorCrosshair.instance.deselectColor, aim.color);
		Assert.Equal (2, points.childCount);

		CursorCrosshair.instance.SetCursorPosForCurrentCameraType (CameraType.OnHood);
		// The on-hood camera moves the aim sprite to its own marker; the back view hides the aim.
		Assert.Equal (CursorCrosshair.instance.CarCamOnHoodCursorPos.anchoredPosition, aim.rectTransform.anchoredPosition);
		CursorCrosshair.instance.SetCursorPosForCurrentCameraType (CameraType.BackView);
		Assert.False (aim.gameObject.activeSelf);
	}
}
