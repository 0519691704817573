using UnityEngine;

/// <summary>
/// Spawns the car prefab for the saved car index and applies its upgrades.
/// </summary>
public class CarLoader : MonoBehaviour
{
	public GameObject car1;

	public GameObject car2;

	public GameObject car3;

	public GameObject car4;

	public GameObject GetCar()
	{
		int actualCarIndex = GameData.GetActualCarIndex();
		GameObject gameObject;
		CarController component;
		if (actualCarIndex == 0)
		{
			gameObject = Object.Instantiate(car1);
			component = gameObject.GetComponent<CarController>();
		}
		else if (actualCarIndex == 1)
		{
			gameObject = Object.Instantiate(car2);
			component = gameObject.GetComponent<CarController>();
		}
		else if (actualCarIndex == 2)
		{
			gameObject = Object.Instantiate(car3);
			component = gameObject.GetComponent<CarController>();
		}
		else
		{
			// Any index other than 0 to 2 falls back to car4.
			gameObject = Object.Instantiate(car4);
			component = gameObject.GetComponent<CarController>();
		}
		// Instantiate has already run Awake, but Start has not run yet, so upgrades are in place
		// before the car's first Start and physics step.
		component.SetCar();
		return gameObject;
	}
}
