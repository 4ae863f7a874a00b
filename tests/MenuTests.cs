/*
 * Builds a small menu scene by hand for every test, since xUnit makes a new instance per test and
 * EngineLoop.Reset clears the static scene first. The scene holds the screens, each with its own
 * camera spot, the goods, the career race-button prefab and the shop's player with clothing
 * pivots. Tests switch screens through ScreenManager and press screen buttons. They then check
 * which screen and camera spot are shown, what the screens built, what is worn, and what
 * GameController.gameConfigData hands on to the game.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	readonly ScreenManager screens;
	readonly BaseScreen menu;
	readonly QuickGameScreen quick;
	readonly CareerScreen career;
	readonly PlayerStoreScreen store;
	readonly PlayerClothingController clothing;

	// the menu scene: screens, the goods (two hats, skins with and without eyes or smile), the shop's player
	public MenuTests() {
		// gameConfigData is static on GameController, so each test gets a fresh one to read names,
		// car ids and career index from.
		EngineLoop.Reset ();
		GameController.gameConfigData = new GameConfigData ();
		GameObject scene = new GameObject ("menu");
		// The scene stays inactive while its fields are filled, then is activated and stepped at
		// the end, so the components start with every reference set.
		scene.SetActive (false);
		Arena.Child (scene, "camera").AddComponent<Camera> ().tag = "MainCamera";
		DataModel data = Arena.Child (scene, "data").AddComponent<DataModel> ();
		Arena.BuildGoods (data);
		// Index 0 is the default hat from BuildGoods. The added "hat" differs from it, which lets
		// the store and clone tests tell a worn hat from the stored one.
		data.Hats = new[] { data.Hats[0], Arena.Good ("hat", Arena.Prefab ("hat")) };
		// These two skins allow only eyes or only a smile, for the per-flag test.
		data.Skins = new[] { data.Skins[0], SkinGood ("eyesOnly", true, false), SkinGood ("smileOnly", false, true) };

		screens = Arena.Child (scene, "screens").AddComponent<ScreenManager> ();
		screens.GarageScreen = Screen<GarageScreen> (scene, 0);
		menu = Screen<BaseScreen> (scene, 1);
		quick = Screen<QuickGameScreen> (scene, 2);
		quick.countOfOpponents = 3;
		// Three pivots for three opponents, at (0, 0, 20), (10, 0, 20) and (20, 0, 20).
		quick.CarsPivots = Pivots (scene, 3, 20);
		career = Screen<CareerScreen> (scene, 3);
		career.CarsPivots = Pivots (scene, 2, 40);
		// Five career races, each with a line-up of two car entries.
		career.CareerUnits = new CareerUnit[5];
		for(int i = 0; i < 5; i++) {
			career.CareerUnits[i].cars = new string[2];
		}
		// CareerScreen copies this prefab once per race under scrollContent; the tests read each
		// copy's CareeButtonItem and Button back from there.
		GameObject button = Arena.Prefab ("raceButton");
		button.AddComponent<RectTransform> ().sizeDelta = new Vector2 (200, 100);
		button.AddComponent<Button> ();
		CareeButtonItem item = button.AddComponent<CareeButtonItem> ();
		item.back = Arena.UI<Image> (button, "back");
		item.number = Arena.UI<Text> (button, "number");
		career.CareerButtonPrefab = button;
		career.scrollContent = Arena.UI<RectTransform> (scene, "races");
		career.CompletePrevRacesPanel = Arena.Child (scene, "lockedRace");
		career.CompletePrevRacesPanel.SetActive (false);
		career.RaceNumberLabel = Arena.UI<Text> (scene, "raceNumber");
		// Three separate sprite objects, so each race's back image can be matched by reference to
		// completed, current or closed.
		career.Completed = new Sprite ();
		career.Current = new Sprite ();
		career.Closed = new Sprite ();
		store = Screen<PlayerStoreScreen> (scene, 4);

		ShopController shop = Arena.Child (scene, "shop").AddComponent<ShopController> ();
		shop.balanceLabel = Arena.UI<Text> (scene, "balance");
		GameObject player = Arena.Child (scene, "player", 0, 0, -10);
		clothing = shop.playerClothingController = player.AddComponent<PlayerClothingController> ();
		clothing.playerRenderer = player.AddComponent<MeshRenderer> ();
		clothing.hatPivot = Arena.Child (player, "hat", 0, 1.9f).transform;
		clothing.eyesPivot = Arena.Child (player, "eyes", 0, 1.7f).transform;
		clothing.smilePivot = Arena.Child (player, "smile", 0, 1.5f).transform;
		clothing.gunPivot = Arena.Child (player, "gun", 0.3f, 1.4f).transform;
		clothing.shoesPivots = new[] { Arena.Child (player, "shoe").transform, Arena.Child (player, "shoe").transform };
		scene.SetActive (true);
		EngineLoop.Step ();
	}

	static T Screen<T>(GameObject scene, float x) where T : BaseScreen {
		T screen = Arena.UI<T> (scene, typeof (T).Name);
		// Each screen's camera spot is 10 units apart in x: the quick game screen at x 2 gets (20,
		// 5, -20).
		screen.camPos = Arena.Child (scene, "camPos", x * 10, 5, -20).transform;
		return screen;
	}

	static Transform[] Pivots(GameObject scene, int count, float z) {
		return Enumerable.Range (0, count).Select (i => Arena.Child (scene, "carPivot", i * 10, 0, z).transform).ToArray ();
	}

	static GoodItem SkinGood(string id, bool eyes, bool smile) {
		GameObject prefab = Arena.Prefab (id);
		Skin skin = prefab.AddComponent<Skin> ();
		skin.canWearEyes = eyes;
		skin.canWearSmile = smile;
		return Arena.Good (id, prefab);
	}

	// the car standing on each pivot
	static CarController[] CarsOn(Transform[] pivots) {
		return pivots.Select (pivot => {
			RaycastHit hit;
			// A ray from 5 above the pivot down 10 units must hit something. The car is taken from
			// that collider, so a non-car hit gives null.
			Assert.True (Physics.Raycast (pivot.position + Vector3.up * 5, -Vector3.up, out hit, 10));
			return hit.collider.GetComponent<CarController> ();
		}).ToArray ();
	}

	void AssertShown(BaseScreen screen) {
		Assert.Same (screen, screens.currentScreen);
		// Showing a screen must also have moved the main camera to within 0.01 of that screen's
		// camPos.
		Assert.True ((screen.camPos.position - Camera.main.transform.position).magnitude < 0.01f);
	}

	[Fact]
	public void QuickGamePreviewsStillBotCarsRefreshesThemAndStartsTheGarageWithThem() {
		screens.ShowScreen (menu);
		screens.ShowScreen (quick);
		EngineLoop.Run (1);
		CarController[] cars = CarsOn (quick.CarsPivots);
		// After a second the previews are parked: driving and weapons are off and the e-brake is
		// on. They stand on their pivots in x and z; height is not compared.
		Assert.All (cars, car => {
			Assert.False (car.enabled || car.carWeaponManager.enabled);
			Assert.True (car.vp.ebrakeInput > 0);
		});
		Assert.Equal (quick.CarsPivots.Select (pivot => pivot.position.x), cars.Select (car => car.transform.position.x));
		Assert.Equal (quick.CarsPivots.Select (pivot => pivot.position.z), cars.Select (car => car.transform.position.z));

		quick.OnRefrashCarsBtnClick ();
		EngineLoop.Run (0.1f);
		CarController[] fresh = CarsOn (quick.CarsPivots);
		// Destroyed cars compare equal to null through Unity's == on objects, so every old preview
		// must be gone.
		Assert.All (cars, car => Assert.True (car == null));
		Assert.Equal (3, GameController.gameConfigData.PlayerNames.Distinct ().Count ());

		quick.OnStartGameBtnClick ();
		AssertShown (screens.GarageScreen);
		// The car ids handed to the game match the fresh previews in pivot order.
		Assert.Equal (fresh.Select (car => car.carInfo.id), GameController.gameConfigData.CarIDs);
	}

	[Fact]
	public void CareerMarksTheRacesLocksClosedOnesAndPlaysTheCurrentOne() {
		// With race 1 as the last completed, races 0 and 1 show completed, 2 is current and 3 and
		// 4 are closed. The label counts from one, so index 2 reads "Race #3".
		PlayerPrefs.SetInt ("LastCompletedCareerRace", 1);
		screens.ShowScreen (menu);
		screens.ShowScreen (career);
		EngineLoop.Step ();
		CareeButtonItem[] races = Enumerable.Range (0, 5).Select (i => career.scrollContent.GetChild (i).GetComponent<CareeButtonItem> ()).ToArray ();
		Assert.Equal (new[] { career.Completed, career.Completed, career.Current, career.Closed, career.Closed }, races.Select (race => race.back.sprite));
		Assert.Equal ("Race #3", career.RaceNumberLabel.text);
		// a second line-up takes the last free name, then all names are free again
		races[2].GetComponent<Button> ().onClick.Invoke ();
		EngineLoop.Step ();
		Assert.All (GameController.gameConfigData.PlayerNames, Assert.NotNull);
		// Pressing a closed race opens the panel asking to finish the earlier races.
		races[3].GetComponent<Button> ().onClick.Invoke ();
		Assert.True (career.CompletePrevRacesPanel.activeSelf);
		career.OnBackBtn ();
		AssertShown (menu);

		screens.ShowScreen (career);
		career.OnPlayBtn ();
		AssertShown (screens.GarageScreen);
		// Play starts the current race, index 2.
		Assert.Equal (2, GameController.gameConfigData.careerIndex);
	}

	[Fact]
	public void StoreShowsTheBalanceAndBackReWearsTheStoredClothes() {
		// The stored balance of 250 appears as text once the store screen is shown.
		PlayerPrefs.SetInt ("Balance", 250);
		clothing.WearAllClothing ();
		screens.ShowScreen (menu);
		screens.ShowScreen (store);
		Assert.Equal ("250", ShopController.instance.balanceLabel.text);
		// A different hat is tried on in the store. Back re-wears the stored "cap", and after a
		// frame it is the only child under the hat pivot.
		clothing.WearHat ("hat");
		store.OnBackBtn ();
		EngineLoop.Step ();
		Assert.Equal (1, clothing.hatPivot.childCount);
		Assert.Equal ("cap(Clone)", clothing.hatPivot.GetChild (0).name);
		AssertShown (menu);
	}

	[Fact]
	public void SkinDecidesEyesAndSmileEachByItsOwnFlag() {
		PlayerPrefs.SetString ("SelectedSkin", "eyesOnly");
		// With eyesOnly only the eyes pivot gets a child; switching to smileOnly moves it to the
		// smile pivot, each after one frame.
		clothing.WearAllClothing ();
		EngineLoop.Step ();
		Assert.Equal (1, clothing.eyesPivot.childCount);
		Assert.Equal (0, clothing.smilePivot.childCount);
		PlayerPrefs.SetString ("SelectedSkin", "smileOnly");
		clothing.WearAllClothing ();
		EngineLoop.Step ();
		Assert.Equal (0, clothing.eyesPivot.childCount);
		Assert.Equal (1, clothing.smilePivot.childCount);
		// a bitten face on a skin without eyes: none
		clothing.BittedEyes = Arena.Good ("bitten", Arena.Prefab ("bitten"));
		clothing.ApplyBittedFace ();
		Assert.Equal (0, clothing.eyesPivot.childCount);
		PlayerPrefs.SetString ("SelectedSkin", "eyesOnly");
		clothing.WearAllClothing ();
		// On a skin with eyes the bitten eyes are added as the last child of the eyes pivot.
		clothing.ApplyBittedFace ();
		Assert.Equal ("bitten(Clone)", clothing.eyesPivot.GetChild (clothing.eyesPivot.childCount - 1).name);
	}

	[Fact]
	public void CloneClothingWearsTheGivenHatNotTheStoredOne() {
		// The clone is given "hat" while the stored hat stays the default, and only the given one
		// is worn.
		clothing.WearCloneClothing ("hat", "boots", "skin", "eyes", "smile");
		EngineLoop.Step ();
		Assert.Equal ("hat(Clone)", clothing.hatPivot.GetChild (0).name);
		Assert.Equal (1, clothing.hatPivot.childCount);
	}
}
