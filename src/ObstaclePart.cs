/*
 * A fragment of a broken crate: AddForce throws it, and it hides itself and reports to its
 * Obstacle three seconds later, or earlier if it leaves the view while that timer runs.
 */
using System.Collections;
using UnityEngine;

public class ObstaclePart : MonoBehaviour
{
    public Obstacle obstacle;
    public SpriteRenderer spriteRenderer;
    public Rigidbody2D rb2D;

    private bool destroyCoroutineIsRunning;

    public void AddForce(Vector3 relativeVelocity)
    {
        // Keeps the crate's direction and scales its speed by 0.85–1.8, so a crate moving at 4
        // units/s sends this part off at 3.4 to 7.2.
        rb2D.velocity = relativeVelocity.normalized * relativeVelocity.magnitude * Random.Range(0.85f, 1.8f);
        rb2D.angularVelocity = Random.Range(40f, 70f);
        if (isActiveAndEnabled)
        {
            StartCoroutine(DestroyPartCoroutine());
        }
    }

    private void DestroyPart()
    {
        HidePart();
    }

    private void OnBecameInvisible()
    {
        if(destroyCoroutineIsRunning)
        {
            StopCoroutine(DestroyPartCoroutine());
            HidePart();
        }
        else if(LeanTween.isTweening(gameObject))
        {
            LeanTween.cancel(gameObject);
            HidePart();
        }
    }

    private void HidePart()
    {
        gameObject.SetActive(false);
        obstacle.AddDestroyedPart();
    }

    private IEnumerator DestroyPartCoroutine()
    {
        destroyCoroutineIsRunning = true;
        yield return new WaitForSeconds(3f);
        DestroyPart();
        destroyCoroutineIsRunning = false;
    }
}
