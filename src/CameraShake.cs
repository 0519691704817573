using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera it sits on for a moment; each offset is taken back before the next frame's
/// follow, so the camera ends where it was.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float duration = 0.4f;
    public float magnitude = 0.3f;

    public void ShakeCamera()
    {
        StartCoroutine(Shake());
    }

    IEnumerator Shake()
    {
        float elapsed = 0f;
        while (elapsed < duration)
        {
            yield return new WaitForEndOfFrame();
            Vector3 offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * magnitude;
            transform.position += offset;
            yield return null;
            transform.position -= offset;
            elapsed += Time.deltaTime;
        }
    }
}
