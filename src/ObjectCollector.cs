using UnityEngine;

public class ObjectCollector : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Disables objects on layers 11 and 17 that reach this trigger, which hands them back to
        // their pools.
        if (collision.gameObject.layer == 11 || collision.gameObject.layer == 17)
        {
            collision.gameObject.SetActive(false);
        }
    }
}
