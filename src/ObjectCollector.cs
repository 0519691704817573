using UnityEngine;

public class ObjectCollector : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Disables objects on layer 11 and zombies that reach this trigger, which hands them back to
        // their pools.
        if (collision.gameObject.layer == 11 || collision.gameObject.layer == (int)Constants.Layers.Zombie)
        {
            collision.gameObject.SetActive(false);
        }
    }
}
