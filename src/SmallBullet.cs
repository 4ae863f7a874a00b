/*
 * Bullet that resolves its hit at spawn: a line cast up to 500 units ahead finds what it will
 * strike, and an impact is scheduled after the travel time. Only the copy flagged original stores
 * a damage target, so other copies show the impact without dealing damage; the firer's own car
 * gets no impact.
 */
using UnityEngine;
using System.Collections;

public class SmallBullet : BaseBullet {
	IDamageReciver targetDamageReciver;
    protected override void Update ()
	{
		base.Update ();
		CheckLifeTime ();
	}

	public override void OnSpawn ()
	{
		base.OnSpawn ();
		RaycastForTarget ();
	}
	public override void OnRecycle ()
	{
		base.OnRecycle ();
		// Cleared so a reused instance never damages the previous shot's target.
		targetDamageReciver = null;
	}

	protected override void RaycastForTarget ()
	{
		targetDamageReciver = null;
		RaycastHit hitInfo;
		if (Physics.Linecast (transform.position, transform.position+transform.forward*500, out hitInfo)) {
			bool scheduleImpact = true;
			hitPoint = hitInfo.point;
			hitNormal = hitInfo.normal;
			if (isOriginal) {
				if (hitInfo.collider.CompareTag ("Car")) {
					if (parentviewId != hitInfo.collider.GetComponent<CarController>().photonView.viewID) {
						targetDamageReciver = hitInfo.collider.GetComponent<CarController> ().damageReciver;
						scheduleImpact = true;
					} else {
						scheduleImpact = false;
					}
				}
			} else {
				if (hitInfo.collider.CompareTag ("Car")) {
					if (parentviewId != hitInfo.collider.GetComponent<CarController>().photonView.viewID) {
						scheduleImpact = true;
					} else {
						scheduleImpact = false;
					}
				}
			}
			if (scheduleImpact) {
				// Delay is distance over speed, e.g. a hit 50 units away at speed 100 lands after
				// 0.5 s.
				StartCoroutine (DamageTargetAndBoomIE((hitPoint - transform.position).magnitude / speed));
			}
		}
	}

	void DamageTargetAndBoom ()
	{
		if (targetDamageReciver != null) {
			targetDamageReciver.Damage (damage,parentviewId);
		}
		ShowBulletBoom ();
	}

	IEnumerator DamageTargetAndBoomIE(float t){
		yield return new WaitForSeconds (t);
		if (targetDamageReciver != null) {
			targetDamageReciver.Damage (damage, parentviewId);
		}
		ShowBulletBoom ();
	}
}
