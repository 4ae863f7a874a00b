/*
 * A Missile that turns toward its target by at most turnSpeed degrees per second before the base
 * update runs. At 90 and 60 frames a second, that is 1.5 degrees a frame. OnRecycle clears the
 * target so a reused missile starts with none.
 */
using UnityEngine;

public class HomingMissile : Missile {
	public float turnSpeed = 90;
	private Transform target;

	public void SetTarget(Transform target) {
		this.target = target;
	}

	protected override void Update () {
		if(target != null) {
			Quaternion toTarget = Quaternion.LookRotation (target.position - transform.position);
			transform.rotation = Quaternion.RotateTowards (transform.rotation, toTarget, turnSpeed * Time.deltaTime);
		}
		base.Update ();
	}

	public override void OnRecycle () {
		base.OnRecycle ();
		target = null;
	}
}
