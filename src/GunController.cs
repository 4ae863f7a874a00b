/*
 * Drives one vehicle weapon. StartShoot sets the animation and looping audio, PushBullet spends
 * ammo and spawns pooled bullets at the pivots chosen by shootType, and StopShoot resets animation
 * and audio. Ammo is held in DataModel's temporary ammo keyed by gunID: Start reads it, PushBullet
 * and OnFindAmmo write it, and each change is mirrored in WeaponSelectionWidget. Only the owner of
 * the parent PhotonView decrements ammo, while every copy spawns bullets. Start must run first so
 * that parentPhotonView is set before PushBullet or CreateBullet use it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunController : MonoBehaviour
{
    public string gunID;
    public int maxAmmoCount = 100;
    public int OnFindAmmoCount = 5; // number of ammo to be added with OnFindAmmo
    public ShootType shootType;
    public Transform[] bulletPivots; //used with Queue ShootType
    public int parentViewID;
    public Animator animator;
    public AudioSource shootSound;
    public BulletType bulletType;
    public int currentAmmoCount;
    public bool isLoop;
    public bool isAudioLoop;
    public PhotonView parentPhotonView;
    public int targetPhotonViewId;
    float shootStartTime;
    private int shootedBulletsCount;

    /// <summary>
    /// Returns early when GameController.instance is null, leaving ammo and parentPhotonView unset.
    /// </summary>
    protected virtual IEnumerator Start()
    {
        if (GameController.instance == null)
        {
            yield break;
        }
        currentAmmoCount = DataModel.instance.CarGunsTempAmmo[gunID];
        WeaponSelectionWidget.instance.SetCurrentAmmo(currentAmmoCount);
        WeaponSelectionWidget.instance.SetMaxAmmo(maxAmmoCount);
        shootSound.loop = isLoop;
        parentPhotonView = GetComponentInParent<PhotonView>().photonView;
    }
    /// <summary>
    /// A targetViewId of -1, the default, means no homing target; the value is stored for
    /// CreateBullet. With no ammo, a dry fire plays and the shoot animation is switched off.
    /// </summary>
    public virtual void StartShoot(int targetViewId =-1)
    {
        CheckAudioOnStartShoot();

        if (currentAmmoCount <= 0)
        {
            if (animator != null)
            {
                animator.SetBool("shoot", false);
            }
            return;
        }
        targetPhotonViewId = targetViewId;
        if (animator != null)
        {
            // Non-looping weapons restart the shoot state on each call, while looping ones hold a
            // bool until StopShoot clears it.
            if (!isLoop)
            {
                animator.CrossFade("shoot", 0);
            }
            else
            {

                animator.SetBool("shoot", true);
            }
        }
        shootStartTime = Time.deltaTime;
    }
    protected virtual void CheckAudioOnStartShoot()
    {
        if(currentAmmoCount <= 0)
        {
            shootSound.Stop();
            shootSound.PlayOneShot(WeaponsPoolManager.instance.dryFireAudioClip);
        }
        else if (isAudioLoop && !shootSound.isPlaying)  
        {
            shootSound.Play();
        }
    }
    /// <summary>
    /// Runs once per PushBullet. Non-looping audio plays one shot per bullet, whereas looping audio
    /// was already started in CheckAudioOnStartShoot.
    /// </summary>
    protected virtual void CheckAudioOnPushBullet()
    {
        if (currentAmmoCount <= 0)
        {
            shootSound.Stop();
            shootSound.PlayOneShot(WeaponsPoolManager.instance.dryFireAudioClip);
        }
        else  if (!isAudioLoop)
        {
            shootSound.PlayOneShot(shootSound.clip);
        }
    }
    protected virtual void CheckAudioOnStopShoot()
    {
        if (isAudioLoop)
        {
            shootSound.Stop();
        }
    }
    public void PushBullet()
    {
        CheckAudioOnPushBullet();
        if (currentAmmoCount <= 0)
        {
            return;
        }
        // Remote copies skip the decrement, so only the owner's DataModel and widget change.
        if (parentPhotonView.isMine)
        {
            currentAmmoCount--;
            // handle negative values of ammo
            if (currentAmmoCount < 0)
            {
                currentAmmoCount = 0;
            }
            DataModel.instance.SetGunTempAmmoCount(gunID, currentAmmoCount);
            WeaponSelectionWidget.instance.SetCurrentAmmo(currentAmmoCount);
        }
        if (!isLoop)
        {
            shootSound.PlayOneShot(shootSound.clip);
        }
        if (shootType == ShootType.Single)
        {
            CreateBullet(bulletPivots[0]);
            shootedBulletsCount++;
        }
        else if (shootType == ShootType.Double)
        {
            CreateBullet(bulletPivots[0]);
            CreateBullet(bulletPivots[1]);
            shootedBulletsCount += 2;
        }
        else if (shootType == ShootType.Queue)
        {
            // Cycles through the pivots in turn. With 3 pivots, shots 0, 1, 2 and 3 use pivots 0,
            // 1, 2 and 0. The counter is shared with the Single and Double branches.
            CreateBullet(bulletPivots[shootedBulletsCount % bulletPivots.Length]);
            shootedBulletsCount++;
        }
    }

    void CreateBullet(Transform pivot)
    {
        var bullet = WeaponsPoolManager.instance.Shoot(bulletType, pivot.position, pivot.eulerAngles);
        var bulletController = bullet.GetComponent<BaseBullet>();

        bulletController.transform.position = pivot.position;
        bulletController.transform.eulerAngles = pivot.eulerAngles;
        bulletController.parentviewId = parentViewID;
        // isOriginal is true only when the parent PhotonView is owned locally.
        bulletController.isOriginal = parentPhotonView.isMine;
        bulletController.OnSpawn();
        // A target is set only when StartShoot received a view id and PhotonView.Find still
        // resolves it.
        if (bulletType == BulletType.HomingMissile && targetPhotonViewId != -1)
        {
            var target = PhotonView.Find(targetPhotonViewId);
            if (target != null)
            {
                bulletController.GetComponent<HomingMissile>().SetTarget(target.transform);
            }
        }
    }
    public virtual void StopShoot()
    {
        CheckAudioOnStopShoot();
        if (animator != null)
        {
            if (!isLoop)
            {
                animator.SetBool("shoot", false);
            }
            else
            {
                animator.SetBool("shoot", false);
                animator.Play("idle");
            }
        }
    }

    /// <summary>
    /// Adds OnFindAmmoCount to the stored count, then rereads it. For example, 3 stored plus 5
    /// gives 8, which is then shown in the widget.
    /// </summary>
    public void OnFindAmmo()
    {
        DataModel.instance.SetGunTempAmmoCount(gunID, DataModel.instance.CarGunsTempAmmo[gunID]+ OnFindAmmoCount);
        currentAmmoCount = DataModel.instance.CarGunsTempAmmo[gunID];
        WeaponSelectionWidget.instance.SetCurrentAmmo(currentAmmoCount);
    }
}
