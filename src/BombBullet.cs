/*
 * Bomb projectile moved by physics: on spawn its rigidbody velocity is set along its facing at the
 * inherited speed.
 */
using UnityEngine;

public class BombBullet : BaseBullet {
	public Rigidbody rb;
	protected override void OnTriggerEnter(Collider collider){
		base.OnTriggerEnter (collider);
	}
	public override void OnSpawn ()
	{
		SetFlightDir (transform.forward);
	}
	public void SetFlightDir(Vector3 dir){
		rb.velocity = dir * speed;
	}
}
