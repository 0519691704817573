/*
 * Follows the car given to SetCarToFollow with a smoothed orthographic camera, moves a left
 * boundary wall along with it, and zooms out while the car is near top speed. SetCarToFollow must
 * run before Start, since Start reads the car's position and SetCarToFollow is what activates this
 * object. Each LateUpdate compares the car's x over the last two frames to decide whether to
 * follow forward or backward.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public float smoothSpeed;

	public Camera gameCamera;

	public Vector3 cameraOffset;

	public float cameraZoomOutSize;

	public float cameraZoomSpeed;

	private bool isZoomedOut;

	private float speedToZoom;

	private float cameraZoomInSize;

	private Vector3 velocity = Vector3.zero;

	public GameObject leftWall;

	public Vector3 leftWallOffset;

	private CarController carController;

	private Vector3 oldPosition;

	private Vector3 newPosition;

	private Bounds cameraBounds;

	private float wallCameraMinDist;

	private void Start()
	{
		cameraZoomInSize = gameCamera.orthographicSize;
		gameCamera.transform.position = carController.transform.position + cameraOffset;
		newPosition = carController.transform.position;
		cameraBounds = OrthographicBounds(gameCamera);
		leftWall.transform.position = gameCamera.transform.position + leftWallOffset;
		wallCameraMinDist = Mathf.Abs(gameCamera.transform.position.x - leftWall.transform.position.x);
		// The inspector value is replaced, so zoom out is 1.2 times the starting size, e.g. 5
		// becomes 6.
		cameraZoomOutSize = gameCamera.orthographicSize * 1.2f;
	}

	private void LateUpdate()
	{
		cameraBounds = OrthographicBounds(gameCamera);
		// Moving forward, the camera follows while its left view edge is still right of the wall
		// or the car has passed the camera's offset point.
		if (newPosition.x > oldPosition.x)
		{
			if (gameCamera.transform.position.x - cameraBounds.size.x / 2f > leftWall.transform.position.x || carController.transform.position.x > gameCamera.transform.position.x - cameraOffset.x)
			{
				Vector3 target = carController.transform.position + cameraOffset;
				gameCamera.transform.position = Vector3.SmoothDamp(gameCamera.transform.position, target, ref velocity, smoothSpeed);
				// The wall is moved only when the gap exceeds the starting gap, so it trails the
				// camera forward but is not pulled back toward it.
				if (Mathf.Abs(gameCamera.transform.position.x - leftWall.transform.position.x) > wallCameraMinDist)
				{
					leftWall.transform.position = gameCamera.transform.position + leftWallOffset;
				}
				// speedToZoom is 95% of maxSpeed, e.g. 19 for a maxSpeed of 20.
				if (carController._rigidbody2D.velocity.magnitude > speedToZoom && !isZoomedOut)
				{
					ZoomOut();
				}
				else if (isZoomedOut && carController._rigidbody2D.velocity.magnitude < speedToZoom)
				{
					ZoomIn();
				}
			}
		}
		else if (newPosition.x < oldPosition.x && gameCamera.transform.position.x - cameraBounds.size.x / 2f > leftWall.transform.position.x)
		{
			Vector3 target = carController.transform.position + cameraOffset;
			gameCamera.transform.position = Vector3.SmoothDamp(gameCamera.transform.position, target, ref velocity, smoothSpeed);
		}
		oldPosition = newPosition;
		newPosition = carController.transform.position;
	}

	public Bounds OrthographicBounds(Camera camera)
	{
		// orthographicSize is half the view height and width is height times the screen aspect,
		// e.g. size 5 at 1920x1080 gives 10 by about 17.8.
		float aspect = (float)Screen.width / Screen.height;
		float height = camera.orthographicSize * 2f;
		return new Bounds(camera.transform.position, new Vector3(height * aspect, height, 0f));
	}

	public void SetCarToFollow(GameObject car)
	{
		carController = car.GetComponent<CarController>();
		speedToZoom = carController.maxSpeed * 0.95f;
		gameObject.SetActive(true);
	}

	private void ZoomOut()
	{
		isZoomedOut = true;
		// Cancelling first keeps an unfinished zoom from fighting the new one; each tween starts
		// from the current size.
		LeanTween.cancel(gameObject);
		float from = gameCamera.orthographicSize;
		LeanTween.value(gameObject, from, cameraZoomOutSize, cameraZoomSpeed).setOnUpdate(delegate(float size)
		{
			gameCamera.orthographicSize = size;
		});
	}

	private void ZoomIn()
	{
		isZoomedOut = false;
		LeanTween.cancel(gameObject);
		float from = gameCamera.orthographicSize;
		LeanTween.value(gameObject, from, cameraZoomInSize, cameraZoomSpeed).setOnUpdate(delegate(float size)
		{
			gameCamera.orthographicSize = size;
		});
	}
}
