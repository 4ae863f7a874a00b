/*
 * Missile that keeps the base collision handling but replaces the impact effect: it shows hit
 * particles for its type at its own position, facing straight up, then recycles itself.
 */
using UnityEngine;

public class Missile : BaseBullet {
	public float damageRadius;
	// Use this for initialization
	void Start () {
	}
	protected override void OnTriggerEnter(Collider collider){
		base.OnTriggerEnter (collider);
	}
	public override void ShowBulletBoom(){
		WeaponsPoolManager.instance.ShowBulletHitParticles(transform.position,Vector3.up,type);
		if(audioSource != null){
		}

		OnRecycle ();
	}
	void DamageInRadius(){
	}
}
