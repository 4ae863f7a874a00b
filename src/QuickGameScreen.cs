/*
 * Shows a lineup of randomly picked opponent cars on pivots and writes their ids and bot names
 * into GameController.gameConfigData for the next match. Each Show or refresh destroys the old
 * previews and, one frame later, builds a new set; Hide only clears them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuickGameScreen : BaseScreen
{
	/// <summary>
	/// Needs at least countOfOpponents entries, since UpdateCars places opponent i on pivot i.
	/// </summary>
	public Transform[ ] CarsPivots;
	public int countOfOpponents = 5;
	private List<GameObject> PrevievCars = new List<GameObject> (  );

	void Start ( ) {
	}

	void UpdateCars() {
		// Reset before the loop, which draws one free bot name per car.
		DataModel.instance.ResetBotNames();
		GoodItem[] appliedCars = new GoodItem[countOfOpponents];
		string[] carIds = new string[countOfOpponents];
		string[] botNames = new string[countOfOpponents];
		for ( int i = 0; i < appliedCars.Length; i ++) {
			appliedCars[i] = DataModel.instance.GetRandomCar();
			GameObject previewCar = Instantiate( appliedCars[i].prefab, CarsPivots[i].position, CarsPivots[i].rotation ) as GameObject;
			// The preview is held in place with the e-brake, and its control and weapon components
			// are disabled.
			previewCar.GetComponent<VehicleParent>().SetEbrake(10);
			previewCar.GetComponent<CarController>().enabled = false;
			previewCar.GetComponent<CarWeaponManager>().enabled = false;
			previewCar.GetComponent<CarController>().enabled = false;
			PrevievCars.Add(previewCar);
			carIds[i] = appliedCars[i].id;
			botNames[i] = DataModel.instance.GetFreeRandomBotName();
		}
		// Both arrays replace the config wholesale; index i in each matches the car on pivot i.
		GameController.gameConfigData.CarIDs  = carIds;
		GameController.gameConfigData.PlayerNames = botNames;
	}

	public void OnStartGameBtnClick() {
		GarageScreen.onlyGarageMode = false;
		ScreenManager.instance.ShowScreen(ScreenManager.instance.GarageScreen);

	}

	public void OnRefrashCarsBtnClick() {
		StartCoroutine(ClearCars());
	}

	IEnumerator ClearCars ( bool createNew = true ) {
		for ( int i = PrevievCars.Count - 1; i >= 0; i -- ) {
			if(PrevievCars[i] != null) Destroy ( PrevievCars[i] );
		}
		// Unity destroys objects at the end of the frame, so waiting one frame lets the old cars
		// go before the new ones spawn.
		yield return null;
		if(createNew)
			UpdateCars();
	}

	public void OnBackBtnClick() {
		ScreenManager.instance.ShowPreviousScreen();
	}

	public override void Show() {
		base.Show();
		StartCoroutine(ClearCars());
	}

	public override void Hide() {
		base.Hide();
		StartCoroutine(ClearCars(false));
	}
}
