/*
 * Runs one networked player on every client. The owner reads moveNormalDir, integrates gravity
 * into vertVelocity, moves the CharacterController and streams position, rotation and arm pitch;
 * remote copies buffer the last received snapshots and pass them to SmoothMove. Shooting, jumping,
 * car entry, pause and frag counts go through Photon RPCs so every client applies the same change.
 * Hit points change in UpdateHP; reaching zero runs DieCRT, which waits 2.3 s and then calls
 * Respawn. isHidden, set while in a car or paused, stops both Update and stream serialisation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : Photon.MonoBehaviour
{
	/// <summary>
	/// Starting hit points, upper HP cap, HP bar denominator and the amount healed on respawn.
	/// </summary>
	public const int MAX_HP = 100;

	/// <summary>
	/// Upward speed per second; JumpRPC sets it, CalcVerticalSpeed lowers it by gravity and caps
	/// the fall at MAX_NEGATIVE_SPEED_VALUE.
	/// </summary>
	public float vertVelocity;
	public CharacterController characterController;	
	private float currentSpeed;
	/// <summary>
	/// Kept in step on all clients through the buffered UpdateFragsCount RPC.
	/// </summary>
	public int FragsCount;
	public PlayerDamageReciver damageReciver;
	public PlayerClothingController playerClothingController;
	public Transform HudPivot;
	public bool isInCar;
	private bool isHidden;

	[System.Serializable]
	public class BonusSounds
	{
		public AudioClip lifeHeart;
		public AudioClip ammo;
	}
	public BonusSounds bonusSounds;
	public AudioSource BonusAudioSource;

	public PlayerWeaponManager playerWeaponManager;	
	public CharacterAnimation characterAnimation;
	public Transform HatPivot;
	public Transform EyesPivot;
	public Transform SmilePivot;
	public Transform[] ShoesPivots;
	public Renderer PlayerRenderer;
	public bool IsAttacking;
	public float timeInAir;
	[HideInInspector]
	public Vector2 moveNormalDir = Vector2.zero;
	
	public float gravity = 20;
	public float SpeedValue = 5;
	public float jumpSpeed = 11;
	public float MAX_NEGATIVE_SPEED_VALUE = 30;
	public PlayerInfo playerInfo = new PlayerInfo();
	public Transform Arms;
	public GameObject bodyContainer;
	public Transform FPSCameraLookPoint;
	public Transform FPSCameraPosition;
	public bool isStandingOnBall;
	public bool isNowShooting;
	public int lastDamagedMeViewId;
	public CarController myCar;
	private SmoothMove smoothMove;

	[System.Serializable]
	public class PlayerInfo
	{
		public string name;
		public string country;
		public float hitPoints = MAX_HP;
		public int max_hp = MAX_HP;
		
		public void AddHP(int val)
		{
			// Only the upper bound is enforced. Example: 90 + 25 gives 115, capped to 100, while a
			// negative val can push hit points below zero.
			hitPoints += val;
			if (hitPoints > max_hp) hitPoints = max_hp;
		}
	};

	public HUDInfo hpBar;
	private Vector3 recivedPlayerPos;
	private Quaternion recivedPlayerRot;
	/// <summary>
	/// Last frame's moveNormalDir, compared in CheckStateTransitions to detect the start of a run.
	/// </summary>
	private float prevVelocityX;
	private float prevVelocityY;
	
	private Vector3 TargetAndLookPoint;
	/// <summary>
	/// True only across the yields of RotateToTargetPoint; StartShoot and SetTargetAndLookPoint
	/// ignore requests while it is set.
	/// </summary>
	private bool isInRotatingState;

	GameObject Fume;
	GameObject Fire;
	GameObject Explosion;

	/// <summary>
	/// On remote copies, up to four snapshots stamped with their receive time, oldest first.
	/// </summary>
	private List<BufferRecord> BufferedPositions = new List<BufferRecord>() ;

	void Awake()
	{
		// The owner sends a heartbeat RPC at once and then every 3.5 s; remote copies stamp
		// lastNetworkActiveTime now so they start out counted as active.
		if (photonView.isMine) {
			InvokeRepeating("UpdateThatImActive", 0, 3.5f);
		} else {
			lastNetworkActiveTime = PhotonNetwork.time;
		}
	}

	// Use this for initialization
	void Start()
	{
		InitVars();
		ApplySkinClothing();
		// The HP bar is built before the name is known, so the remote branch below sets the name
		// again; the owner's bar stays hidden anyway.
		CreateHPBar();
		if (photonView.isMine) {
			photonView.name = StorageController.PlayerName;
			playerInfo.name = photonView.name;
		} else {
			playerInfo.name = (string)photonView.instantiationData [5];
			hpBar.SetName (playerInfo.name);
		}
		// Turns toward TargetAndLookPoint, which is Vector3.zero until SetTargetAndLookPoint runs.
		StartCoroutine(RotateToTargetPoint());
		Radar.instance.AddNewPlayerPoint(this);
	}
	
	
	void InitVars()
	{
		currentSpeed = SpeedValue;
		playerWeaponManager = GetComponent<PlayerWeaponManager> ();
		// The owner drives its own transform, so its SmoothMove is destroyed; remote copies keep
		// it to receive stream snapshots.
		if (photonView.isMine) {
			Destroy(GetComponent<SmoothMove>());
		} else {
			smoothMove = GetComponent<SmoothMove>();
		}
	}
	private void CreateHPBar()
	{
		hpBar = ((GameObject)Instantiate (WeaponsPoolManager.instance.HUDPrefab, HudPivot.position , Quaternion.identity)).GetComponent<HUDInfo>();
		hpBar.transform.SetParent (HudPivot);
		hpBar.transform.localPosition = Vector3.zero;
		hpBar.SetName (playerInfo.name);
		if (photonView.isMine || isHidden) {
			hpBar.gameObject.SetActive (false);
		}
	}
	
	private void ApplySkinClothing()
	{
		// instantiationData must hold six strings in this order: hat, shoes, skin, eyes, smile, and
		// the owner's name, which Start gives the clones.
		string hatId = (string)photonView.instantiationData [0];
		string shoesId = (string)photonView.instantiationData [1];
		string skinId = (string)photonView.instantiationData [2];
		string eyesId = (string)photonView.instantiationData [3];
		string smileId = (string)photonView.instantiationData [4];

		playerClothingController.WearCloneClothing(hatId, shoesId, skinId, eyesId, smileId, string.Empty);
	}
	// Update is called once per frame
	void Update()
	{
		if (isHidden) {
			return;
		}
		// Only the owner simulates. Transitions read this frame's input and the previous vertical
		// speed, then gravity updates vertVelocity, which Move applies.
		if (photonView.isMine) {
			CheckStateTransitions();
			CalcVerticalSpeed();
			Move();
			CheckGetInCarButtonState();
		}
	}
	
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (isHidden) {
			return;
		}
		// Writes and reads must keep the same order: position, rotation, then arm pitch.
		if (stream.isWriting) {
			stream.SendNext (transform.position);
			stream.SendNext (transform.rotation);
			stream.SendNext (Arms.localEulerAngles.x);
		} else {
			recivedPlayerPos = (Vector3)stream.ReceiveNext ();
			recivedPlayerRot = (Quaternion)stream.ReceiveNext ();
			// Arm pitch is applied at once, while position and rotation only go into the buffer
			// and SmoothMove.
			Arms.SetLocalEulerX ((float)stream.ReceiveNext ());
			
			BufferRecord br = new BufferRecord (recivedPlayerPos, recivedPlayerRot, PhotonNetwork.time);
			BufferedPositions.Add (br);
			if (BufferedPositions.Count > 4) {
				BufferedPositions.RemoveAt (0);
			}
			if (smoothMove!=null) {
				smoothMove.AddStreamPack(recivedPlayerPos, recivedPlayerRot);
			}
		}
	}
	
	void Move()
	{
		if (IsAlive ()) {
			// Local input is turned into world space by the current facing. Example: input (0, 1),
			// speed 5, vertVelocity -2 moves 5 units per second forward and 2 down.
			Vector3 movDir = transform.TransformDirection(new Vector3(moveNormalDir.x, 0, moveNormalDir.y));
			movDir *= currentSpeed;
			movDir.y = vertVelocity;
			characterController.Move(movDir * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Renders remote copies 0.2 s in the past: it finds the newest snapshot older than that time
	/// and lerps toward the next one. Example: snapshots at 10.0 and 10.1 with network time 10.25
	/// give render time 10.05 and lerp 0.5. If that snapshot is the newest, only the position is
	/// snapped; if none is old enough, nothing moves.
	/// </summary>
	void UpdateClonePosition()
	{
		if (BufferedPositions.Count >= 2) {
			int lastNeededBufferIndex = BufferedPositions.FindLastIndex(lastBuf);
			if (lastNeededBufferIndex!=-1) {
				if (lastNeededBufferIndex == BufferedPositions.Count - 1) {
					transform.position = BufferedPositions [lastNeededBufferIndex].pos;
				}
				else {
					float lerpValue = (float)((myPhotonTime() - BufferedPositions[lastNeededBufferIndex].time) / (BufferedPositions[lastNeededBufferIndex+1].time - BufferedPositions[lastNeededBufferIndex].time));
					transform.position = Vector3.Lerp (BufferedPositions [lastNeededBufferIndex].pos, BufferedPositions [lastNeededBufferIndex + 1].pos, lerpValue);
					transform.rotation = Quaternion.Lerp (BufferedPositions [lastNeededBufferIndex].rot, BufferedPositions [lastNeededBufferIndex + 1].rot, lerpValue);
				}
			}
		}
	}
	
	double myPhotonTime()
	{
		return (PhotonNetwork.time - 0.2f);
	}

	private bool lastBuf(BufferRecord arg)
	{
		return arg.time < myPhotonTime();
	}

	void OnTriggerEnter(Collider other)
	{
		// Only the owner's window reacts; CheckGetInCarButtonState also sets this button every 0.5
		// s by distance.
		if (other.CompareTag ("Car") && photonView.isMine) {
			GameWindow.instance.ShowEnterCarBtn(true);
		}
	}

	void OnTriggerExit(Collider other ) {
		if (other.CompareTag ("Car") && photonView.isMine) {
			GameWindow.instance.ShowEnterCarBtn(false);
		}
	}

	void CheckStateTransitions()
	{
		// A run starts when either axis goes from exactly 0 to non-zero, and each start launches a
		// new rotation coroutine.
		if (((prevVelocityX == 0) && moveNormalDir.x != 0) || ((prevVelocityY == 0) && moveNormalDir.y != 0)) {
			OnRunStart();
		}
		prevVelocityX = moveNormalDir.x;
		prevVelocityY = moveNormalDir.y;
		// Calls Jump only after more than 0.2 s in the air while still rising faster than 2 units
		// per second.
		if (vertVelocity > 2 && timeInAir > 0.2f) {
			Jump();
		}
	}
	
	void OnRunStart()
	{
		StartCoroutine(RotateToTargetPoint());
	}
	
	void CalcVerticalSpeed()
	{
	
		// On landing with a fall faster than 1, the speed resets and the frame returns early, so
		// timeInAir is not updated that frame. While grounded, gravity pulls the speed from 0
		// below -1 again and it resets, keeping the controller pressed down.
		if ((IsGrounded() == true) && (vertVelocity < -1)) {
			vertVelocity = 0;
			return;
		}
		vertVelocity -= gravity * Time.deltaTime;
		
		if (vertVelocity < -MAX_NEGATIVE_SPEED_VALUE ) {
			vertVelocity = -MAX_NEGATIVE_SPEED_VALUE ;
		}

		if (characterController.isGrounded) {
			timeInAir = 0;
		} else {
			timeInAir += Time.deltaTime;
		}
	}
	
	IEnumerator RotateToTargetPoint(bool shootAfterRotation = false)
	{
		// FPS mode never turns the body here.
		if (GameController.instance.cameraMode == CameraMode.FPS) {
			yield break;
		}
		Vector3 dir = TargetAndLookPoint - transform.position;
		// The target is fixed when the coroutine starts; later changes to TargetAndLookPoint are
		// not followed.
		Quaternion targetQuaternion = Quaternion.LookRotation(dir);
		float horizontalDeltaAngle = Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, targetQuaternion.eulerAngles.y));
		while (horizontalDeltaAngle > 1.0f) {
			// At 600 degrees per second a 90 degree turn takes 0.15 s, about 9 frames at 60 fps;
			// pitch and roll are then zeroed.
			transform.rotation = Quaternion.RotateTowards (transform.rotation, targetQuaternion, 600.0f * Time.deltaTime);
			transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
			
			horizontalDeltaAngle = Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, targetQuaternion.eulerAngles.y));
			isInRotatingState = true;
			yield return null;
			isInRotatingState = false;
		}
		isInRotatingState = false;
		if (shootAfterRotation) {
			isNowShooting = true;
			PhotonNetwork.RPC (photonView, "StartShootShootRPC", PhotonTargets.All, false);
		}
		yield return null;
	}
	
	public void SetGunTargetPoint(Vector3 v)
	{
		// Uses the camera pitch and ignores v. Camera angles above 300 wrap to negatives, then the
		// result is clamped to -20..25. Example: pitch 350 becomes 349, then -11; pitch 40 becomes
		// 39, then 25. It always rotates the local player's Arms, whatever instance it is called
		// on.
		float rotX = Camera.main.transform.eulerAngles.x - 1;
		if (rotX > 300) rotX -= 360;
		rotX = Mathf.Clamp (rotX, -20, 25);
		GameController.instance.ourPlayer.Arms.localRotation = Quaternion.Euler (new Vector3 (rotX, GameController.instance.ourPlayer.Arms.localEulerAngles.y, GameController.instance.ourPlayer.Arms.localEulerAngles.z));
	}

	void RotateGunToDefaultPos()
	{
		if (GameController.instance.cameraMode == CameraMode.FPS) {
			return;
		}
		GameController.instance.ourPlayer.Arms.localRotation = Quaternion.Euler (new Vector3 (0, GameController.instance.ourPlayer.Arms.localEulerAngles.y, GameController.instance.ourPlayer.Arms.localEulerAngles.z));
	}

	float HorizontalDeltaAngleToTarget()
	{
		Vector3 dir = TargetAndLookPoint - transform.position;
		Quaternion targetQuaternion = Quaternion.LookRotation(dir);
		float horizontalDeltaAngle = Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, targetQuaternion.eulerAngles.y));
		return horizontalDeltaAngle;
	}
	public void SetTargetAndLookPoint(Vector3 point)
	{
		TargetAndLookPoint = point;
		// The point is always stored. The body snaps to face it only when no rotation is running
		// and the player is moving or shooting.
		if (isInRotatingState || ((moveNormalDir.sqrMagnitude == 0) && !isNowShooting)) {
			return;
		}
		if (characterController.velocity.sqrMagnitude > 0 || isNowShooting) {
			Vector3 dir = TargetAndLookPoint - transform.position;
			Quaternion targetQuaternion = Quaternion.LookRotation(dir);
			transform.rotation = targetQuaternion;
			transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		}
	}
	
	public bool CanJump()
	{
		if (characterController.isGrounded == true) {
			return true;
		}
		return false;
	}
	
	public bool IsGrounded()
	{
		return characterController.isGrounded;
	}
	
	public bool IsAlive()
	{
		return playerInfo.hitPoints > 0;
	}

	public void StartShoot()
	{
		if (photonView.isMine) {
			// In TPS the body must face the target within 1 degree before shooting, otherwise the
			// rotation coroutine fires the RPC when it finishes. FPS shoots at once. The RPC goes
			// to All, so the owner runs StartShootShootRPC too.
			if (GameController.instance.cameraMode == CameraMode.TPS) {
				if (isInRotatingState) {
					return;
				}
				if (HorizontalDeltaAngleToTarget () > 1.0f) {
					StartCoroutine (RotateToTargetPoint (true));
				} else {
					isNowShooting = true;
					PhotonNetwork.RPC (photonView, "StartShootShootRPC", PhotonTargets.All, false);
				}
			} else {
				isNowShooting = true;
				PhotonNetwork.RPC (photonView, "StartShootShootRPC", PhotonTargets.All, false);
			}
		}
	}

	[PunRPC]
	public void StartShootShootRPC()
	{
		playerWeaponManager.curentGun.StartShoot(-1);
		characterAnimation.Shoot();
	}

	public void OnUnShoot()
	{
		// No ownership check: any instance that calls this sends the stop to every client.
		PhotonNetwork.RPC (photonView, "OnUnShootRPC", PhotonTargets.All, false);
	}

	[PunRPC]
	public void OnUnShootRPC()
	{
		print ("OnUnShootRPC");
		isNowShooting = false;
		RotateGunToDefaultPos ();
		characterAnimation.UnShoot();
		playerWeaponManager.curentGun.StopShoot();
	}
	
	public void Jump()
	{
		StartCoroutine (JumpCRT());
	}

	private IEnumerator JumpCRT()
	{
		for (int i = 0; i < 10; i++) {
			if (!characterController.isGrounded) {
				yield return null;
			} else {
				PhotonNetwork.RPC (photonView, "JumpRPC", PhotonTargets.All, false);
				break;
			}
		}
	}

	[PunRPC]
	public void JumpRPC()
	{
		if (!isStandingOnBall) {
			vertVelocity = jumpSpeed;
		} else {
			vertVelocity = jumpSpeed * 2;
		}
		characterAnimation.Jump ();
	}
	
	public void UpdateHP(float newVal, int fromWhom)
	{

		// Once hit points are at or below zero, only calls with fromWhom 0 change them; all others
		// return before anything else.
		if ((playerInfo.hitPoints <= 0) && (fromWhom!=0)) return;
		
		playerInfo.hitPoints = newVal;
		
		if (playerInfo.hitPoints <= 0) {
			playerInfo.hitPoints = 0;
			if (photonView.isMine) {
				string badGuyName = string.Empty;
				// Kill credit goes to Others, so the dying owner does not run
				// IncreaseMyKillerFragsCount itself; the killer is looked up by view id as a car
				// or a player for the message.
				PhotonNetwork.RPC(photonView, "IncreaseMyKillerFragsCount", PhotonTargets.Others, false, fromWhom);
				PhotonView killerPV = PhotonView.Find(fromWhom);
				if (killerPV != null) {
					if (killerPV.GetComponent<CarController>() != null) {
						badGuyName = killerPV.GetComponent<CarController>().carInfo.playerName;
					} else if (killerPV.GetComponent<PlayerController>() != null) {
						badGuyName = killerPV.GetComponent<PlayerController>().playerInfo.name;
					}
					GameWindow.instance.ShowBadGuyBitMe(badGuyName);
					ChatWidget.Instance.AddSimpleMessage(badGuyName + " shoot down " + playerInfo.name);
				}
			}
			// Runs on every client that sees hit points reach zero, not only the owner.
			StartCoroutine(DieCRT());
		}
		if (!photonView.isMine) {
			// Remote copies refresh their floating bar, while the owner refreshes the game window.
			hpBar.UpdateView (playerInfo.hitPoints, MAX_HP);
		}
		if (photonView.isMine) {
			print ("GameWindow.instance.UpdatePlayerHP()");
			GameWindow.instance.UpdatePlayerHP ();
		}
	}
	
	[PunRPC]
	public void IncreaseMyKillerFragsCount(int killerViewId)
	{
		GameController.instance.IncreaseThisGuyFragsCount (killerViewId);
	}
	
	void OnDestroy()
	{
	}

	public void ResetFragsCount()
	{
		FragsCount = 0;
		// AllBuffered keeps the RPC in the room, so players who join later also get the count.
		PhotonNetwork.RPC (photonView, "UpdateFragsCount", PhotonTargets.AllBuffered, false, FragsCount);
		GameWindow.instance.UpdateFrags (FragsCount);
	}
	public void IncreaseFragsCount()
	{
		FragsCount++;
		PhotonNetwork.RPC (photonView, "UpdateFragsCount", PhotonTargets.AllBuffered, false, FragsCount);
		GameWindow.instance.UpdateFrags (FragsCount);
	}
	
	[PunRPC]
	void UpdateFragsCount(int count)
	{
		FragsCount = count;
	}
	
	/// <returns>actionID (0) - Idle, (1) - Move </returns>
	public float GetActionID()
	{
		if (IsGrounded () == false) {

		}

		if (photonView.isMine) {
			// The owner treats input shorter than about 0.022 as idle; remote copies compare their
			// last two snapshots and count under 0.1 units of travel as idle, and fewer than two
			// snapshots count as idle.
			return moveNormalDir.sqrMagnitude < 0.0005f ? 0 : 1;
		} else {
			if (BufferedPositions.Count >= 2) {
				if ((BufferedPositions [BufferedPositions.Count - 1].pos - BufferedPositions [BufferedPositions.Count - 2].pos).sqrMagnitude < 0.01f) {
					return 0;
				} else {
					return 1;
				}
			} else {
				return 0;
			}
		}
		
	}
	
	public float GetRunDir()
	{
		// Zero input counts as forward.
		return moveNormalDir.y >= 0 ? 1 : -1;
	}
	
	public bool IsDestructed()
	{
		return (playerInfo.hitPoints <= 0 ? true : false);
	}
	
	private IEnumerator DieCRT()
	{
		isNowShooting = false;
		characterAnimation.Destruct ();
		hpBar.gameObject.SetActive (false);
		playerWeaponManager.OnPlayerCrash ();
		// Destruct animation, hidden bar and crashed weapons last 2.3 s before Respawn.
		yield return new WaitForSeconds(2.3f);
		Respawn ();
	}

	void Respawn()
	{
		lastDamagedMeViewId = 0;
		if (!photonView.isMine) {
			hpBar.gameObject.SetActive(true);
		}

		// Only the owner moves to a random spawn point, 2 units up, and heals to MAX_HP; every
		// instance resets its animation and weapons.
		if (photonView.isMine) {
			Transform spawnPoint = ArenaScript.instance.GetRandomPlayerRespawnPoint ();
			transform.position = spawnPoint.position + Vector3.up * 2;
			damageReciver.Heal(MAX_HP, true);
		}
		characterAnimation.OnRespawn ();
		playerWeaponManager.OnPlayerRespawn ();
	}
	
	public void EnterCar ()
	{
		// Every instance that calls this hides the hat, but only the owner sends the buffered RPC.
		playerClothingController.ShowHat (false);
		if (photonView.isMine) {
			PhotonNetwork.RPC (photonView, "EnterCarRPC", PhotonTargets.AllBuffered, false);
		}
	}

	[PunRPC]
	public void EnterCarRPC()
	{
		// Needs myCar set by SetMyCarRPC beforehand. The CharacterController is disabled so the
		// player just rides the car's PlayerPlacePivot.
		transform.SetParent (myCar.PlayerPlacePivot);
		transform.localPosition = Vector3.zero;
		bodyContainer.gameObject.SetActive (false);
		characterController.enabled = false;
		isHidden = true;
		if (hpBar != null) {
			hpBar.gameObject.SetActive (false);
		}
	}
	
	
	public void OutFromCar ()
	{
		if (photonView.isMine) {
			PhotonNetwork.RPC (photonView, "OutFromCarRPC", PhotonTargets.AllBuffered, false);
		}
	}

	[PunRPC]
	public void OutFromCarRPC ()
	{
		bodyContainer.gameObject.SetActive (true);
		characterController.enabled = true;
		playerClothingController.ShowHat (true);
		transform.SetParent (null);
		// The player is dropped 3 units above the car.
		transform.position = myCar.transform.position + Vector3.up * 3;
		isHidden = false;
		if (hpBar != null && !photonView.isMine) {
			hpBar.gameObject.SetActive (true);
		}
	}

	public void OnEnterTpsMode()
	{
		playerClothingController.ShowHat (true);
	}

	public void OnEnterFpsMode()
	{
		playerClothingController.ShowHat (false);
	}
	private float carButtonsCheckTimer;
	public double lastNetworkActiveTime;

	private void CheckGetInCarButtonState()
	{
		carButtonsCheckTimer += Time.deltaTime;
		// Checks every 0.5 s. A squared distance under 20 (about 4.5 units) shows the enter
		// button; over 1000 (about 31.6 units), or a car that is not alive, shows the call button.
		// Needs myCar set.
		if (carButtonsCheckTimer > 0.5f ) {
			carButtonsCheckTimer = 0;
			if ((transform.position - myCar.transform.position).sqrMagnitude < 20) {
				GameWindow.instance.ShowEnterCarBtn (true);
			} else {
				GameWindow.instance.ShowEnterCarBtn (false);
			}
			if ((transform.position - myCar.transform.position).sqrMagnitude > 1000) {
				GameWindow.instance.ShowCallMyCarCarBtn (true);
			} else if (!myCar.Alive) {
				GameWindow.instance.ShowCallMyCarCarBtn (true);
			} else {
				GameWindow.instance.ShowCallMyCarCarBtn (false);
			}
		}
	}

	public void SetMyCar(int carPhotonViewId)
	{
		PhotonNetwork.RPC (photonView, "SetMyCarRPC", PhotonTargets.AllBuffered, false, carPhotonViewId);
	}

	[PunRPC]
	private void SetMyCarRPC(int carPhotonViewId)
	{
		PhotonView pv = PhotonView.Find (carPhotonViewId);
		// An unknown view id leaves myCar unchanged.
		if (pv != null) {
			myCar = pv.GetComponent<CarController>();
		}
	}

	public void EnterPauseMode()
	{
		// Outside a car, in FPS the camera is detached first, and the pause RPC is sent one frame
		// later through EnterPauseModeCRT. The input controller is told in every case.
		if (!CarOrPlayerSwitcher.instance.IsInCar) {
			if (GameController.instance.cameraMode == CameraMode.FPS) {
				GameController.instance.mainCamera.transform.SetParent (null);
			}
			StartCoroutine (EnterPauseModeCRT ());
		}
		if (PlayerInputController.instance != null) {
			PlayerInputController.instance.OnEnterPauseMode();
		}
	}

	private IEnumerator EnterPauseModeCRT ()
	{
		yield return null;
		PhotonNetwork.RPC (photonView, "EnterPauseModeRPC", PhotonTargets.All, false);
	}

	[PunRPC]
	private void EnterPauseModeRPC()
	{
		isHidden = true;
		playerWeaponManager.StopAttack ();
		// Runs on every client, so each one turns its main camera on.
		GameController.instance.mainCamera.gameObject.SetActive (true);
		print ("EnterPauseModeRPC");
		bodyContainer.SetActive (false);
		if (hpBar != null) {
			hpBar.gameObject.SetActive (false);
		}
	}

	public void OutFromPauseMode()
	{
		if (!CarOrPlayerSwitcher.instance.IsInCar) {
			PhotonNetwork.RPC (photonView, "OutFromPauseModeRPC", PhotonTargets.All, false);
		}
	}

	[PunRPC]
	private void OutFromPauseModeRPC()
	{
		isHidden = false;
		bodyContainer.SetActive (true);
		// Only the owner in FPS puts the camera back on its FPSCameraPosition.
		if (photonView.isMine && GameController.instance.cameraMode == CameraMode.FPS) {
			GameController.instance.mainCamera.transform.SetParent (FPSCameraPosition);
		}
		if (hpBar != null && !photonView.isMine) {
			hpBar.gameObject.SetActive (true);
		}
	}

	private void UpdateThatImActive()
	{
		PhotonNetwork.RPC (photonView, "UpdateThatImActiveRPC", PhotonTargets.All, false);
	}

	[PunRPC]
	private void UpdateThatImActiveRPC()
	{
		// Every client, the sender included, stamps the time it received the heartbeat.
		lastNetworkActiveTime = PhotonNetwork.time;
	}

	

	/// <summary>
	/// time is the local network time when the snapshot arrived, which UpdateClonePosition compares
	/// against a 0.2 s delay.
	/// </summary>
	struct BufferRecord
	{
		public Vector3 pos;
		public Quaternion rot;
		public double time;
		
		public BufferRecord(Vector3 pos, Quaternion rot, double time)
		{
			this.pos = pos;
			this.rot = rot;
			this.time = time;
		}
	}
	
}
