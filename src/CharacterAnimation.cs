/*
 * Mirrors a PlayerController's state into an Animator: Update copies the action id, run direction
 * and weapon index into float parameters every frame, and the other public methods set the
 * IsAttack and IsDestructed bools or play states when called.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
	public PlayerController  characterMotor;
	public Animator			 animator;
	
	void Update()
	{
		UpdateAnimatorParams();
	}

	public void UpdateWeaponIndex()
	{
		animator.SetFloat ("WeaponIndex", characterMotor.playerWeaponManager.WeaponIndexForAnimator);
	}
	
	void UpdateAnimatorParams()
	{
		animator.SetFloat ("ActionID", characterMotor.GetActionID ());
		animator.SetFloat ("RunDir",   characterMotor.GetRunDir ()  );
		animator.SetFloat ("WeaponIndex", characterMotor.playerWeaponManager.WeaponIndexForAnimator);
	}

	public void Shoot()
	{
		// IsAttack stays true after this until UnShoot, SetIsAttackParam(false) or OnRespawn
		// clears it.
		animator.Play ("TopLayer.Attack");
		animator.SetBool("IsAttack", true);
	}

	public void UnShoot()
	{
		animator.SetBool("IsAttack", false);
	}

	public void Destruct()
	{
		animator.SetBool ("IsDestructed", true);
	}

	public void OnRespawn()
	{
		animator.SetBool("IsDestructed",false);
		animator.SetBool("IsAttack", false);
	}

	public void Jump()
	{
		// Plays the Jump state on animator layer index 1.
		animator.Play ("Jump", 1);
	}

	public void SetIsAttackParam(bool param)
	{
		animator.SetBool ("IsAttack", param);
	}
}
