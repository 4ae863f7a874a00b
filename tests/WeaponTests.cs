/*
 * Xunit tests that drive a Unity arena frame by frame through EngineLoop and check guns, ammo and
 * bullets. StartMatch builds the arena, empties the Made record and puts Made on every bullet
 * prefab, so each bullet the pools create is noted in order. Tests then fire or spawn bullets,
 * advance time, and assert on that record, on DataModel ammo, on the selection widget's text and
 * on hit points. Made.all, DataModel, PlayerPrefs and the pool manager are static or singleton
 * state shared by all tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests {
	// notes, in order, each bullet the pools make
	public class Made : MonoBehaviour {
		/// <summary>
		/// static, so it outlives each test; only StartMatch clears it
		/// </summary>
		public static List<GameObject> all = new List<GameObject> ();
		/// <summary>
		/// Awake runs once in an object's life, so a pooled bullet that is reused is not noted a
		/// second time
		/// </summary>
		void Awake () { all.Add (gameObject); }
	}

	// the started arena, our car at the origin facing +z
	public static GameController StartMatch (params string[] bots) {
		GameController game = Arena.Build (bots);
		// cleared before the prefabs change, so only this match's bullets are counted
		Made.all.Clear ();
		// Distinct keeps a prefab listed twice from getting two Made components, which would note
		// each of its bullets twice
		foreach(GameObject prefab in WeaponsPoolManager.instance.BulletPrefabs.Distinct ()) {
			prefab.AddComponent<Made> ();
		}
		// the car is placed only after this first step, so the tests start from the position and
		// rotation Place sets
		EngineLoop.Step ();
		Place (game.ourCar, 0);
		return game;
	}

	static void Place (CarController car, float z, float x = 0) {
		// z is the distance ahead and x is the distance to the side; with the identity rotation
		// the car faces +z
		car.transform.position = new Vector3 (x, 0, z);
		car.transform.rotation = Quaternion.identity;
		// a bot stays where it is put
		Behaviour ai = car.GetComponent<BotController> ();
		if(ai) {
			// with the controller off and zero accel the bot neither steers nor drives away, so
			// travel-time numbers stay fixed
			ai.enabled = false;
			car.vp.SetAccel (0);
		}
	}

	static GameObject Shoot (BulletType type, CarController from, float z) {
		BaseBullet bullet = WeaponsPoolManager.instance.Shoot (type, new Vector3 (0, 1, z), Vector3.zero).GetComponent<BaseBullet> ();
		// the shooter's view id is what keeps a bullet from hurting its own car
		bullet.parentviewId = from.photonView.viewID;
		bullet.isOriginal = true;
		// OnSpawn is called by hand on a bullet taken straight from the pool
		bullet.OnSpawn ();
		return bullet.gameObject;
	}

	[Fact]
	public void StoredGunShootsFromItsPivotsAndEachGunKeepsItsAmmo () {
		CarController car = StartMatch ().ourCar;
		CarWeaponManager weapons = car.carWeaponManager;
		Assert.Equal ("minigun", weapons.curentGun.gunID);
		Assert.Same (weapons.gunPivot, weapons.curentGun.transform.parent);
		weapons.StartAttack ();
		EngineLoop.Run (0.31f);
		weapons.StopAttack ();
		EngineLoop.Run (0.5f);
		// four rounds in 0.31 s move across the pivots at local x -1, 0, 1 and back to -1; ammo
		// falls from 100 to 96
		Assert.Equal (new float[] { -1, 0, 1, -1 }, Made.all.Select (b => System.MathF.Round (car.transform.InverseTransformPoint (b.transform.position).x)));
		Assert.Equal (96, DataModel.instance.CarGunsTempAmmo["minigun"]);

		WeaponSelectionWidget.instance.OnNextBtn ();
		EngineLoop.Step ();
		GunController cannon = weapons.curentGun;
		Assert.Equal ("cannon", cannon.gunID);
		Assert.Same (DataModel.instance.CarGuns[1].icon, WeaponSelectionWidget.instance.gunIcon.sprite);
		weapons.StartAttack ();
		EngineLoop.Run (1);
		// the four minigun rounds plus one cannon shot give 5; cannon ammo falls from 100 to 99
		Assert.Equal (5, Made.all.Count);
		Assert.Equal ("shoot", cannon.animator.GetCurrentState ());
		Assert.Equal (99, DataModel.instance.CarGunsTempAmmo["cannon"]);

		WeaponSelectionWidget.instance.OnNextBtn ();
		EngineLoop.Step ();
		Assert.Equal ("minigun", weapons.curentGun.gunID);
		// switching back shows the minigun's own count, so each gun keeps its ammo
		Assert.Equal ("96", WeaponSelectionWidget.instance.currentAmmoText.text);
		WeaponSelectionWidget.instance.OnPrevBtn ();
		// OnPrevBtn switches at once, with no step
		Assert.Equal ("cannon", weapons.curentGun.gunID);
	}

	[Fact]
	public void OnlyFreeOrBoughtGunsCanBeSelected () {
		GameController game = Arena.Build ();
		// a price makes the cannon not free, so OnNextBtn stays on the minigun until the bought
		// flag is set and SetBoughtGuns reads it again
		DataModel.instance.CarGuns[1].price = 50;
		EngineLoop.Step ();
		WeaponSelectionWidget.instance.OnNextBtn ();
		Assert.Equal ("minigun", game.ourCar.carWeaponManager.curentGun.gunID);
		PlayerPrefs.SetInt ("Boughtcannon", 1);
		game.ourCar.carWeaponManager.SetBoughtGuns ();
		WeaponSelectionWidget.instance.OnNextBtn ();
		Assert.Equal ("cannon", game.ourCar.carWeaponManager.curentGun.gunID);
	}

	[Fact]
	public void GunWithoutAmmoDryFiresAndShootsNothing () {
		CarController car = StartMatch ().ourCar;
		DataModel.instance.SetGunTempAmmoCount ("cannon", 1);
		WeaponSelectionWidget.instance.OnNextBtn ();
		EngineLoop.Step ();
		// the last round still leaves the gun
		car.carWeaponManager.StartAttack ();
		EngineLoop.Run (0.5f);
		Assert.Single (Made.all);
		Assert.DoesNotContain (WeaponsPoolManager.instance.dryFireAudioClip, car.carWeaponManager.curentGun.shootSound.played);
		car.carWeaponManager.StartAttack ();
		EngineLoop.Run (0.5f);
		Assert.Contains (WeaponsPoolManager.instance.dryFireAudioClip, car.carWeaponManager.curentGun.shootSound.played);
		Assert.Single (Made.all);
		Assert.Equal ("0", WeaponSelectionWidget.instance.currentAmmoText.text);
	}

	[Fact]
	public void AmmoBoxTouchingOurCarAddsFive () {
		CarController car = StartMatch ().ourCar;
		GameObject box = new GameObject ("box");
		box.tag = "ammo";
		box.AddComponent<BoxCollider> ().isTrigger = true;
		box.AddComponent<AmmoSupport> ();
		box.transform.position = new Vector3 (0, 0.5f, 2);
		EngineLoop.Step ();
		// 100 + 5 = 105
		Assert.Equal (105, DataModel.instance.CarGunsTempAmmo["minigun"]);
		Assert.Equal ("105", WeaponSelectionWidget.instance.currentAmmoText.text);
		// a destroyed object compares as false in Unity
		Assert.False (box);
	}

	[Fact]
	public void SmallBulletDamagesTheCarAheadAfterItsTravelTimeButNeverItsOwn () {
		GameController game = StartMatch ("jeep");
		CarController car = game.ourCar, bot = game.OtherCars[1];
		Place (bot, 60);
		// 56 units from the muzzle at 150 units a second
		car.carWeaponManager.StartAttack ();
		car.carWeaponManager.StopAttack ();
		// 56 / 150 ≈ 0.373 s, after 0.36 s but before 0.40 s; one round does 10 damage
		EngineLoop.Run (0.36f);
		Assert.Equal (100, bot.currentHitPoints);
		EngineLoop.Run (0.04f);
		Assert.Equal (90, bot.currentHitPoints);
		// spawned behind our car and flying along +z through it, the bullet carries our view id,
		// so our hit points stay at 100
		Shoot (BulletType.GunBullet, car, -10);
		EngineLoop.Run (1);
		Assert.Equal (100, car.currentHitPoints);
	}

	[Fact]
	public void MissileAndBombDamageWhatTheyTouchAndGoBackToThePool () {
		GameController game = StartMatch ("jeep");
		CarController bot = game.OtherCars[1];
		Place (bot, 30);
		GameObject missile = Shoot (BulletType.LineMissile, game.ourCar, 22);
		EngineLoop.Run (0.5f);
		// the missile does 30 (100 to 70) and the bomb does 40 (70 to 30)
		Assert.Equal (70, bot.currentHitPoints);
		GameObject bomb = Shoot (BulletType.Bomb, game.ourCar, 22);
		EngineLoop.Run (0.5f);
		Assert.Equal (30, bot.currentHitPoints);
		Assert.False (missile.activeSelf || bomb.activeSelf);
		// after a hit both bullets are inactive, and the next shot of each type gets the same
		// object back from the pool
		Assert.Same (missile, Shoot (BulletType.LineMissile, game.ourCar, 0));
		Assert.Same (bomb, Shoot (BulletType.Bomb, game.ourCar, 0));
	}

	[Fact]
	public void HomingMissileLocksOnlyOntoACarAheadEvenOnTheLeft () {
		CarController car = StartMatch ().ourCar;
		GunController gun = car.carWeaponManager.curentGun;
		gun.bulletType = BulletType.HomingMissile;
		// another player's car, behind on the left
		PhotonView view = DataModel.instance.Cars[0].prefab.GetComponent<PhotonView> ();
		view.ownerId = 2;
		view.instantiationData = new object[] { "jeep", "Bob" };
		CarController other = ((GameObject)Object.Instantiate (view.gameObject, new Vector3 (-5, 0, -25), Quaternion.identity)).GetComponent<CarController> ();
		EngineLoop.Step ();
		car.carWeaponManager.StartAttack ();
		car.carWeaponManager.StopAttack ();
		// a car behind is never locked, so the target stays -1
		Assert.Equal (-1, gun.targetPhotonViewId);
		EngineLoop.Run (0.5f);

		Place (other, 25, -5);
		car.carWeaponManager.StartAttack ();
		car.carWeaponManager.StopAttack ();
		Assert.Equal (other.photonView.viewID, gun.targetPhotonViewId);
		// from the muzzle at x = 0 it turns left toward the car
		EngineLoop.Run (0.4f);
		// the last bullet ends between x = -5 and -2, so it has turned toward the car
		Assert.InRange (Made.all.Last ().transform.position.x, -5, -2);

		// the other car's shot arrives with the target its owner picked: our car
		other.photonView.RPC ("CreateGunRPC", PhotonTargets.All, "minigun");
		EngineLoop.Step ();
		other.carWeaponManager.curentGun.bulletType = BulletType.HomingMissile;
		// the receiving gun takes the target from the RPC argument rather than choosing its own
		other.photonView.RPC ("StartShootRPC", PhotonTargets.All, car.photonView.viewID);
		Assert.Equal (car.photonView.viewID, other.carWeaponManager.curentGun.targetPhotonViewId);
	}
}
