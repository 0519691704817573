/*
 * Walks a Spine-animated zombie to the left with a Rigidbody2D while it is on screen, and hands it
 * to a ragdoll once it tips over. One Move enumerator is created in Start, then started and
 * stopped by the visibility callbacks. Spine animation events toggle canMove, so the body only
 * advances during the marked parts of the walk cycle. StopAnimation ends walking for good by
 * setting isZombieDead and destroying the rigidbody, which also keeps StartMove from resuming.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using Event = Spine.Event;

public class SmallZombie : MonoBehaviour
{
    public Zombie zombieScript;
    public SkeletonAnimation skeletonAnimation;
    [Space(18), SpineAnimation] public string walkAnimation;
    [SpineAnimation] public string idleAnimation;
    public float idleAnimationSpeed = 0.7f;
    public float walkAnimationSpeed = 1;
    public float walkSpeed = 1;
    public Rigidbody2D _rigidbody2D;

    IEnumerator moveZombie;
    private bool canMove;
    private bool isZombieDead;
    private bool roarSoundPlayed;

    void Start()
    {
        // Kept in a field so StopCoroutine and a later StartCoroutine act on the same enumerator,
        // which resumes where it paused instead of starting over.
        moveZombie = Move();
        Vector2 centerOfMass = _rigidbody2D.centerOfMass;
        // Lowering the centre of mass by 0.6 local units makes the body harder to tip over.
        centerOfMass.y -= 0.6f;
        _rigidbody2D.centerOfMass = centerOfMass;
    }
    private void HandleEvent(TrackEntry trackEntry, Event e)
    {        
        if (e.Data.Name == "nohadole")
        {
            canMove = true;
        }
        else if (e.Data.Name == "nohahore")
        {
            canMove = false;
        }
    }
    IEnumerator Move()
    {
        Spine.AnimationState state = skeletonAnimation.state;
        canMove = false;
        state.SetAnimation(0, walkAnimation, true);
        state.TimeScale = walkAnimationSpeed;
        while (_rigidbody2D != null)
        {
            if (canMove == true)
                _rigidbody2D.MovePosition(transform.position + (-transform.right * walkSpeed * Time.deltaTime));

            // A Z rotation between 60 and 100 degrees counts as fallen over.
            if (transform.eulerAngles.z > 60 && transform.eulerAngles.z < 100)
            {
                StopAnimation();
                zombieScript.ApplyRagdol();
            }
            yield return null;
        }
        state.SetAnimation(0, idleAnimation, true);
        state.TimeScale = idleAnimationSpeed;

    }
    public void StartMove()
    {
        if (isZombieDead)
            return;
        StartCoroutine(moveZombie);
    }
    private void OnBecameVisible()
    {
        gameObject.SetActive(true);
        StartMove();
        skeletonAnimation.enabled = true;
        skeletonAnimation.state.Event += HandleEvent;
    }
    private void OnBecameInvisible()
    {
        // The roar plays only the first time the zombie leaves the screen.
        if (!roarSoundPlayed)
        {
            zombieScript.levelController.musicController.PlayZombieRoarSound();
            roarSoundPlayed = true;
        }
        StopCoroutine(moveZombie);
        skeletonAnimation.enabled = false;
    }
    public void StopAnimation()
    {
        isZombieDead = true;
        StopCoroutine(moveZombie);
        Destroy(_rigidbody2D);
    }
}
