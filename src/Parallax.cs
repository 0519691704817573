/*
 * Moves a background group with the car at a scaled rate and recycles its layers as an endless
 * strip. Update follows the car scaled per axis by parallaxSpeed, then checks the camera against
 * the outermost layers; leftIndex and rightIndex track the current ends and wrap around the array.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    public Transform[] layers;
    public Transform cameraTransform;
    public Vector3 parallaxSpeed;
    public float parallaxCameraOffset;
    public Vector3 parallaxOffset = new Vector3(0f, -1.5f, 10f);

    private int leftIndex;
    private int rightIndex;
    private float backgroundSize;
    private Vector3 v3;
    private LevelController levelController;

    private void Awake()
    {
        leftIndex = 0;
        rightIndex = layers.Length - 1;
        transform.position = new Vector3(cameraTransform.position.x + parallaxOffset.x,
            cameraTransform.position.y + parallaxOffset.y, parallaxOffset.z);
        // All layers are spaced by the first layer's sprite width, so they are expected to share
        // that width.
        backgroundSize = layers[0].GetComponent<SpriteRenderer>().bounds.size.x;
        levelController = GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelController>();
    }

    private void Update()
    {
        v3 = levelController.carController.transform.position + parallaxOffset;

        // With parallaxSpeed.x = 0.5, offset x 0 and the car at x 20, the group sits at x 10 and
        // drifts slower than the car.
        v3.x *= parallaxSpeed.x;
        v3.y *= parallaxSpeed.y;
        transform.position = v3;

        if (cameraTransform.position.x < (layers[leftIndex].transform.position.x + parallaxCameraOffset))
        {
            ScrollLeft();
        }
        if (cameraTransform.position.x > (layers[rightIndex].transform.position.x - parallaxCameraOffset))
        {
            ScrollRight();
        }
    }

    private void ScrollLeft()
    {
        // With three layers and ends 0 and 2, layer 2 jumps one width left of layer 0, then layer
        // 2 becomes the left end and layer 1 the right.
        layers[rightIndex].position = new Vector3(layers[leftIndex].position.x - backgroundSize,
                                                layers[leftIndex].position.y, layers[leftIndex].position.z);
        leftIndex = rightIndex;
        rightIndex--;

        if (rightIndex < 0)
        {
            rightIndex = layers.Length - 1;
        }
    }

    private void ScrollRight()
    {
        layers[leftIndex].position = new Vector3(layers[rightIndex].position.x + backgroundSize,
                                                 layers[rightIndex].position.y,
                                                 layers[rightIndex].position.z);
        rightIndex = leftIndex;
        leftIndex++;

        if (leftIndex == layers.Length)
        {
            leftIndex = 0;
        }
    }
}
