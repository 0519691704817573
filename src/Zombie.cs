/*
 * Turns a zombie into a Spine ragdoll when the player's car or drill hits it, or when ApplyRagdol
 * is called. Start finds the shared LevelController and picks small or big by which script is
 * attached. A collision chooses a force from its contact layer and the zombie's size. HitZombie
 * then counts the hit, plays a splat and launches the ragdoll. The ragdollApplied flag lets each
 * path act only once.
 */
using UnityEngine;
using Spine.Unity.Modules;

public class Zombie : MonoBehaviour
{
    public SkeletonRagdoll2D skeletonRagdoll;
    public Collider2D[] colliders;
    /// <summary>
    /// Cleared in Start when no SmallZombie is found; false selects the BigZombie script, larger
    /// forces and a hit worth three.
    /// </summary>
    bool isSmallZombie = true;
    public LevelController levelController;

    /// <summary>
    /// Once set by HitZombie or ApplyRagdol, collisions and both methods return at once.
    /// </summary>
    private bool ragdollApplied;
    private bool isZombieDead;
    private SmallZombie smallZombieScript;
    private BigZombie bigZombieScript;
    void Start()
    {
        levelController = GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelController>();

        smallZombieScript = GetComponent<SmallZombie>();

        // if no small zombie find big
        if (smallZombieScript == null)
        {
            bigZombieScript = GetComponent<BigZombie>();
            isSmallZombie = false;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (ragdollApplied)
        {
            return;
        }

        // collide with car
        if (collision.contacts[0].collider.gameObject.layer == (int)Constants.Layers.Player && !isZombieDead)
        {
            isZombieDead = true;

            Vector2 force;
            if (isSmallZombie)
            {
                // Car velocity (2, 0) gives (2+4, 0+4) * 1000 = (6000, 4000); the added 4 pushes
                // up and right even when the car is still.
                force = (levelController.carController._rigidbody2D.velocity + Vector2.one * 4) * 1000;
            }
            else
            {
                force = (levelController.carController._rigidbody2D.velocity + Vector2.one * 4) * 2500;
            }

            HitZombie(force);

        }
        // hit by hammer
        else if (collision.contacts[0].collider.gameObject.layer == (int)Constants.Layers.CarDrill && !isZombieDead)
        {
            isZombieDead = true;

            // get direction of hammer force
            Vector2 force = -new Vector2(collision.contacts[0].collider.transform.parent.right.y, -collision.contacts[0].collider.transform.parent.right.x);

            if (isSmallZombie)
            {
                force = force * 18000;
            }
            else
            {
                force = force * 40000;
            }

            HitZombie(force);
        }
    }

    void RemoveColliders()
    {
        for(int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }
    }

    public void HitZombie(Vector2 force)
    {
        if (ragdollApplied)
        {
            return;
        }

        if (isSmallZombie)
        {
            LevelController.zombiesHit++;
        }
        else
        {
            // Big zombies add three to the static tally shared by all instances.
            LevelController.zombiesHit +=3;
        }

        levelController.musicController.PlayZombieSplatSound();

        ragdollApplied = true;

        if (isSmallZombie)
        {
            smallZombieScript.StopAnimation();
        }
        else
        {
            bigZombieScript.StopAnimation();
        }
        RemoveColliders();
        skeletonRagdoll.Apply();
        skeletonRagdoll.RootRigidbody.AddForce(force);
    }

    public void ApplyRagdol()
    {
        if (ragdollApplied)
        {
            return;
        }

        ragdollApplied = true;

        RemoveColliders();
        skeletonRagdoll.Apply();
        // Adds no hit count or sound and stops no animation; it only drops the ragdoll with a
        // fixed downward push.
        skeletonRagdoll.RootRigidbody.AddForce(Vector2.down * 1500);
    }

}
