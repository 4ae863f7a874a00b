/*
 * Routes player damage and healing through Photon RPCs. Any client can call Damage or Heal, but
 * only the owning client works out the new hit points. It then sends UpdateHP as a buffered RPC to
 * all, so players joining later get the latest value.
 */
using UnityEngine;

public class PlayerDamageReciver : Photon.MonoBehaviour,IDamageReciver {

	private PlayerController myPlayer;

	private void Start () {
		myPlayer = GetComponent<PlayerController> ();
	}

	public void Damage(float val, int fromWhom = 0) {
		// A player who is no longer alive takes no more damage.
		if(!myPlayer.IsAlive ()) {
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
			// Hit points never drop below zero: 30 HP minus 45 damage gives 0.
			float v = Mathf.Max (myPlayer.playerInfo.hitPoints - damageVal, 0);
			photonView.RPC ("UpdateHP", PhotonTargets.AllBuffered, v, fromWhom);
		}
	}

	[PunRPC]
	void UpdateHP(float newVal, int fromWhom = 0) {
		myPlayer.UpdateHP (newVal, fromWhom);
	}

	public void Heal(float val, bool resetVal = false) {
		photonView.RPC ("HealRPC", PhotonTargets.All, val, resetVal);
	}

	[PunRPC]
	void HealRPC(float val, bool resetVal) {
		if(photonView.isMine) {
			if(resetVal) {
				myPlayer.playerInfo.hitPoints = val;
			} else {
				// AddHP takes an int, so a heal of 12.7 adds 12, while the reset path keeps the
				// exact float.
				myPlayer.playerInfo.AddHP ((int)val);
			}
			photonView.RPC ("UpdateHP", PhotonTargets.AllBuffered, myPlayer.playerInfo.hitPoints, 0);
		}
	}
}
