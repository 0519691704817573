/*
 * Drives a large zombie that moves toward its own local left through its Rigidbody2D, either
 * walking or running, chosen once at random in Start. The walk or run coroutine is started when
 * the zombie becomes visible and paused when it leaves view. Each loop plays its Spine animation,
 * moves the body every frame and hands over to the Zombie ragdoll once the body tips over.
 * StopAnimation ends both loops and removes the rigidbody, which also ends the loops for good.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

public class BigZombie : MonoBehaviour
{
	public Zombie zombieScript;

	public SkeletonAnimation skeletonAnimation;

	public float walkAnimationSpeed = 1f;

	public float runAnimationSpeed = 1f;

	public float idleAnimationSpeed = 1f;

	public float runningSpeed = 1f;

	public float walkingSpeed = 1f;

	[Space(18f)]
	[SpineAnimation]
	public string idleAnimation;

	[SpineAnimation]
	public string walkAnimation;

	[SpineAnimation]
	public string runAnimation;

	private bool run;

	public Rigidbody2D _rigidbody2D;

	private IEnumerator moveZombie;

	private IEnumerator runZombie;

	private bool isZombieDead;

	private bool roarSoundPlayed;

	private void Start()
	{
		// Range(0, 99) with ints yields 0 to 98, so 50 of the 99 outcomes choose running, about
		// half.
		if (Random.Range(0, 99) < 50)
		{
			run = true;
		}
		// Both enumerators are built once and reused, so StartCoroutine after a stop resumes the
		// same loop instead of replaying the animation setup.
		moveZombie = Move();
		runZombie = Run();
		// Shifts the center of mass 0.6 units down along local y.
		Vector2 centerOfMass = _rigidbody2D.centerOfMass;
		centerOfMass.y -= 0.6f;
		_rigidbody2D.centerOfMass = centerOfMass;
	}

	private IEnumerator Run()
	{
		Spine.AnimationState animationState = skeletonAnimation.state;
		animationState.SetAnimation(0, runAnimation, true);
		animationState.TimeScale = runAnimationSpeed;
		// The loop ends once the rigidbody is destroyed, which Unity's null comparison reports as
		// null, and the idle animation then takes over.
		while (_rigidbody2D != null)
		{
			_rigidbody2D.MovePosition(transform.position + -transform.right * runningSpeed * Time.deltaTime);
			// A z rotation between 60 and 100 degrees counts as knocked over.
			if (transform.eulerAngles.z > 60f && transform.eulerAngles.z < 100f)
			{
				StopAnimation();
				Destroy(_rigidbody2D);
				zombieScript.ApplyRagdol();
			}
			yield return null;
		}
		animationState.SetAnimation(0, idleAnimation, true);
		animationState.TimeScale = idleAnimationSpeed;
	}

	private IEnumerator Move()
	{
		Spine.AnimationState animationState = skeletonAnimation.state;
		animationState.SetAnimation(0, walkAnimation, true);
		animationState.TimeScale = walkAnimationSpeed;
		while (_rigidbody2D != null)
		{
			_rigidbody2D.MovePosition(transform.position + -transform.right * walkingSpeed * Time.deltaTime);
			if (transform.eulerAngles.z > 60f && transform.eulerAngles.z < 100f)
			{
				StopAnimation();
				zombieScript.ApplyRagdol();
			}
			yield return null;
		}
		animationState.SetAnimation(0, idleAnimation, true);
		animationState.TimeScale = idleAnimationSpeed;
	}

	public void StartMove()
	{
		if (!isZombieDead)
		{
			if (run)
			{
				StartCoroutine(runZombie);
			}
			else
			{
				StartCoroutine(moveZombie);
			}
		}
	}

	public void StopAnimation()
	{
		isZombieDead = true;
		StopCoroutine(moveZombie);
		StopCoroutine(runZombie);
		Destroy(_rigidbody2D);
	}

	private void OnBecameVisible()
	{
		if (!roarSoundPlayed)
		{
			zombieScript.levelController.musicController.PlayZombieRoarSound();
			roarSoundPlayed = true;
		}
		gameObject.SetActive(true);
		StartMove();
		skeletonAnimation.enabled = true;
	}

	private void OnBecameInvisible()
	{
		StopCoroutine(moveZombie);
		StopCoroutine(runZombie);
		skeletonAnimation.enabled = false;
	}
}
