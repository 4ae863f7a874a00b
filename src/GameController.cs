using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Creates the match: our car with our player seated in it and a bot for each car of the line-up.
/// </summary>
public class GameController : MonoBehaviour {
	public static GameController instance;
	public static bool isOffline;
	public static GameConfigData gameConfigData = new GameConfigData ();

	public CarController ourCar;
	public PlayerController ourPlayer;
	public List<CarController> OtherCars = new List<CarController> ();
	public CameraMode cameraMode;
	public Camera mainCamera;
	public GameObject playerPrefab;

	public static bool isOnline {
		get { return !isOffline; }
	}

	void Awake () {
		instance = this;
	}

	void Start () {
		ourCar = CreateCar (StorageController.SelectedCar);
		ourPlayer = ((GameObject)Instantiate (playerPrefab, ourCar.transform.position, ourCar.transform.rotation)).GetComponent<PlayerController> ();
		// the order that PlayerClothingController.WearCloneClothing takes, then our name for the clones
		ourPlayer.photonView.instantiationData = new object[] {
			StorageController.SelectedHat,
			StorageController.SelectedShoes,
			StorageController.SelectedSkin,
			StorageController.SelectedEyes,
			StorageController.SelectedSmile,
			StorageController.PlayerName
		};
		ourPlayer.SetMyCar (ourCar.photonView.viewID);
		ourCar.SetMyPlayer (ourPlayer.photonView.viewID);
		CarOrPlayerSwitcher.instance.GetInCar ();

		for(int i = 0; i < gameConfigData.CarIDs.Length; i++) {
			CarController bot = CreateCar (gameConfigData.CarIDs[i]);
			bot.gameObject.AddComponent<BotController> ();
			bot.carInfo.playerName = gameConfigData.PlayerNames[i];
		}
	}

	CarController CreateCar(string carId) {
		Transform point = ArenaScript.instance.GetRandomCarRespawnPoint ();
		CarController car = ((GameObject)Instantiate (DataModel.instance.GetCarById (carId).prefab, point.position, point.rotation)).GetComponent<CarController> ();
		OtherCars.Add (car);
		return car;
	}

	public void OnNewCarJoined(CarController car) {
		if(!OtherCars.Contains (car)) {
			OtherCars.Add (car);
		}
	}

	public void OnCarDisconnected(CarController car) {
		OtherCars.Remove (car);
	}

	/// <summary>
	/// Credits a frag to the car or player of that view when it is ours.
	/// </summary>
	public void IncreaseThisGuyFragsCount(int viewId) {
		PhotonView view = PhotonView.Find (viewId);
		if(view == null || !view.isMine) {
			return;
		}
		if(view.GetComponent<CarController> () != null) {
			view.GetComponent<CarController> ().IncreaseFragsCount ();
		} else if(view.GetComponent<PlayerController> () != null) {
			view.GetComponent<PlayerController> ().IncreaseFragsCount ();
		}
	}
}
