/*
 * Dresses the player by spawning cosmetic prefabs (hat, a pair of shoes, eyes, smile, gun) as
 * children of pivot transforms, and applies a skin by swapping the player renderer's texture. Item
 * ids are resolved through DataModel. WearAllClothing and the re-wears inside ApplySkin read their
 * ids from the selections held in StorageController. currentSkin is shared state: WearEyes,
 * WearSmile and ApplyBittedFace read its flags, so Start or ApplySkin must set it before any of
 * them run. Each Wear method destroys the previous instance of its slot before spawning a new one,
 * which keeps one instance per slot.
 */
using UnityEngine;

public class PlayerClothingController : MonoBehaviour {
	public Transform hatPivot;
	public Transform gunPivot;
	public Transform eyesPivot;
	public Transform smilePivot;
	public Transform[ ] shoesPivots;
	public GameObject currentHat;
	public GameObject leftShoes;
	public GameObject rightShoes;
	public GameObject currentSmile;
	public GameObject currentEyes;
	public GameObject currentGun;
	public Renderer playerRenderer;
	/// <summary>
	/// Skin component taken from the skin prefab asset rather than from a spawned copy; only its
	/// flags and texture are read.
	/// </summary>
	Skin currentSkin;
	/// <summary>
	/// Item whose prefab ApplyBittedFace spawns directly, without a DataModel lookup.
	/// </summary>
	public GoodItem BittedEyes;
	public GoodItem BittedSmile;

	void Start() {
		// Only the Skin flags are cached here; the texture is applied later, when ApplySkin runs.
		currentSkin = DataModel.instance.GetSkinById(StorageController.SelectedSkin).prefab.GetComponent<Skin>();

	}

	/// <summary>
	/// Skin is applied before eyes and smile because ApplySkin replaces currentSkin, whose
	/// canWearEyes and canWearSmile flags decide whether eyes and smile are spawned.
	/// </summary>
	public void WearAllClothing ( ) {
		WearHat(StorageController.SelectedHat);
		WearShoes(StorageController.SelectedShoes);		
		ApplySkin(StorageController.SelectedSkin);
		WearPlayerGun(StorageController.SelectedPlayerGun);

		WearEyes(StorageController.SelectedEyes);		
		WearSmile(StorageController.SelectedSmile);		

	}
	/// <summary>
	/// Uses the given ids instead of the stored selections. An empty playerGunId leaves the current
	/// gun in place.
	/// </summary>
	public void WearCloneClothing ( string hatId, string shoesId, string skinId, string eyesId, string smileId, string playerGunId = "") {
		WearShoes(shoesId);		
		// ApplySkin re-wears smile, eyes and hat from the stored selections, so the given hat,
		// eyes and smile are worn after it.
		ApplySkin(skinId);
		WearHat(hatId);
		if(playerGunId!=string.Empty)
			WearPlayerGun(playerGunId);

		WearEyes(eyesId);		
		WearSmile(smileId);	

	}

	public void WearHat ( string hatId ) {
		if ( currentHat != null ) Destroy(currentHat);
		GoodItem item = DataModel.instance.GetHatById(hatId);
		// Spawned at the pivot's world pose, then parented, with its local position and scale
		// reset so it sits exactly on the pivot and takes on the pivot's scale.
		currentHat = Instantiate( item.prefab, hatPivot.position, hatPivot.rotation ) as GameObject;
		currentHat.transform.SetParent( hatPivot );
		currentHat.transform.localPosition = Vector3.zero;
		currentHat.transform.localScale = new Vector3(1,1,1);
	}
	
