/*
 * Drives one networked car through Photon. The owning client feeds the accel, steer, brake and
 * other inputs into the VehicleParent on each physics step. Remote copies get a CarCloneAssist,
 * which rebuilds the wheels for display and strips out the vehicle physics. OnPhotonSerializeView
 * streams position, rotation, steer and a signed speed from the owner to these clones. Hit points
 * arrive through UpdateHP, which adds fume and fire effects as damage grows, reports the killer
 * and runs OnCrash, after which the owner respawns. Frags, pause mode, shooting and player binding
 * reach every client by RPCs, several of them buffered so late joiners receive them too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarController : Photon.MonoBehaviour {

	public CarInfo carInfo;
	/// <summary>
	/// Set to carInfo.HP in Start and then changed only through UpdateHP. Alive reads it, so zero
	/// means dead.
	/// </summary>
	public float currentHitPoints;

	public GunController gunController;
	public CamParams camFollowSettings;
	public float MaxSteerAngle = 30f;

	public int frags;
	public Vector3 size;

	public Transform HudPivot;
	private HUDInfo HUD;
	public Transform FumePivot;
	public Transform PlayerPlacePivot;

	/// <summary>
	/// Each pivot's first child holds a "rim". ReplaceWheels swaps the rim's mesh for the prefab
	/// chosen by wheelType, and on clones it deletes the pivots.
	/// </summary>
	public Transform[] FrontWheelPivots;
	public Transform[] BackWheelPivots;
	public Transform CloneCarWheelPivot;
	public VehicleParent vp;

	[HideInInspector]
	private CarCloneAssist CloneCarAssist;

	public WheelType wheelType;
	public Transform HoodCamPivot;

	public AudioSource genAudioSource;

	public CarDamageReciver damageReciver;
	public CarWeaponManager carWeaponManager;

	public bool isPlayerIn;
	/// <summary>
	/// Set by pause mode. While true, the owner streams nothing and MoveCar only brakes.
	/// </summary>
	public bool isHidden;

	private Rigidbody carRigidBody;
	private SmoothMove smoothMove;

	[HideInInspector]
	public bool IsInJump; // if in jump speed ignored.

	public PlayerController myPlayer;
	private GameObject Fume;
	private GameObject Fire;
	private GameObject Explosion;

	/// <summary>
	/// These inputs are set from outside and pushed into vp by MoveCar, on the owner only. They are
	/// ignored while the car is dead or hidden.
	/// </summary>
	[HideInInspector]
	public float accel;
	[HideInInspector]
	public float steer;
	[HideInInspector]
	public float brake;
	[HideInInspector]
	public float pitch;
	[HideInInspector]
	public float roll;
	[HideInInspector]
	public float ebrake;

	private Vector3 bufPos;
	/// <summary>
	/// Seconds spent rolled past 70 degrees, accumulated by CheckIsStunt.
	/// </summary>
	private float timeInStunt;

	/// <summary>
	/// Awake runs before Start, so a clone has its CarCloneAssist before ReplaceWheels checks for
	/// it. The clone reads its id and player name from the first two instantiation data entries,
	/// which the spawner must pass in that order.
	/// </summary>
	private void Awake(){
		if(!IsMine && !GameController.isOffline) {
			CloneCarAssist = gameObject.AddComponent<CarCloneAssist>();
			CloneCarAssist.wheelType = this.wheelType;

			carInfo.id = (string)photonView.instantiationData[0];
			carInfo.playerName = (string)photonView.instantiationData[1];
		}
		ReplaceWheels ();
	}

	/// <summary>
	/// Runs as a coroutine so the owner can wait one frame before posting its join message. The HUD
	/// is hidden on the owner's own copy and shown on everyone else's.
	/// </summary>
	IEnumerator Start () {
		currentHitPoints = carInfo.HP;
		if(!GameController.isOffline && photonView.isMine && GetComponent<BotController> () == null) {
			carInfo.playerName = StorageController.PlayerName;
		}
		HUD = ((GameObject)Instantiate (WeaponsPoolManager.instance.HUDPrefab, HudPivot.position, Quaternion.identity)).GetComponent<HUDInfo> ();
		HUD.SetName (carInfo.playerName);
		HUD.UpdateView (currentHitPoints, carInfo.HP);
		HUD.transform.SetParent (transform);
		if(photonView.isMine){
			HUD.gameObject.SetActive (false);
		}

		if(!IsMine) {
			GameController.instance.OnNewCarJoined (this);
		}

		damageReciver = GetComponent<CarDamageReciver> ();
		if(IsMine) {
			// On the owner, the join message, the radar point and InitVars all happen one frame
			// later than the rest of Start.
			yield return null;
			ChatWidget.Instance.AddSimpleMessage(carInfo.playerName + " joined the game!");
		}

		Radar.instance.AddNewCarPoint (this);
		InitVars ();
	}

	public bool IsMine {
		get {
			return photonView.isMine;
		}
	}

	/// <summary>
	/// The owner moves by physics, so its SmoothMove is removed. Clones keep SmoothMove to
	/// interpolate the streamed positions.
	/// </summary>
	void InitVars() {
		if(photonView.isMine) {
			Destroy (GetComponent<SmoothMove> ());
		} else {
			smoothMove = GetComponent<SmoothMove> ();
		}
	}

	/// <summary>
	/// Writer and reader must agree on the order: position, rotation, steer, speed. Speed is
	/// accelInput if it is nonzero, otherwise minus brakeInput, otherwise 0. For example, accel 0
	/// and brake 0.5 sends -0.5.
	/// </summary>
	public void OnPhotonSerializeView(PhotonStream stream,PhotonMessageInfo info){
		if(stream.isWriting) {
			if(!isHidden) {
				//send this data for simple cars(not our cars)
				stream.SendNext(transform.position);
				stream.SendNext(transform.rotation);

				stream.SendNext (vp.steerInput);
				stream.SendNext ((vp.accelInput != 0 ? vp.accelInput : (vp.brakeInput != 0 ? -vp.brakeInput : 0)));
			}
		} else {
			//recive this data for simple cars
			Vector3 pos = (Vector3)stream.ReceiveNext();
			Quaternion rot = (Quaternion)stream.ReceiveNext();

			// Position and rotation are always read. Steer and speed are read only when a
			// CarCloneAssist exists.
			if(smoothMove != null) {
				smoothMove.AddStreamPack(pos, rot);
			}
			if(CloneCarAssist != null) {
				CloneCarAssist.steer = (float)stream.ReceiveNext();
				CloneCarAssist.speed = (float)stream.ReceiveNext();
			}
		}
	}

	/// <summary>
	/// Only the owner drives the car and corrects rollovers, but LimitCarSpeed runs on every copy.
	/// </summary>
	private void FixedUpdate(){
		if(photonView.isMine) {
			MoveCar();
			CheckIsStunt();
		}
		LimitCarSpeed ();
	}

	/// <summary>
	/// When the car is dead or hidden, accel and brake are zeroed and an emergency brake of 0.8 is
	/// held so it rolls to a stop.
	/// </summary>
	private void MoveCar() {
		if(Alive && !isHidden) {
			vp.SetAccel(accel);
			vp.SetBrake(brake);
			vp.SetSteer(steer);
			vp.SetPitch(pitch);
			vp.SetRoll(roll);
			vp.SetEbrake(ebrake);
		} else {
			vp.SetAccel(0);
			vp.SetBrake(0);
			vp.SetEbrake(0.8f);
		}
	}

	/// <summary>
	/// For every pivot, this spawns the wheelType prefab under the rim, scales it to the tire
	/// diameter and turns it 180 degrees about Y. It then removes the rim's own mesh and its first
	/// child. On clones, the tires then go to the car root, and the pivots and physics components
	/// are removed.
	/// </summary>
	private void ReplaceWheels(){
		Transform[] newFrontWheels = new Transform[FrontWheelPivots.Length];
		Transform[] newBackWheels = new Transform[BackWheelPivots.Length];

		float wheelScale = 1;
		for(int i = 0; i < FrontWheelPivots.Length; i++) {
			Transform rim = FrontWheelPivots[i].GetChild(0).Find("rim");
			// The diameter is used as a uniform scale: a tireRadius of 0.4 gives a scale of 0.8.
			wheelScale = FrontWheelPivots[i].GetComponentInChildren<Wheel> ().tireRadius*2;
			GameObject newTire = Instantiate(DataModel.instance.GetWheelById(wheelType.ToString()).prefab) as GameObject;
			newTire.transform.SetParent (rim);

			newTire.transform.localRotation = Quaternion.identity;
			newTire.transform.localPosition = Vector3.zero;
			newTire.transform.localScale = new Vector3(wheelScale,wheelScale,wheelScale);
			newTire.transform.SetParent(rim);
			newTire.name = "newTire";
			newTire.transform.SetLocalEulerY (newTire.transform.localEulerAngles.y + 180);
			if(CloneCarAssist != null) {
				newTire.transform.SetEulerX(0);
			}
			// In online play, a clone's tires are set to the height of CloneCarWheelPivot.
			if(GameController.isOnline && CloneCarWheelPivot != null && photonView.isMine == false) {
				newTire.transform.SetPositionY(CloneCarWheelPivot.position.y);
			}
			newFrontWheels[i] = newTire.transform;

			Destroy (rim.GetComponent<MeshRenderer> ());
			Destroy (rim.GetComponent<MeshFilter> ());
			Destroy (rim.GetChild (0).gameObject);
		}

		for(int i = 0; i < BackWheelPivots.Length; i++) {

			Transform rim = BackWheelPivots[i].GetChild(0).Find("rim");
			wheelScale = BackWheelPivots[i].GetComponentInChildren<Wheel> ().tireRadius*2;
			GameObject newTire = Instantiate(DataModel.instance.GetWheelById(wheelType.ToString()).prefab) as GameObject;
			newTire.transform.SetParent (rim);
			newTire.transform.localRotation = Quaternion.identity;
			newTire.transform.localPosition = Vector3.zero;
			newTire.transform.SetLocalEulerY (newTire.transform.localEulerAngles.y + 180);
			newTire.transform.localScale = new Vector3(wheelScale,wheelScale,wheelScale);

			if(CloneCarAssist != null) {
				newTire.transform.SetEulerX(0);
			}
			if(GameController.isOnline && CloneCarWheelPivot != null && photonView.isMine == false) {
				newTire.transform.SetPositionY(CloneCarWheelPivot.position.y);
			}
			newBackWheels[i] = newTire.transform;
			
			Destroy (rim.GetComponent<MeshRenderer> ());
			Destroy (rim.GetComponent<MeshFilter> ());
			Destroy (rim.GetChild (0).gameObject);
		}
		// The tires are reparented to the car root before their pivots are destroyed, so they
		// survive the Destroy. CloneCarAssist then takes them over.
		if(CloneCarAssist != null) {
			for(int i = FrontWheelPivots.Length - 1; i >= 0; i--) {
				newFrontWheels[i].SetParent(transform);
				Destroy(FrontWheelPivots[i].gameObject);
			}
			
			for(int i = BackWheelPivots.Length - 1; i >= 0; i--) {
				newBackWheels[i].SetParent(transform);
				Destroy(BackWheelPivots[i].gameObject);
			}

			CloneCarAssist.SetWheels(newFrontWheels, newBackWheels);
			Destroy(GetComponent<VehicleParent>());
			Destroy(GetComponent<VehicleAssist>());
			Destroy(GetComponent<FlipControl>());
			Destroy(GetComponent<StuntDetect>());
			Destroy(GetComponent<Rigidbody>());
		}
	}

	/// <summary>
	/// Every client reaches this through CarDamageReciver's buffered UpdateHP RPC. A car already at
	/// zero ignores values of zero or less, so a second lethal hit doesn't start another crash,
	/// while any positive value revives it. Effects scale with the share of carInfo.HP: at 55% or
	/// below fume spawns, at 20% or below fire replaces it, and at zero OnCrash starts. With HP
	/// 100, a value of 50 adds fume and 15 adds fire.
	/// </summary>
	public void UpdateHP(float newVal, int fromWhom) {
		if(newVal > 0) {
			this.currentHitPoints = newVal;
		}
		if(currentHitPoints <= 0) {
			return;
		}
		
		this.currentHitPoints = newVal;
		if(this.currentHitPoints <= 0) {
			this.currentHitPoints = 0;
			
			// Only the owner of the dead car reports the kill, so the frag RPC and the chat line
			// go out once. fromWhom is the killer's view ID, and if no view is found the report is
			// skipped.
			if(IsMine) {
				//if died from cars damage, will show info on whom killed us
				string killer = string.Empty;
				PhotonView killerView = PhotonView.Find(fromWhom);
				if(killerView != null) {
					// Other clients credit the frag. The killer's name stays empty when that view
					// has no CarController.
					photonView.RPC("IncreaseMyKillerFragsCount", PhotonTargets.Others, fromWhom);
					if(killerView.GetComponent<CarController>() != null) {
						killer = killerView.GetComponent<CarController>().carInfo.playerName;
					}
					GameWindow.instance.ShowBadGuyBitMe(killer);
					ChatWidget.Instance.AddSimpleMessage(killer + " exploded " + carInfo.playerName);
				}
			}
			
			StartCoroutine(OnCrash());
		} else if(this.currentHitPoints <= carInfo.HP * 0.2f) {
			// Fire is created only once, and it hides any existing fume rather than destroying it.
			if(Fire == null) {
				if(Fume != null) {
					Fume.SetActive (false);
				}
				Fire = (GameObject)Instantiate(WeaponsPoolManager.instance.FirePrefab, FumePivot.position, FumePivot.rotation);
				Fire.transform.SetParent (FumePivot);
			}
		} else if(this.currentHitPoints <= carInfo.HP * 0.55f && Fume == null) {
			Fume = (GameObject)Instantiate(WeaponsPoolManager.instance.FumePrefab, FumePivot.position, FumePivot.rotation);
			Fume.transform.SetParent (FumePivot);
		}
		
		if(HUD != null) {
			HUD.UpdateView (currentHitPoints, carInfo.HP);
		}
		
		if(photonView.isMine) {
			GameWindow.instance.UpdateCarHP();
		}
	}
	
	[PunRPC]
	public void IncreaseMyKillerFragsCount(int killerViewId) {
		GameController.instance.IncreaseThisGuyFragsCount (killerViewId);
	}

	/// <summary>
	/// Both singletons are checked for null because they may already be gone when the car is
	/// destroyed.
	/// </summary>
	private void OnDestroy() {
		if (Radar.instance != null) {
			Radar.instance.RemovePoint (photonView.viewID);
		}

		if(GameController.instance != null) {
			GameController.instance.OnCarDisconnected(this);
		}
		if(IsMine && ChatWidget.Instance != null) {
			ChatWidget.Instance.AddSimpleMessage(carInfo.playerName + " has left game!");
		}
	}

	/// <summary>
	/// Explosion, sound and hidden HUD happen on every client. After 2.7 seconds the owner
	/// respawns, while clones clear their effects and show the HUD again. Only the owner adds the
	/// spin, because clones have no Rigidbody.
	/// </summary>
	IEnumerator OnCrash() {
		WeaponsPoolManager.instance.MakeCarExplosion (FumePivot.position, transform);

		genAudioSource.PlayOneShot (WeaponsPoolManager.instance.CarExplosionSound);
		if(photonView.isMine) {
			AddCrashPhysics ();
		}

		if (HUD != null) {
			HUD.Show (false);
		}

		yield return new WaitForSeconds (2.7f);

		if(photonView.isMine) {
			if(Fume != null) {
				Fume.SetActive(false);
			}
			Respawn();
		} else {
			if(Fume != null) {
				Destroy(Fume);
			}
			if(Fire != null) {
				Destroy(Fire);
			}
			HUD.Show (true);
		}
	}

	void AddCrashPhysics() {
		Rigidbody carRigidBody = GetComponent<Rigidbody>();
		// An impulse of 160 around world up makes the wreck spin.
		carRigidBody.AddTorque (Vector3.up*160, ForceMode.Impulse);
	}

	/// <summary>
	/// This is reached with HP at zero, so healing by carInfo.HP sets it back to full. UpdateHP
	/// accepts that value because it is positive.
	/// </summary>
	void Respawn() {
		if (Fume) {
			Destroy (Fume);
		}
		if (Fire) {
			Destroy (Fire);
		}

		Transform respawnPoint = ArenaScript.instance.GetRandomCarRespawnPoint ();
		transform.position = respawnPoint.position;
		transform.rotation = respawnPoint.rotation;
		
		damageReciver.Heal (carInfo.HP);
	}

	/// <summary>
	/// The owner picks the index once and sends it to all clients, so every copy moves to the same
	/// point.
	/// </summary>
	public void CallMyCar() {
		photonView.RPC ("CallMyCarRPC", PhotonTargets.All, ArenaScript.instance.GetRandomCarRespawnPointIndex ());
	}

	[PunRPC]
	public void CallMyCarRPC(int respawnPointIndex) {
		// An index outside RespawnPoints is ignored on that client.
		if(respawnPointIndex < 0 || respawnPointIndex >= ArenaScript.instance.RespawnPoints.Length) {
			return;
		}

		Destroy (Fire);
		Destroy (Fume);

		damageReciver.Heal (carInfo.HP);

		Transform respawnPoint = ArenaScript.instance.RespawnPoints[respawnPointIndex];
		transform.position = respawnPoint.position;
		transform.rotation = respawnPoint.rotation;
	}
	
	private void OnCollisionEnter(Collision collision) {
		WeaponsPoolManager.instance.ShowCarHitParticles (collision.contacts[0].point, collision.contacts[0].normal);
		if(WeaponsPoolManager.instance != null) {
			genAudioSource.PlayOneShot (WeaponsPoolManager.instance.StrongHitSound);
		}
	}

	public bool Alive {
		get {
			return currentHitPoints > 0;
		}
	}

	/// <summary>
	/// OnFindAmmo in CarWeaponManager always returns true, so every ammo pickup touched here is
	/// destroyed.
	/// </summary>
	private void OnTriggerEnter(Collider collider) {
		if(collider.CompareTag ("ammo") && carWeaponManager.OnFindAmmo (collider.GetComponent<AmmoSupport> ().bulletType)) {
			Destroy (collider.gameObject);
		}
	}

	public float CurrentSpeed {
		get {
			return vp.velMag;
		}
	}

	public float CurrentSpeedSqr {
		get {
			return vp.sqrVelMag;
		}
	}

	/// <summary>
	/// Compares vp.sqrVelMag with carInfo.MaxSpeedSqr to avoid a square root. Past the limit, the
	/// velocity keeps its direction and is rescaled to maxSpeed. This is skipped during jumps.
	/// </summary>
	void LimitCarSpeed() {
		if(IsInJump) {
			return;
		}

		if(vp.sqrVelMag > carInfo.MaxSpeedSqr) {
			GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * carInfo.maxSpeed;
		}
	}

	public void ResetOnPlayAgainOnline() {
		if(photonView.isMine) {
			GetComponent<CarDamageReciver>().Heal(carInfo.HP);
			SetNewFragsVal(0);
		}
	}

	/// <summary>
	/// Counts up locally, then broadcasts the total with buffering so late joiners get it. Every
	/// copy, including this one, overwrites frags with the sent value.
	/// </summary>
	public void IncreaseFragsCount() {
		frags++;
		photonView.RPC ("UpdateFragsCountRPC", PhotonTargets.AllBuffered, frags);
	}

	[PunRPC]
	void UpdateFragsCountRPC(int count) {
		frags = count;
		if(photonView.isMine) {
			GameWindow.instance.UpdateFrags(frags);
		}
	}

	public void SetNewFragsVal(int val) {
		photonView.RPC ("UpdateFragsCountRPC", PhotonTargets.AllBuffered, val);
	}

	void ShowHUD(bool show) {
		if (HUD != null) {
			HUD.gameObject.SetActive (show);
		}
	}

	/// <summary>
	/// The HUD is shown when the player leaves the car and hidden while they sit in it.
	/// </summary>
	public void OnPlayerLeaveMe () {
		ShowHUD(true);
	}

	public void OnPlayerSitMe() {
		ShowHUD(false);
	}
	
	/// <summary>
	/// A homing missile picks its target on the shooting client only. The view ID, or -1 for none,
	/// then goes to all clients so every copy fires at the same car.
	/// </summary>
	public void StartShoot() {
		int foundEnemyForHomingRocket = -1;
		if(carWeaponManager.curentGun.bulletType == BulletType.HomingMissile) {
			foundEnemyForHomingRocket = FindTargetForHomingMissile ();
		}
		photonView.RPC ("StartShootRPC", PhotonTargets.All, foundEnemyForHomingRocket);
	}

	[PunRPC]
	public void StartShootRPC(int foundEnemyForHomingRocket) {
		carWeaponManager.curentGun.StartShoot (foundEnemyForHomingRocket);
	}
	
	public void StopShoot() {
		photonView.RPC ("StopShootRPC", PhotonTargets.All);
	}
	[PunRPC]
	public void StopShootRPC() {
		carWeaponManager.curentGun.StopShoot ();
	}

	/// <summary>
	/// Returns the view ID of the first living other car inside a forward wedge in local space. The
	/// car must be 0 &lt; z &lt; 90 ahead, less than 20 off vertically, and at least three times as
	/// far forward as sideways. For example, (5, 2, 30) qualifies (30/5 = 6), but (15, 0, 30) does
	/// not. An x of zero gives an infinite ratio, which passes. Returns -1 if no car qualifies.
	/// </summary>
	int FindTargetForHomingMissile() {
		Vector3 relPoint;
		for(int i = 0; i < GameController.instance.OtherCars.Count; i++) {
			if(!GameController.instance.OtherCars[i].IsMine && GameController.instance.OtherCars[i].Alive) {
				relPoint = transform.InverseTransformPoint(GameController.instance.OtherCars[i].transform.position);
				print ("relPoint = " + relPoint);
				if(relPoint.z > 0 && relPoint.z < 90 && Mathf.Abs (relPoint.y) < 20 && Mathf.Abs (relPoint.z / relPoint.x) > 3) {
					return GameController.instance.OtherCars[i].photonView.viewID;
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// Buffered so that clients who join later also link this car to the player. A view ID that
	/// can't be found leaves myPlayer unchanged.
	/// </summary>
	public void SetMyPlayer(int playerPhotonViewId) {
		photonView.RPC ("SetMyPlayerRPC", PhotonTargets.AllBuffered, playerPhotonViewId);
	}

	[PunRPC]
	void SetMyPlayerRPC(int playerPhotonViewId) {
		PhotonView view = PhotonView.Find (playerPhotonViewId);
		if(view != null) {
			myPlayer = view.GetComponent<PlayerController> ();
		}
	}

	public void EnterPauseMode() {
		photonView.RPC ("EnterPauseModeRPC", PhotonTargets.All);
	}

	/// <summary>
	/// On the owner, frags are reset to zero and the GameWindow display is refreshed. Clones stop
	/// interpolating, turn off their colliders and are parked at posForHiddenCar. Every copy hides
	/// its radar point.
	/// </summary>
	[PunRPC]
	void EnterPauseModeRPC() {
		isHidden = true;
		carWeaponManager.StopAttack ();

		if(photonView.isMine) {
			SetNewFragsVal(0);
			GameWindow.instance.UpdateFrags(frags);
		} else {
			//simulate other car parent view
			smoothMove.enabled = false;			
			Collider[] cols = GetComponents<Collider>();
			for(int i = 0; i < cols.Length; i++) {
				cols[i].enabled = false;
			}
			transform.position = ArenaScript.instance.posForHiddenCar.position;
		}
		Radar.instance.ShowMyRadarPoint (photonView.viewID, false);
	}

	/// <summary>
	/// Undoes pause mode on all clients. The caller also refills the current gun's ammo.
	/// </summary>
	public void OutFromPauseMode() {
		photonView.RPC ("OutFromPauseModeRPC", PhotonTargets.All);
		carWeaponManager.ResetCurrentGunAmmoCount ();
	}
	
	[PunRPC]
	void OutFromPauseModeRPC() {
		isHidden = false;

		if(photonView.isMine) {
		} else {
			//simulate other car parent view
			smoothMove.enabled = true;
			Collider[] cols = GetComponents<Collider>();
			for(int i = 0; i < cols.Length; i++) {
				cols[i].enabled = true;
			}
		}
		Radar.instance.ShowMyRadarPoint (photonView.viewID, true);
	}



	/// <summary>
	/// DeltaAngle maps roll into the range -180 to 180, so 290 degrees reads as -70 and doesn't
	/// count. After more than 5 seconds rolled past 70 degrees, roll is zeroed while pitch and yaw
	/// are kept.
	/// </summary>
	void CheckIsStunt() {
		if(Mathf.Abs(Mathf.DeltaAngle(0, transform.eulerAngles.z)) > 70) {
			timeInStunt += Time.deltaTime;
			if(timeInStunt > 5) {
				transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0));
				timeInStunt = 0;
			}
		} else {
			timeInStunt = 0;
		}
	}
}
