/*
 * Waits one frame at a time until the player's weapon manager has a current gun, then caches it as
 * a PlayerGunController so PushBullet can forward to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnimEvents : MonoBehaviour
{
	public PlayerGunController gunController;
	public PlayerController p;
	
	IEnumerator Start()
	{
		p = GetComponent<PlayerController>();
		while (p.playerWeaponManager.curentGun == null) {
			yield return null;
		}
		gunController = (PlayerGunController)p.playerWeaponManager.curentGun;
	}
	
	public void PushBullet()
	{
		gunController.PushBullet();
	}
}
