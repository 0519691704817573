/*
 * Explodes a barrel when it is hit harder than a random threshold or touched by the CarDrill
 * layer. It freezes the barrel and picks a random force, radius and uplift. It then either slows
 * time or shakes the camera, and pushes every rigidbody in range or hits zombies that have none.
 * The LevelController found in Start supplies the camera shake and music. doExplosion lets
 * collisions trigger this at most once.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    [Space(15)]
    [Header("Graphics")]
    [Space(5)]
    public SpriteRenderer barrelsRenderer;
    public ParticleSystem explosionParticles;
    
    [Space(15)]
    [Header("Collider && Rigidbody2d")]
    [Space(5)]
    public BoxCollider2D collider;
    public Rigidbody2D rigidBody;
    
    private float force;
    private float radius;
    private float upliftModifer;
    private float explosionImpuls;
    private bool doExplosion = true;

    private LevelController levelController;
    private int layerMask;

    void Start() {
        levelController = GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelController>();
        // A relative collision speed threshold, drawn anew for each barrel from 7 to 10.
        explosionImpuls = Random.Range(7f, 10);
        // The overlap search only finds the Player layer, the Zombie layer and layer 11.
        layerMask = (1 << (int)Constants.Layers.Player) | (1 << 11) | (1 << (int)Constants.Layers.Zombie);
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (!doExplosion) return; 

        if (collision.relativeVelocity.magnitude > explosionImpuls || collision.gameObject.layer == (int)Constants.Layers.CarDrill)  {
            // Turning off the collider and making the body static stops further hits and holds the
            // barrel in place while the particles play.
            collider.enabled = false;
            rigidBody.bodyType = RigidbodyType2D.Static;
            doExplosion = false;
            DoExplosion();
        }
    }

    public void DoExplosion() {
        // With obstacleWeights 2 this gives 740–1000, which is below 1200, so it is replaced by an
        // integer from 1200 to 1599.
        force = Random.Range(LevelController.obstacleWeights * 370, LevelController.obstacleWeights * 500);
        if (force < 1200) {
            force = Random.Range(1200, 1600);
        }
        radius = Random.Range(8f, 12f);
        upliftModifer = Random.Range(0.5f, 0.75f);

        bool isSlowMotion = false;

        // SloMotion
        if (Random.Range(0, 100) < 40) {
            // Random.Range(0, 100) returns 0–99, so 40 of the 100 values choose slow motion.
            SlowMotionEffect();
            isSlowMotion = true;
        }

        // Camera shake
        if (!isSlowMotion) {
            levelController.cameraShake.ShakeCamera();
        }

        WaitAndExplode();
    }

    private void SlowMotionEffect() {
        // Lowers time scale and music pitch from 1 to 0.15 over 0.4 s. The second tween starts
        // after 2 s and restores both, ending at exactly 1.
        LeanTween.value(1f, 0.15f, 0.4f).setOnUpdate(
            (float timeScale) => {
                Time.timeScale = timeScale;
                levelController.musicController.SetPitch(timeScale);
            }
        );

        LeanTween.value(0.15f, 1f, 0.4f).setOnUpdate(
            (float timeScale) => {
                Time.timeScale = timeScale;
                levelController.musicController.SetPitch(timeScale);
            }
        ).setOnComplete(() => {
            Time.timeScale = 1f;
            levelController.musicController.SetPitch(1f);
        }).setDelay(2);
    }

    private void WaitAndExplode() {
        levelController.musicController.PlayExplosionSound();
        explosionParticles.Play();

        Collider2D[] objectsInRange = Physics2D.OverlapCircleAll(transform.position, radius, layerMask);
        foreach (var item in objectsInRange) {

            Rigidbody2D rb = item.GetComponent<Rigidbody2D>();
            if (rb != null) {
                float bodyForce = force;
                // Player bodies get less push, so a force of 1500 becomes about 682.
                if (item.gameObject.layer == (int)Constants.Layers.Player) {
                    bodyForce = force / 2.2f;
                }
                AddExplosionForce(rb, bodyForce, radius, upliftModifer);
            }
            else if (item.gameObject.layer == (int)Constants.Layers.Zombie) {
                // A zombie without a Rigidbody2D must carry a Zombie component; it is hit along
                // the direction away from the barrel, scaled by force × 500.
                item.GetComponent<Zombie>().HitZombie((force * (item.transform.position - transform.position).normalized * 500));
            }
        }
        // Only the sprite is hidden; the object stays in the scene.
        barrelsRenderer.enabled = false;
    }

    /// <summary>
    /// Pushes the body away from the barrel at full force whatever its distance, and sets its
    /// angular velocity to that force's magnitude. The uplift factor is 1 − uplift/radius, so 0.6
    /// with radius 10 adds an upward force of 0.94 × force.
    /// </summary>
    void AddExplosionForce(Rigidbody2D body, float explosionForce, float explosionRadius, float upliftModifier = 0) {
        var dir = (body.transform.position - transform.position);
        Vector3 baseForce = dir.normalized * explosionForce;
        baseForce.z = 0f;

        body.AddForce(baseForce, ForceMode2D.Force);
        body.angularVelocity = baseForce.magnitude;

        if (upliftModifer != 0) {
            float upliftWearoff = 1 - upliftModifier / explosionRadius;
            Vector3 upliftForce = Vector2.up * explosionForce * upliftWearoff;
            upliftForce.z = 0f;
            body.AddForce(upliftForce);
        }
    }
}
