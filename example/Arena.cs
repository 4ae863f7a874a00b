/*
 * Builds the arena scene in code under one root that stays inactive until everything is wired:
 * camera, DataModel with its goods, weapon pools, ArenaScript spawn points, HUD canvas and
 * GameController. Build runs BuildGoods, BuildPools, BuildHUD and BuildPlayer in that order.
 * Prefab, Child and UI create the objects the other methods assemble. Because the engine delays
 * Awake on an inactive hierarchy, components such as DataModel read their fields only after they
 * are filled. The static fields keep references from the latest Build for other code to reach.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds from code what the arena scene holds, as the engine would load it: the goods and their
/// prefabs, the pools, the HUD, the input controllers and the GameController.
/// </summary>
public static class Arena {
	/// <summary>
	/// Set by each Build to the GameController it adds; a second Build replaces it.
	/// </summary>
	public static GameController game;
	/// <summary>
	/// The scene camera from the latest Build, also passed to the GameController as mainCamera.
	/// </summary>
	public static Camera camera;
	/// <summary>
	/// Assigned in BuildHUD, so it stays null until Build has run.
	/// </summary>
	public static JoystickController joystick;

	/// <summary>
	/// Every template object in this file (cars, guns, bullets, pool effects, the player) starts
	/// here, named after its id.
	/// </summary>
	public static GameObject Prefab(string name) {
		GameObject go = new GameObject (name);
		go.MakePrefab ();
		return go;
	}

	/// <summary>
	/// The offsets are local, so they are measured from the parent's position: a "hud" child at y
	/// 2.5 sits 2.5 units above its car.
	/// </summary>
	public static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent.transform);
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	/// <summary>
	/// The RectTransform is added first, so asking for T = RectTransform returns that same
	/// component instead of adding a second one; any other T is added next to it.
	/// </summary>
	public static T UI<T>(GameObject parent, string name, float x = 0, float y = 0) where T : Component {
		GameObject go = Child (parent, name);
		go.AddComponent<RectTransform> ().anchoredPosition = new Vector2 (x, y);
		return go.GetComponent<T> () ?? go.AddComponent<T> ();
	}

	/// <summary>
	/// The id also serves as the display name, and each good gets an empty Sprite as its icon.
	/// </summary>
	public static GoodItem Good(string id, GameObject prefab) {
		return new GoodItem { id = id, name = id, prefab = prefab, icon = new Sprite () };
	}

	/// <summary>
	/// The clip carries only a name, which is enough to tell sounds apart.
	/// </summary>
	static AudioClip Clip(string name) {
		return new AudioClip { name = name };
	}

	/// <summary>
	/// The arena with our stored car and a bot for each car id in the line-up; the match starts
	/// with the first frame.
	/// </summary>
	public static GameController Build(params string[] botCarIds) {
		// Static match settings are reset and filled before any component exists, so every
		// component created below sees this match's settings.
		EngineLoop.Reset ();
		GameController.isOffline = false;
		// PlayerNames gets one slot per bot car id and is filled below, once the bot names exist.
		GameController.gameConfigData = new GameConfigData { CarIDs = botCarIds, PlayerNames = new string[botCarIds.Length] };
		GameObject scene = new GameObject ("arena");
		// Components added from here on get no Awake until the root is activated at the end, once
		// every field they read is set.
		scene.SetActive (false);

		// With the scene root at the origin, the camera sits 10 up and 20 back, and the MainCamera
		// tag lets Camera.main find it.
		GameObject cam = Child (scene, "camera", 0, 10, -20);
		cam.tag = "MainCamera";
		camera = cam.AddComponent<Camera> ();

		DataModel data = Child (scene, "data").AddComponent<DataModel> ();
		BuildGoods (data);
		// Bot i takes BotNames[i] directly, so there can be at most three bot car ids, and the
		// names stay marked free for GetFreeRandomBotName.
		for(int i = 0; i < botCarIds.Length; i++) {
			GameController.gameConfigData.PlayerNames[i] = data.BotNames[i].name;
		}
		BuildPools (Child (scene, "pools").AddComponent<WeaponsPoolManager> ());

		ArenaScript arena = Child (scene, "arena").AddComponent<ArenaScript> ();
		// around the middle of the arena, facing it
		arena.RespawnPoints = new Transform[4];
		// Rotation is set before position because position uses the new forward. For i = 1 the yaw
		// is 90, forward is (1,0,0) and the point lands at (-40,0,0) facing +x. The four points
		// form a 40-unit ring.
		for(int i = 0; i < 4; i++) {
			arena.RespawnPoints[i] = Child (scene, "respawn").transform;
			arena.RespawnPoints[i].rotation = Quaternion.Euler (0, i * 90, 0);
			arena.RespawnPoints[i].position = arena.RespawnPoints[i].forward * -40;
		}
		// Only one player spawn exists, so GetRandomPlayerRespawnPoint always returns the point at
		// (10,0,20).
		arena.PlayerRespawnPoints = new Transform[] { Child (scene, "playerRespawn", 10, 0, 20).transform };
		// Out-of-play parking spot 100 units below the floor.
		arena.posForHiddenCar = Child (scene, "hiddenCar", 0, -100, 0).transform;

		BuildHUD (UI<Canvas> (scene, "canvas"));

		// The GameController is added last, after the pools, data and HUD. Its camera and player
		// prefab are set before activation, so its Awake and Start see them.
		game = Child (scene, "game").AddComponent<GameController> ();
		game.mainCamera = camera;
		game.playerPrefab = BuildPlayer ();
		// Activation is what finally runs Awake across the whole scene.
		scene.SetActive (true);
		return game;
	}

	/// <summary>
	/// The first entry of each list is what the StorageController getters fall back to, so the
	/// jeep, minigun, pistol and so on are the defaults.
	/// </summary>
	public static void BuildGoods(DataModel data) {
		data.Cars = new GoodItem[] { Good ("jeep", BuildCar ("jeep", 20)), Good ("truck", BuildCar ("truck", 15)) };
		// The minigun is looped with three muzzles, and its shoot state pushes a bullet every 0.1
		// s. The cannon fires single shots from one muzzle every 0.5 s.
		data.CarGuns = new GoodItem[] {
			Good ("minigun", BuildGun<GunController> ("minigun", ShootType.Queue, true, 3, 0.1f)),
			Good ("cannon", BuildGun<GunController> ("cannon", ShootType.Single, false, 1, 0.5f))
		};
		// The pistol's clip is 0, so it gets no animator of its own; the player's TopLayer.Attack
		// state fires it.
		data.PlayerGuns = new GoodItem[] { Good ("pistol", BuildGun<PlayerGunController> ("pistol", ShootType.Single, false, 1, 0)) };
		// Tyre ids are WheelType names, so GetWheelById can look them up with a WheelType's
		// ToString.
		data.Tyres = new GoodItem[] { Good (WheelType.Standard.ToString (), Prefab ("tyre")), Good (WheelType.Offroad.ToString (), Prefab ("tyre")) };
		GameObject skin = Prefab ("skin");
		Skin skinFlags = skin.AddComponent<Skin> ();
		// This one skin allows every accessory slot.
		skinFlags.canWearEyes = skinFlags.canWearSmile = skinFlags.canWearHat = true;
		skinFlags.texture = new Texture ();
		data.Skins = new GoodItem[] { Good ("skin", skin) };
		data.Hats = new GoodItem[] { Good ("cap", Prefab ("cap")) };
		data.Shoes = new GoodItem[] { Good ("boots", Prefab ("boots")) };
		data.Eyes = new GoodItem[] { Good ("eyes", Prefab ("eyes")) };
		data.Smiles = new GoodItem[] { Good ("smile", Prefab ("smile")) };
		// Three names, all free at the start; Build copies them in this order to bots 0 to 2.
		data.BotNames = new BotName[] { new BotName { name = "Max", isFree = true }, new BotName { name = "Rex", isFree = true }, new BotName { name = "Zed", isFree = true } };
	}

	/// <summary>
	/// The box is centred 0.75 up with height 1.5, so its bottom rests at y 0 (0.75 - 1.5 / 2).
	/// Every car gets 100 HP and its own top speed.
	/// </summary>
	static GameObject BuildCar(string id, float maxSpeed) {
		GameObject car = Prefab (id);
		car.tag = "Car";
		car.AddComponent<PhotonView> ();
		car.AddComponent<Rigidbody> ();
		VehicleParent vp = car.AddComponent<VehicleParent> ();
		BoxCollider box = car.AddComponent<BoxCollider> ();
		box.center = new Vector3 (0, 0.75f, 0);
		box.size = new Vector3 (2, 1.5f, 4);
		AudioSource audio = car.AddComponent<AudioSource> ();
		CarController cc = car.AddComponent<CarController> ();
		car.AddComponent<CarDamageReciver> ();
		cc.carWeaponManager = car.AddComponent<CarWeaponManager> ();
		car.AddComponent<SmoothMove> ();
		cc.carInfo = new CarInfo { id = id, name = id, maxSpeed = maxSpeed, HP = 100 };
		cc.vp = vp;
		cc.genAudioSource = audio;
		cc.HudPivot = Child (car, "hud", 0, 2.5f).transform;
		cc.FumePivot = Child (car, "fume", 0, 1, 1.5f).transform;
		cc.PlayerPlacePivot = Child (car, "seat", 0, 0.5f).transform;
		cc.CloneCarWheelPivot = Child (car, "cloneWheel", 0, 0.4f).transform;
		cc.carWeaponManager.gunPivot = Child (car, "gunPivot", 0, 1, 1).transform;
		// Front axle at z 1.4 and rear at -1.4, inside the box's 4-unit length.
		cc.FrontWheelPivots = BuildWheels (car, 1.4f);
		cc.BackWheelPivots = BuildWheels (car, -1.4f);
		return car;
	}

	/// <summary>
	/// Creates two pivots, left at x -1 and right at x 1. They sit at height 0.4, equal to
	/// tireRadius, so a wheel's lowest point is at y 0. Each pivot holds wheel &gt; rim &gt; tire.
	/// </summary>
	static Transform[] BuildWheels(GameObject car, float z) {
		Transform[] pivots = new Transform[2];
		for(int i = 0; i < 2; i++) {
			GameObject pivot = Child (car, "wheelPivot", i == 0 ? -1 : 1, 0.4f, z);
			GameObject wheel = Child (pivot, "wheel");
			wheel.AddComponent<Wheel> ().tireRadius = 0.4f;
			GameObject rim = Child (wheel, "rim");
			rim.AddComponent<MeshRenderer> ();
			rim.AddComponent<MeshFilter> ();
			Child (rim, "tire");
			pivots[i] = pivot.transform;
		}
		return pivots;
	}

	/// <summary>
	/// A gun whose "shoot" animation state calls PushBullet every clip length while it is held;
	/// a gun without a clip is fired by its holder's animation.
	/// </summary>
	static GameObject BuildGun<T>(string id, ShootType type, bool loop, int pivots, float clip) where T : GunController {
		GameObject go = Prefab (id);
		T gun = go.AddComponent<T> ();
		gun.gunID = id;
		gun.shootType = type;
		// The same flag drives both the firing loop and the looping of the shot sound.
		gun.isLoop = gun.isAudioLoop = loop;
		gun.shootSound = go.AddComponent<AudioSource> ();
		gun.shootSound.clip = Clip (id);
		// Muzzles are one unit apart and, by integer division, centred for odd counts: 3 pivots
		// give x = -1, 0, 1, while 2 pivots give -1 and 0.
		gun.bulletPivots = new Transform[pivots];
		for(int i = 0; i < pivots; i++) {
			gun.bulletPivots[i] = Child (go, "muzzle", i - pivots / 2, 0, 1).transform;
		}
		// A clip length of 0 or less skips the Animator, which leaves firing to the holder's
		// animation.
		if(clip > 0) {
			gun.animator = go.AddComponent<Animator> ();
			gun.animator.AddState ("shoot", "PushBullet", clip);
		}
		return go;
	}

	/// <summary>
	/// The prefab is named after its BulletType. Trigger bullets get a 0.3-radius sphere trigger;
	/// others get no collider here.
	/// </summary>
	static GameObject BuildBullet<T>(BulletType type, float speed, float damage, bool trigger) where T : BaseBullet {
		GameObject go = Prefab (type.ToString ());
		if(trigger) {
			SphereCollider collider = go.AddComponent<SphereCollider> ();
			collider.radius = 0.3f;
			collider.isTrigger = true;
		}
		T bullet = go.AddComponent<T> ();
		bullet.type = type;
		bullet.speed = speed;
		bullet.damage = damage;
		return go;
	}

	static void BuildPools(WeaponsPoolManager pool) {
		pool.HUDPrefab = Prefab ("hud");
		HUDInfo hud = pool.HUDPrefab.AddComponent<HUDInfo> ();
		hud.nameLabel = UI<Text> (pool.HUDPrefab, "name");
		hud.hpBar = UI<RectTransform> (pool.HUDPrefab, "bar");
		pool.FirePrefab = Prefab ("fire");
		pool.FumePrefab = Prefab ("fume");
		pool.ExplosionPrefab = Prefab ("explosion");
		pool.CarHitParticlesPrefab = Prefab ("carHit");
		pool.BulletHitParticlesPrefab = Prefab ("bulletHit");
		pool.MissileHitParticlesPrefab = Prefab ("missileHit");
		GameObject small = BuildBullet<SmallBullet> (BulletType.GunBullet, 150, 10, false);
		GameObject missile = BuildBullet<Missile> (BulletType.LineMissile, 40, 30, true);
		GameObject bomb = BuildBullet<BombBullet> (BulletType.Bomb, 20, 40, true);
		// The bomb also gets its own Rigidbody, stored in its rb field.
		bomb.GetComponent<BombBullet> ().rb = bomb.AddComponent<Rigidbody> ();
		// The order must follow BulletType's numeric values because Shoot indexes this array by
		// (int)type. Entries that reuse the same prefab also share one pool.
		pool.BulletPrefabs = new GameObject[] { small, small, missile, BuildBullet<HomingMissile> (BulletType.HomingMissile, 40, 30, true), missile, bomb, missile };
		pool.CarExplosionSound = Clip ("explosion");
		pool.StrongHitSound = Clip ("hit");
		pool.dryFireAudioClip = Clip ("dryFire");
	}

	/// <summary>
	/// Builds the player template with movement, damage, weapons, clothing and animation, plus
	/// pivots for the HUD, clothes, gun and first-person camera.
	/// </summary>
	static GameObject BuildPlayer() {
		GameObject player = Prefab ("player");
		player.tag = "Player";
		player.AddComponent<PhotonView> ();
		PlayerController pc = player.AddComponent<PlayerController> ();
		pc.characterController = player.AddComponent<CharacterController> ();
		pc.damageReciver = player.AddComponent<PlayerDamageReciver> ();
		PlayerWeaponManager weapons = player.AddComponent<PlayerWeaponManager> ();
		PlayerClothingController clothing = pc.playerClothingController = player.AddComponent<PlayerClothingController> ();
		pc.characterAnimation = player.AddComponent<CharacterAnimation> ();
		// The animation component reads its motion from the PlayerController, while the controller
		// keeps a reference back to it.
		pc.characterAnimation.characterMotor = pc;
		pc.characterAnimation.animator = player.AddComponent<Animator> ();
		// This attack state pushes a bullet every 0.3 s, which is how a gun without its own clip
		// fires.
		pc.characterAnimation.animator.AddState ("TopLayer.Attack", "PushBullet", 0.3f);
		player.AddComponent<PlayerAnimEvents> ();
		player.AddComponent<SmoothMove> ();
		pc.HudPivot = Child (player, "hud", 0, 2.2f).transform;
		pc.bodyContainer = Child (player, "body");
		clothing.playerRenderer = pc.bodyContainer.AddComponent<MeshRenderer> ();
		clothing.hatPivot = Child (pc.bodyContainer, "hat", 0, 1.9f).transform;
		clothing.eyesPivot = Child (pc.bodyContainer, "eyes", 0, 1.7f, 0.2f).transform;
		clothing.smilePivot = Child (pc.bodyContainer, "smile", 0, 1.5f, 0.2f).transform;
		clothing.shoesPivots = new Transform[] { Child (pc.bodyContainer, "shoe", -0.2f).transform, Child (pc.bodyContainer, "shoe", 0.2f).transform };
		pc.Arms = Child (player, "arms", 0, 1.4f).transform;
		// One pivot serves both the weapon manager and the clothing controller. It hangs off the
		// arms, so the gun follows the arm's motion.
		weapons.gunPivot = clothing.gunPivot = Child (pc.Arms.gameObject, "gunPivot", 0.3f, 0, 0.5f).transform;
		pc.FPSCameraPosition = Child (pc.Arms.gameObject, "fpsCamera", 0, 0.3f).transform;
		return player;
	}

	/// <summary>
	/// Most widget parts are direct children of the canvas even when a nested widget holds them;
	/// only the bad-guy name and the joystick knob are nested. The canvas object also carries the
	/// GameWindow, crosshair, switcher and input controllers.
	/// </summary>
	static void BuildHUD(Canvas canvas) {
		GameObject ui = canvas.gameObject;
		GameWindow window = ui.AddComponent<GameWindow> ();
		window.gameWindowCanvas = canvas;
		window.carHPWidget = UI<CarHPWidget> (ui, "carHP");
		window.carHPWidget.armorCountImage = UI<RawImage> (ui, "armor");
		window.carHPWidget.armorCountImage.rectTransform.sizeDelta = new Vector2 (200, 20);
		window.fragsWidget = UI<FragsWidget> (ui, "frags");
		window.fragsWidget.fragsText = UI<Text> (ui, "fragsText");
		window.playerHPText = UI<Text> (ui, "playerHP");
		window.damageFX = Child (ui, "damageFX");
		window.badGuyPanel = Child (ui, "badGuy");
		window.badGuyName = UI<Text> (window.badGuyPanel, "name");
		window.enterCarBtn = Child (ui, "enterCar");
		window.callMyCarBtn = Child (ui, "callMyCar");

		WeaponSelectionWidget weapons = UI<WeaponSelectionWidget> (ui, "weapons");
		weapons.gunIcon = UI<Image> (ui, "gunIcon");
		weapons.currentAmmoText = UI<Text> (ui, "ammo");
		weapons.maxAmmoText = UI<Text> (ui, "maxAmmo");
		UI<ChatWidget> (ui, "chat").chatText = UI<Text> (ui, "chatText");
		Radar radar = UI<Radar> (ui, "radar");
		// Radar points go into the radar's own rect. Giving the point prefab a RectTransform lets
		// Radar.AddPoint take one from each copy.
		radar.pointsContainer = radar.GetComponent<RectTransform> ();
		radar.pointPrefab = Prefab ("radarPoint");
		radar.pointPrefab.AddComponent<RectTransform> ();

		CursorCrosshair crosshair = ui.AddComponent<CursorCrosshair> ();
		// Aim markers per camera mode: the crosshair moves to 400,300 for normal car and FPS
		// views, 400,250 for the hood view and 420,320 for TPS.
		crosshair.AimSprite = UI<Image> (ui, "aim", 400, 300);
		crosshair.CarCamOnHoodCursorPos = UI<RectTransform> (ui, "hoodAim", 400, 250);
		crosshair.CarCamNormalCursorPos = UI<RectTransform> (ui, "carAim", 400, 300);
		crosshair.tpsCursorPos = UI<RectTransform> (ui, "tpsAim", 420, 320);
		crosshair.fpsCursorPos = UI<RectTransform> (ui, "fpsAim", 400, 300);
		crosshair.selectColor = Color.red;
		crosshair.deselectColor = Color.white;

		ui.AddComponent<CarOrPlayerSwitcher> ();
		ui.AddComponent<PlayerInputController> ();
		joystick = UI<JoystickController> (ui, "joystick", 150, 150);
		joystick.canvas = canvas;
		// The same 200×200 rect is both the drawn joystick and its touch area, with a 60×60 knob
		// inside.
		joystick.joystickRect = joystick.joystickSensestiveArea = joystick.GetComponent<RectTransform> ();
		joystick.joystickRect.sizeDelta = new Vector2 (200, 200);
		joystick.joystickPoint = UI<RectTransform> (joystick.gameObject, "knob");
		joystick.joystickPoint.sizeDelta = new Vector2 (60, 60);
		joystick.carInputController = ui.AddComponent<CarInputController> ();
	}
}
