/*
 * Keeps one list of copies per prefab, keyed by the prefab object. Bullets stay active until
 * something else turns them off, while effects are turned off here after particlesLifeTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hands out bullets and particle effects from pools: an inactive copy of the prefab is reused,
/// else a new one is made.
/// </summary>
public class WeaponsPoolManager : MonoBehaviour {
	public static WeaponsPoolManager instance;

	public GameObject HUDPrefab;
	public GameObject FirePrefab;
	public GameObject FumePrefab;
	public GameObject ExplosionPrefab;
	public GameObject CarHitParticlesPrefab;
	public GameObject BulletHitParticlesPrefab;
	public GameObject MissileHitParticlesPrefab;
	// indexed by BulletType
	public GameObject[] BulletPrefabs;

	public AudioClip CarExplosionSound;
	public AudioClip StrongHitSound;
	public AudioClip dryFireAudioClip;

	public float particlesLifeTime = 1.5f;

	/// <summary>
	/// Prefabs used in several BulletPrefabs slots share a single list here.
	/// </summary>
	private Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>> ();

	void Awake () {
		instance = this;
	}

	GameObject TakeFromPool(GameObject prefab, Vector3 position, Quaternion rotation) {
		if(!pools.ContainsKey (prefab)) {
			pools[prefab] = new List<GameObject> ();
		}
		// A destroyed copy compares equal to null and is skipped, but it stays in the list.
		GameObject item = pools[prefab].Find (pooled => pooled != null && !pooled.activeSelf);
		if(item == null) {
			item = (GameObject)Instantiate (prefab);
			pools[prefab].Add (item);
		}
		// Placement comes before activation, so code that runs on enable already sees the new
		// position and rotation.
		item.transform.position = position;
		item.transform.rotation = rotation;
		item.SetActive (true);
		return item;
	}

	public GameObject Shoot(BulletType type, Vector3 position, Vector3 euler) {
		// The enum value indexes the array, so the enum's order must match BulletPrefabs.
		return TakeFromPool (BulletPrefabs[(int)type], position, Quaternion.Euler (euler));
	}

	public void ShowBulletHitParticles(Vector3 position, Vector3 normal, BulletType type) {
		// Only GunBullet uses the bullet-hit effect; every other type uses the missile-hit effect.
		ShowParticles (type == BulletType.GunBullet ? BulletHitParticlesPrefab : MissileHitParticlesPrefab, position, normal);
	}

	public void ShowCarHitParticles(Vector3 position, Vector3 normal) {
		ShowParticles (CarHitParticlesPrefab, position, normal);
	}

	public void MakeCarExplosion(Vector3 position, Transform parent) {
		// The explosion is parented to the given transform so it moves with it. When reused, it is
		// parented again to the new target.
		ShowParticles (ExplosionPrefab, position, Vector3.up).transform.SetParent (parent);
	}

	GameObject ShowParticles(GameObject prefab, Vector3 position, Vector3 normal) {
		// The rotation turns the effect's up axis onto the surface normal; with a normal of
		// Vector3.up it stays unrotated.
		GameObject particles = TakeFromPool (prefab, position, Quaternion.FromToRotation (Vector3.up, normal));
		StartCoroutine (HideLater (particles));
		return particles;
	}

	IEnumerator HideLater(GameObject particles) {
		yield return new WaitForSeconds (particlesLifeTime);
		// The copy may be destroyed during the wait, for example along with the car it was
		// parented to, so it is checked first.
		if(particles != null) {
			particles.SetActive (false);
		}
	}
}