	/// <summary>
	/// shoesPivots needs at least two entries: index 0 holds the left shoe and index 1 the right,
	/// both spawned from the same prefab.
	/// </summary>
	public void WearShoes ( string id ) {
		if ( leftShoes != null ) Destroy(leftShoes);
		if ( rightShoes != null ) Destroy(rightShoes);
		GoodItem item = DataModel.instance.GetShoesById(id);
		leftShoes = Instantiate( item.prefab, shoesPivots[0].position, shoesPivots[0].rotation ) as GameObject;
		leftShoes.transform.SetParent( shoesPivots[0] );
		leftShoes.transform.localPosition = Vector3.zero;
		leftShoes.transform.localScale = new Vector3(1,1,1);

		rightShoes = Instantiate( item.prefab, shoesPivots[1].position, shoesPivots[1].rotation ) as GameObject;
		rightShoes.transform.SetParent( shoesPivots[1] );
		rightShoes.transform.localPosition = Vector3.zero;
		rightShoes.transform.localScale = new Vector3(1,1,1);
	}

	public void ApplySkin  (string id) {
		GoodItem skinItem = DataModel.instance.GetSkinById(id);
		currentSkin = skinItem.prefab.GetComponent<Skin>();
		// Reading Renderer.material gives this renderer its own material instance, so only this
		// player's texture changes.
		playerRenderer.material.mainTexture = currentSkin.texture;
		// Smile, eyes and hat are re-worn after currentSkin changes, so the new skin's
		// canWearSmile and canWearEyes flags take effect at once.
		WearSmile(StorageController.SelectedSmile);		
		WearEyes(StorageController.SelectedEyes);		
		WearHat(StorageController.SelectedHat);		
	}

	/// <summary>
	/// When bittedItem is given, it is used in place of the id lookup and id is ignored.
	/// </summary>
	public void WearSmile ( string id,GoodItem bittedItem = null ) {
		if ( currentSmile != null ) Destroy(currentSmile);
		// The old smile is destroyed even when the new skin disallows one.
		if(currentSkin.canWearSmile) {
			GoodItem item =bittedItem == null? DataModel.instance.GetSmileById(id) : bittedItem;
			currentSmile = Instantiate( item.prefab,smilePivot.position, smilePivot.rotation ) as GameObject;
			currentSmile.transform.SetParent( smilePivot );
			currentSmile.transform.localPosition = Vector3.zero;
			currentSmile.transform.localScale = new Vector3(1,1,1);
		}
	}

	public void WearEyes ( string id, GoodItem bittedItem = null ) {
		if ( currentEyes != null ) Destroy(currentEyes);
		if(currentSkin.canWearEyes) {
			GoodItem item =bittedItem == null? DataModel.instance.GetEyeById(id): bittedItem;
			currentEyes = Instantiate( item.prefab,eyesPivot.position, eyesPivot.rotation ) as GameObject;
			currentEyes.transform.SetParent( eyesPivot );
			currentEyes.transform.localPosition = Vector3.zero;
			currentEyes.transform.localScale = new Vector3(1,1,1);
		}
	}

	public void WearPlayerGun ( string id ) {
		if ( currentGun != null ) Destroy(currentGun);
		GoodItem item = DataModel.instance.GetPlayerGunById(id);
		currentGun = Instantiate( item.prefab, gunPivot.position, gunPivot.rotation ) as GameObject;
		currentGun.transform.SetParent( gunPivot );
		currentGun.transform.localPosition = Vector3.zero;
		currentGun.transform.localScale = new Vector3(1,1,1);

	}

	/// <summary>
	/// Only toggles visibility, so the hat instance is kept; with no hat worn, the call does
	/// nothing.
	/// </summary>
	public void ShowHat(bool v) {
		if ( currentHat != null ) {
			currentHat.SetActive(v);
		}
	}

	/// <summary>
	/// Destroys the current eyes first, as WearEyes does, so only the bitten ones are worn.
	/// </summary>
	public void ApplyBittedFace() {
		if ( currentEyes != null ) Destroy(currentEyes);
		// A skin with canWearEyes false ends up with no eyes at all, because the old ones were
		// already destroyed.
		if(currentSkin.canWearEyes) {
			currentEyes = Instantiate( BittedEyes.prefab,eyesPivot.position, eyesPivot.rotation ) as GameObject;
			currentEyes.transform.SetParent( eyesPivot );
			currentEyes.transform.localPosition = Vector3.zero;
			currentEyes.transform.localScale = new Vector3(1,1,1);
		}
	}
}
