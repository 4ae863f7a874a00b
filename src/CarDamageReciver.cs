/*
 * Routes damage and healing through the car's owner. A Damage or Heal call is broadcast, only the
 * owner computes the new hit points, and the result goes out as a buffered UpdateHP RPC that every
 * client applies to CarController.
 */
using UnityEngine;

public class CarDamageReciver : Photon.MonoBehaviour,IDamageReciver {

	private CarController myCar;

	private void Start () {
		myCar = GetComponent<CarController> ();
	}

	public void Damage(float val, int fromWhom = 0) {
		if(!myCar.Alive) {
			return;
		}

		photonView.RPC ("DamageRPC", PhotonTargets.All, val, fromWhom);
		if(photonView.isMine) {
			GameWindow.instance.ShowDamageFX();
		}
	}

	[PunRPC]
	void DamageRPC(float damageVal, int fromWhom = 0) {
		if(photonView.isMine) {
			// Clamped at zero, so 30 damage on 20 HP sends 0.
			float v = myCar.currentHitPoints - damageVal;
			if(v < 0){
				v = 0;
			}
			photonView.RPC ("UpdateHP", PhotonTargets.AllBuffered, v, fromWhom);
		}
	}

	[PunRPC]
	void UpdateHP(float newVal, int fromWhom = 0) {
		GetComponent<CarController> ().UpdateHP (newVal, fromWhom);
	}

	public void Heal(float val, bool resetVal = false ) {
		photonView.RPC ("HealRPC", PhotonTargets.All, val);
	}
	[PunRPC]
	public void HealRPC(float val) {
		if(photonView.isMine) {
			float v = GetComponent<CarController> ().currentHitPoints + val;
			photonView.RPC ("UpdateHP", PhotonTargets.AllBuffered, v, 0);
		}
	}
}
