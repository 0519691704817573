/*
 * A breakable crate that splits into child parts. Start records each part's local position and
 * rotation; a hard enough hit, or any hit from the car drill, hides the crate body and launches
 * the parts with the crate's last velocity. Each part later reports back through AddDestroyedPart,
 * and once all have reported, ResetCrate puts the parts back, restores the body and deactivates
 * the crate so it can be reused.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public int id;
    public SpriteRenderer spriteRenderer;
    public Rigidbody2D rb2D;
    public BoxCollider2D boxColl2D;
    public ObstaclePart[] obstacleParts;

    public float brakeForce = 15f;

    private Vector3[] cratePartsPosition;
    private Quaternion[] cratePartsRotation;
    private int cratePartsCount;
    private int destroyedCratePartsCount;
    private bool isDestroyed;

    private LevelController levelController;

    void Start()
    {
        levelController = GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelController>();

        //Unpack crate values and store them
        cratePartsCount = obstacleParts.Length;
        destroyedCratePartsCount = 0;
        cratePartsPosition = new Vector3[cratePartsCount];
        cratePartsRotation = new Quaternion[cratePartsCount];

        for (int i = 0; i < obstacleParts.Length; i++)
        {
            cratePartsPosition[i] = obstacleParts[i].transform.localPosition;
            cratePartsRotation[i] = obstacleParts[i].transform.localRotation;
        }

        // Replaces the Inspector value of brakeForce, so each crate breaks at a random impact
        // speed between 3 and 7.
        brakeForce = Random.Range(3f, 7f);
        rb2D.mass = LevelController.obstacleWeights;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        //If the wooden crate collides with the ground, it turns off
        if (!isDestroyed && collision.gameObject.layer == 15)
        {
            // Touching layer 15 while still whole only hides the crate, without breaking it into
            // parts.
            gameObject.SetActive(false);
            gameObject.transform.rotation = Quaternion.identity;
        }
        else if (collision.gameObject.layer == (int)Constants.Layers.CarDrill)
        {
            Destroy();
        }
        else if (collision.relativeVelocity.magnitude > brakeForce)
        {
            Destroy();
        }
    }

    public void Destroy()
    {
        isDestroyed = true;
        levelController.musicController.PlayCreateBreakSound();
        // Velocity is read before the body is made Static, which halts it, so the parts inherit
        // the crate's motion.
        var lastVelocity = rb2D.velocity;
        spriteRenderer.enabled = false;
        rb2D.bodyType = RigidbodyType2D.Static;
        boxColl2D.enabled = false;

        for (int i = 0; i < cratePartsCount; i++)
        {
            obstacleParts[i].gameObject.SetActive(true);
            obstacleParts[i].AddForce(lastVelocity);
        }
    }

    public void AddDestroyedPart()
    {
        destroyedCratePartsCount++;

        // With four parts, the fourth report triggers the reset; the count has to reach exactly
        // cratePartsCount.
        if (destroyedCratePartsCount == cratePartsCount)
        {
            ResetCrate();
        }
    }

    public void ResetCrate()
    {
        destroyedCratePartsCount = 0;
        isDestroyed = false;
        gameObject.transform.rotation = Quaternion.identity;

        for (int i = 0; i < cratePartsCount; i++)
        {
            obstacleParts[i].transform.localRotation = cratePartsRotation[i];
            obstacleParts[i].transform.localPosition = cratePartsPosition[i];
        }
        boxColl2D.enabled = true;
        spriteRenderer.enabled = true;
        rb2D.bodyType = RigidbodyType2D.Dynamic;

        // Deactivates only when still active, which leaves the crate as an unused object for its
        // pool to hand out again.
        if (isActiveAndEnabled)
        {
            gameObject.SetActive(false);
        }
    }
}
