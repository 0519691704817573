using UnityEngine;

/// <summary>
/// Car gun: shoots each zombie that comes into its trigger range while bullets are left.
/// </summary>
public class Gun : MonoBehaviour
{
    public int bullets;
    public float shotForce = 15000f;

    private LevelController levelController;

    void Start()
    {
        levelController = GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelController>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (bullets <= 0 || collision.gameObject.layer != (int)Constants.Layers.Zombie)
        {
            return;
        }

        bullets--;
        levelController.musicController.PlayShotSound();
        levelController.UpdateBulletCounter(bullets);
        Vector2 push = (collision.transform.position - transform.position).normalized * shotForce;
        collision.GetComponent<Zombie>().HitZombie(push);
    }
}
