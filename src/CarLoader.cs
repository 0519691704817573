/*
 * Instantiates the car prefab matching GameData's selected car index and applies its saved
 * upgrades through SetCar before returning it.
 */
using UnityEngine;

public class CarLoader : MonoBehaviour
{
	public GameObject car1;

	public GameObject car2;

	public GameObject car3;

	public GameObject car4;

	public GameObject GetCar()
	{
		int actualCarIndex = GameData.GetActualCarIndex();
		GameObject car;
		CarController carController;
		if (actualCarIndex == 0)
		{
			car = Instantiate(car1);
			carController = car.GetComponent<CarController>();
		}
		else if (actualCarIndex == 1)
		{
			car = Instantiate(car2);
			carController = car.GetComponent<CarController>();
		}
		else if (actualCarIndex == 2)
		{
			car = Instantiate(car3);
			carController = car.GetComponent<CarController>();
		}
		else
		{
			// Any index other than 0, 1 or 2, including negatives, selects car4.
			car = Instantiate(car4);
			carController = car.GetComponent<CarController>();
		}
		carController.SetCar();
		return car;
	}
}
