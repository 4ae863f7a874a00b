/*
 * Holds the goods arrays set before Awake and exposes itself statically. Awake copies each gun
 * prefab's maxAmmoCount into CarGunsTempAmmo, so the gun arrays must be filled first. Id lookups
 * search the arrays linearly. Bought guns are those priced 0 or flagged in StorageController. Bot
 * names are handed out at random among the free ones.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

/// <summary>
/// The goods of the game and the bot names, filled in the scene.
/// </summary>
public class DataModel : MonoBehaviour {
	public static DataModel instance;

	public GoodItem[] Cars;
	public GoodItem[] CarGuns;
	public GoodItem[] PlayerGuns;
	public GoodItem[] Tyres;
	public GoodItem[] Skins;
	public GoodItem[] Hats;
	public GoodItem[] Shoes;
	public GoodItem[] Eyes;
	public GoodItem[] Smiles;
	public BotName[] BotNames;

	// ammo of each car and player gun for this match, by gun id
	public Dictionary<string, int> CarGunsTempAmmo = new Dictionary<string, int> ();

	void Awake () {
		instance = this;
		// Car and player guns share one dictionary, so a player gun with a car gun's id overwrites
		// that entry.
		foreach(GoodItem gun in CarGuns) {
			CarGunsTempAmmo[gun.id] = gun.prefab.GetComponent<GunController> ().maxAmmoCount;
		}
		foreach(GoodItem gun in PlayerGuns) {
			CarGunsTempAmmo[gun.id] = gun.prefab.GetComponent<GunController> ().maxAmmoCount;
		}
	}

	GoodItem GetById(GoodItem[] goods, string id) {
		// Returns the first good with the id, or GoodItem's default value when none matches.
		return Array.Find (goods, good => good.id == id);
	}

	public GoodItem GetCarById(string id) {
		return GetById (Cars, id);
	}

	public GoodItem GetCarGunById(string id) {
		return GetById (CarGuns, id);
	}

	public GoodItem GetPlayerGunById(string id) {
		return GetById (PlayerGuns, id);
	}

	public GoodItem GetWheelById(string id) {
		return GetById (Tyres, id);
	}

	public GoodItem GetSkinById(string id) {
		return GetById (Skins, id);
	}

	public GoodItem GetHatById(string id) {
		return GetById (Hats, id);
	}

	public GoodItem GetShoesById(string id) {
		return GetById (Shoes, id);
	}

	public GoodItem GetEyeById(string id) {
		return GetById (Eyes, id);
	}

	public GoodItem GetSmileById(string id) {
		return GetById (Smiles, id);
	}

	public GoodItem GetRandomCar() {
		// The upper bound is exclusive, so any car can be picked, and an empty Cars array throws.
		return Cars[Random.Range (0, Cars.Length)];
	}

	List<GunController> GetBoughtGuns(GoodItem[] guns) {
		List<GunController> bought = new List<GunController> ();
		foreach(GoodItem gun in guns) {
			// A price of 0 counts as bought without any saved flag.
			if(gun.price == 0 || StorageController.IsBought (gun.id)) {
				bought.Add (gun.prefab.GetComponent<GunController> ());
			}
		}
		return bought;
	}

	public List<GunController> GetBoughtCarGuns() {
		return GetBoughtGuns (CarGuns);
	}

	public List<GunController> GetBoughtPlayerGuns() {
		return GetBoughtGuns (PlayerGuns);
	}

	/// <summary>
	/// Adds the id when absent and otherwise replaces the count.
	/// </summary>
	public void SetGunTempAmmoCount(string gunId, int count) {
		CarGunsTempAmmo[gunId] = count;
	}

	/// <summary>
	/// Takes a random free name; when none is left, all names are freed first.
	/// </summary>
	public string GetFreeRandomBotName() {
		List<int> free = new List<int> ();
		for(int i = 0; i < BotNames.Length; i++) {
			if(BotNames[i].isFree) {
				free.Add (i);
			}
		}
		// When every name is taken, all are freed and the call runs again. With three names, the
		// fourth call frees all three and picks one of them.
		if(free.Count == 0) {
			ResetBotNames ();
			return GetFreeRandomBotName ();
		}
		int index = free[Random.Range (0, free.Count)];
		BotNames[index].isFree = false;
		return BotNames[index].name;
	}

	public void ResetBotNames() {
		for(int i = 0; i < BotNames.Length; i++) {
			BotNames[i].isFree = true;
		}
	}
}
