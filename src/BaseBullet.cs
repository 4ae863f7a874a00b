using UnityEngine;

/// <summary>
/// A pooled bullet: it flies forward from its spawn, hits what it touches and goes back to the pool.
/// </summary>
public class BaseBullet : MonoBehaviour {
	public float speed = 50;
	public float damage = 10;
	public float lifeTime = 3;
	public BulletType type;
	public AudioSource audioSource;
	[HideInInspector]
	public Vector3 hitPoint;
	[HideInInspector]
	public Vector3 hitNormal;
	[HideInInspector]
	public int parentviewId;
	// true on the shooter's client, whose bullets deal the damage
	[HideInInspector]
	public bool isOriginal;
	protected float spawnTime;

	protected virtual void Update () {
		// a bullet with a Rigidbody is moved by it
		if(GetComponent<Rigidbody> () == null) {
			transform.position += transform.forward * speed * Time.deltaTime;
		}
	}

	protected void CheckLifeTime () {
		if(Time.time - spawnTime > lifeTime) {
			OnRecycle ();
		}
	}

	protected virtual void OnTriggerEnter(Collider collider) {
		PhotonView view = collider.GetComponentInParent<PhotonView> ();
		if(view != null && view.viewID == parentviewId) {
			return;
		}
		hitPoint = transform.position;
		hitNormal = -transform.forward;
		IDamageReciver reciver = collider.GetComponentInParent<IDamageReciver> ();
		if(isOriginal && reciver != null) {
			reciver.Damage (damage, parentviewId);
		}
		ShowBulletBoom ();
	}

	public virtual void OnSpawn () {
		spawnTime = Time.time;
	}

	public virtual void OnRecycle () {
		gameObject.SetActive (false);
	}

	public virtual void ShowBulletBoom () {
		WeaponsPoolManager.instance.ShowBulletHitParticles (hitPoint, hitNormal, type);
		OnRecycle ();
	}

	protected virtual void RaycastForTarget () {
	}
}
