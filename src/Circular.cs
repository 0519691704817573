/*
 * Spins its object about z at 500 degrees per second.
 */
using UnityEngine;

public class Circular : MonoBehaviour {
    void FixedUpdate() {
        transform.Rotate(Vector3.forward * Time.deltaTime * 500);
    }
}
