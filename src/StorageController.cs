/*
 * Read-only accessors. Each selected-good getter falls back to the first entry of the matching
 * DataModel array, so DataModel.instance must exist with non-empty arrays before any of them is
 * read.
 */
using UnityEngine;

/// <summary>
/// The player's saved choices and progress, kept in PlayerPrefs under the names of the properties.
/// </summary>
public static class StorageController {

	public static string PlayerName {
		// Defaults to "Player" while no name has been saved.
		get { return PlayerPrefs.GetString ("PlayerName", "Player"); }
	}

	public static string SelectedCar {
		// The stored id is returned without being checked against Cars, so a stale id gets no
		// match from GetCarById.
		get { return PlayerPrefs.GetString ("SelectedCar", DataModel.instance.Cars[0].id); }
	}

	public static string SelectedCarGun {
		get { return PlayerPrefs.GetString ("SelectedCarGun", DataModel.instance.CarGuns[0].id); }
	}

	public static string SelectedPlayerGun {
		get { return PlayerPrefs.GetString ("SelectedPlayerGun", DataModel.instance.PlayerGuns[0].id); }
	}

	public static string SelectedSkin {
		get { return PlayerPrefs.GetString ("SelectedSkin", DataModel.instance.Skins[0].id); }
	}

	public static string SelectedHat {
		get { return PlayerPrefs.GetString ("SelectedHat", DataModel.instance.Hats[0].id); }
	}

	public static string SelectedShoes {
		get { return PlayerPrefs.GetString ("SelectedShoes", DataModel.instance.Shoes[0].id); }
	}

	public static string SelectedEyes {
		get { return PlayerPrefs.GetString ("SelectedEyes", DataModel.instance.Eyes[0].id); }
	}

	public static string SelectedSmile {
		get { return PlayerPrefs.GetString ("SelectedSmile", DataModel.instance.Smiles[0].id); }
	}

	/// <summary>
	/// -1 while no career race is won.
	/// </summary>
	public static int LastCompletedCareerRace {
		get { return PlayerPrefs.GetInt ("LastCompletedCareerRace", -1); }
	}

	public static int Balance {
		// Defaults to 0 while nothing has been saved.
		get { return PlayerPrefs.GetInt ("Balance", 0); }
	}

	public static bool IsBought(string goodId) {
		// The key is "Bought" followed by the id, such as "Boughtminigun". Only a stored 1 counts,
		// and a missing key reads as 0, which means not bought.
		return PlayerPrefs.GetInt ("Bought" + goodId, 0) == 1;
	}
}
