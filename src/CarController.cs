/*
 * Runs the player's car: SetCar loads upgrade levels from GameData into speed, fuel, turbo and gun
 * values, the input methods set direction, torqueDirection and isTurboEnabled, and FixedUpdate
 * turns those flags into torque, thrust and braking. Nothing is driven until the first GasDown
 * clears firstStart and starts the level timer. A per-frame coroutine raycasts under each wheel to
 * set isGrounded, which gates acceleration and braking, while SlowChecker ends the game if the car
 * coasts too slowly. UseFuel and UseTurbo drain the tanks and cut the matching input once one runs
 * dry, and StopCar freezes everything at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarController : MonoBehaviour
{
	[Space(15f)]
	[Header("Level Controller")]
	[Space(5f)]
	public LevelController levelController;

	[Space(15f)]
	[Header("CarID")]
	[Space(5f)]
	public int carID;

	[Space(15f)]
	[Header("Torque")]
	[Space(5f)]
	public float torqueForce = 4000f;

	[Space(15f)]
	[Header("Turbo")]
	[Space(5f)]
	public float maxTurboSpeed = 40f;

	public float turboPower = 2000f;

	public float maxTurboAmount = 20f;

	public float turboAmount;

	public float turboBurnRate = 1f;

	[Space(15f)]
	[Header("Speed")]
	[Space(5f)]
	public float maxSpeed = 20f;

	public float acceleration = 50f;

	public float decceleration = 100f;

	public float slowCoef = 0.97f;

	public float hillAccelerationCoef = 1f;

	[Space(15f)]
	[Header("Fuel Settings")]
	[Space(5f)]
	public float fuelAmount;

	public float maxFuelAmount;

	public float fuelBurnRate = 1f;

	public float defaultFuelBurnRate = 0.2f;

	public float engineVolume = 0.55f;

	[Space(15f)]
	[Header("Wheels")]
	[Space(5f)]
	public CircleCollider2D[] wheelColliders;

	public WheelJoint2D[] wheelJoint2Ds;

	public Rigidbody2D[] wheelRigidbodies;

	[Space(15f)]
	[Header("Center of Mass")]
	[Space(5f)]
	public Transform centerOfMass;

	[Space(15f)]
	[Header("Thruster Particle System")]
	[Space(5f)]
	public ParticleSystem thrusterParticleSystem;

	[Space(15f)]
	[Header("Cars rigidbody")]
	[Space(5f)]
	public Rigidbody2D _rigidbody2D;

	[Space(15f)]
	[Header("Car Upgrades")]
	[Space(5f)]
	public SpriteRenderer[] wheelSRs;

	public Sprite[] wheelSprites;

	public GameObject turbo;

	public GameObject[] armors;

	[Space(15f)]
	[Header("Gun")]
	[Space(5f)]
	public Gun gun;

	[Space(15f)]
	[Header("Wheel Particle Systems")]
	[Space(5f)]
	public ParticleSystem[] wheelParticleSystems;

	[Space(15f)]
	[Header("Audio Sources")]
	[Space(5f)]
	public AudioSource engineSound;

	public AudioSource turboSound;

	private bool isEnoughTurbo;

	private bool isEnoughFuel;

	private bool firstStart = true;

	private bool firstTimeSlowText = true;

	/// <summary>
	/// 1 while gas is held and 0 otherwise.
	/// </summary>
	private int direction;

	/// <summary>
	/// 1 for TurnLeft, -1 for TurnRight, 0 once released.
	/// </summary>
	private int torqueDirection;

	public bool isTurboEnabled;

	private float wheelSize;

	private LayerMask raycastLayerMask;

	private bool checkDistance;

	private bool isGrounded;

	/// <summary>
	/// Forward force built up while gas is held; it carries over between presses and decays when
	/// airborne, coasting or after game over.
	/// </summary>
	private float power;

	private float accelerationToHill;

	private float slowSpeedLimit;

	private ParticleSystem.EmissionModule[] wheelPSEmissionModules;

	private bool isSlowCheckCoroutineRunning;

	private void Start()
	{
		wheelPSEmissionModules = new ParticleSystem.EmissionModule[wheelParticleSystems.Length];
		for (int i = 0; i < wheelParticleSystems.Length; i++)
		{
			wheelPSEmissionModules[i] = wheelParticleSystems[i].emission;
		}
		// Layers the wheel raycasts can hit.
		raycastLayerMask = 1051136;
		// Wheel diameter in world units from the first wheel's radius and both scales, e.g. radius
		// 0.5 with scales 1 and 2 gives 2; used as the raycast length.
		wheelSize = wheelColliders[0].radius * wheelColliders[0].transform.localScale.x * transform.localScale.x;
		wheelSize *= 2f;
		checkDistance = true;
		StartCoroutine(WheelGroundDistanceChecker());
		if (GameData.IsSoundsEnabled())
		{
			PlayEngineSound();
		}
	}

	private void FixedUpdate()
	{
		// After game over the car keeps drifting but loses power and its velocity is multiplied by
		// slowCoef each step, e.g. 0.97 removes 3% per step.
		if (LevelController.isGameover && _rigidbody2D.velocity.magnitude > 0f)
		{
			if (power > 0f)
			{
				power -= acceleration / 2f * Time.deltaTime;
			}
			else if (power < 0f)
			{
				power = 0f;
			}
			_rigidbody2D.velocity *= slowCoef;
		}
		if (_rigidbody2D.velocity.magnitude < maxSpeed)
		{
			// Pitch rises linearly from 0.8 at rest to 1.2 at maxSpeed, e.g. half speed gives 1.0,
			// and is left as is above maxSpeed.
			engineSound.pitch = 0.8f + _rigidbody2D.velocity.magnitude / maxSpeed * 0.4f;
		}
		if (LevelController.isGameover || firstStart)
		{
			return;
		}
		// Zeroing angularVelocity right after queuing torque keeps spin from accumulating, so the
		// rotation rate follows torqueForce while the button is held.
		if (torqueDirection == 1)
		{
			_rigidbody2D.AddTorque(torqueForce);
			_rigidbody2D.angularVelocity = 0f;
		}
		else if (torqueDirection == -1)
		{
			_rigidbody2D.AddTorque(-torqueForce);
			_rigidbody2D.angularVelocity = 0f;
		}
		// Turbo takes priority over gas and burns both turbo and fuel at the idle rate.
		if (isTurboEnabled && isEnoughTurbo)
		{
			Vector3 forward = transform.TransformDirection(Vector3.right);
			// Thrust fades as speed nears maxTurboSpeed, e.g. 20 of 40 gives half of turboPower,
			// and is zero at or above it.
			float turboFactor = 1f - _rigidbody2D.velocity.magnitude / maxTurboSpeed;
			if (turboFactor < 0f)
			{
				turboFactor = 0f;
			}
			_rigidbody2D.AddForce(forward * turboPower * turboFactor);
			UseTurbo();
			UseFuel(defaultFuelBurnRate);
		}
		else if (direction == 1 && isEnoughFuel)
		{
			// Power grows only while grounded and below maxSpeed, so holding gas builds force
			// gradually rather than applying a fixed push.
			if (_rigidbody2D.velocity.magnitude < maxSpeed && isGrounded)
			{
				Vector3 forward = transform.TransformDirection(Vector3.right);
				// A tilt between 20 and 80 degrees counts as climbing and uses accelerationToHill
				// instead.
				if (transform.rotation.eulerAngles.z > 20f && transform.rotation.eulerAngles.z < 80f)
				{
					power += accelerationToHill * Time.deltaTime;
					if (power < 0f)
					{
						power = 0f;
					}
				}
				else
				{
					power += acceleration * Time.deltaTime;
				}
				_rigidbody2D.AddForce(forward.normalized * power);
			}
			else if (!isGrounded)
			{
				if (power > 0f)
				{
					power -= acceleration / 2f * Time.deltaTime;
				}
				else if (power < 0f)
				{
					power = 0f;
				}
			}
			// Fuel burns at the full rate whenever gas is held, even airborne or at top speed.
			UseFuel(fuelBurnRate);
		}
		else if (direction == 0)
		{
			// Coasting on the ground brakes with the same slowCoef drag; in the air speed is kept.
			if (_rigidbody2D.velocity.magnitude > 0f && isGrounded)
			{
				if (power > 0f)
				{
					power -= acceleration / 2f * Time.deltaTime;
				}
				else if (power < 0f)
				{
					power = 0f;
				}
				_rigidbody2D.velocity *= slowCoef;
			}
			UseFuel(defaultFuelBurnRate);
		}
		// Speed under slowSpeedLimit starts a single SlowChecker; the warning is skipped until
		// firstTimeSlowText is cleared by exceeding the limit or releasing gas, so the car can
		// start from rest without it.
		if (_rigidbody2D.velocity.magnitude < slowSpeedLimit && !isSlowCheckCoroutineRunning)
		{
			if (!firstTimeSlowText)
			{
				levelController.ShowTooSlowText();
			}
			StartCoroutine(SlowChecker());
		}
		else if (firstTimeSlowText && _rigidbody2D.velocity.magnitude > slowSpeedLimit)
		{
			firstTimeSlowText = false;
		}
		if (!isGrounded && !isTurboEnabled && torqueDirection == 0)
		{
			// With no ground, turbo or turn input, the up vector is rotated ahead by 0.025 degrees
			// per unit of spin and crossed with world up, and its z part, scaled by 350 and the
			// sine of the current tilt, is applied as torque.
			Vector3 correction = Vector3.Cross(Quaternion.AngleAxis(_rigidbody2D.angularVelocity * 0.025f, Vector3.forward) * transform.up, Vector3.up);
			correction = Vector3.Project(correction, transform.forward);
			_rigidbody2D.AddTorque(correction.z * 350f * Mathf.Sin(transform.localRotation.eulerAngles.z * Mathf.Deg2Rad));
		}
	}

	private IEnumerator SlowChecker()
	{
		isSlowCheckCoroutineRunning = true;
		bool stopCoroutine = false;
		float time = 0f;
		// The timer runs only while the car stays slow with gas and turning both released; any of
		// these ending stops it and hides the text.
		while (_rigidbody2D.velocity.magnitude < slowSpeedLimit && !stopCoroutine && direction == 0 && torqueDirection == 0)
		{
			time += Time.deltaTime;
			// More than 2 seconds of continuous slow coasting loses the game, and the loop then
			// exits.
			if (time > 2f)
			{
				stopCoroutine = true;
				levelController.GameLost();
			}
			yield return null;
		}
		isSlowCheckCoroutineRunning = false;
		levelController.HideTooSlowText();
	}

	private IEnumerator WheelGroundDistanceChecker()
	{
		RaycastHit2D[] hits = new RaycastHit2D[wheelRigidbodies.Length];
		int groundedWheelsCount = 0;
		while (checkDistance)
		{
			// Checks once per frame, at end of frame, until StopCar clears checkDistance.
			yield return new WaitForEndOfFrame();
			groundedWheelsCount = 0;
			for (int i = 0; i < wheelRigidbodies.Length; i++)
			{
				hits[i] = Physics2D.Raycast(wheelRigidbodies[i].transform.position, Vector3.down, wheelSize, raycastLayerMask);
				if (hits[i])
				{
					groundedWheelsCount++;
					// Grounded wheels spinning faster than 80 degrees per second emit
					// angularVelocity/50 particles per second, e.g. 500 gives 10; hits on layer
					// 20, slower wheels and airborne wheels emit none.
					if (Mathf.Abs(wheelRigidbodies[i].angularVelocity) > 80f)
					{
						if (hits[i].transform.gameObject.layer != 20)
						{
							wheelPSEmissionModules[i].rateOverTime = Mathf.Abs(wheelRigidbodies[i].angularVelocity / 50f);
						}
						else
						{
							wheelPSEmissionModules[i].rateOverTime = 0f;
						}
					}
					else
					{
						wheelPSEmissionModules[i].rateOverTime = 0f;
					}
				}
				else
				{
					wheelPSEmissionModules[i].rateOverTime = 0f;
				}
			}
			// At least two wheels must touch for the car to count as grounded.
			if (groundedWheelsCount >= 2)
			{
				isGrounded = true;
			}
			else
			{
				isGrounded = false;
			}
			groundedWheelsCount = 0;
		}
	}

	public void SetCar()
	{
		// Upgrade slots by index as used here: 0 turbo, 1 wheels, 2 armor, 3 gun, 4 fuel, 5
		// weight, 6 engine, 7 speed.
		int armorLevel = GameData.GetCarUpgradeLevel(carID, 2);
		// Armor level n enables the first n armor objects.
		for (int i = 0; i < armorLevel && armorLevel != 0; i++)
		{
			armors[i].SetActive(true);
		}
		int wheelLevel = GameData.GetCarUpgradeLevel(carID, 1);
		for (int j = 0; j < wheelSRs.Length && wheelLevel != 0; j++)
		{
			// Wheel level n uses sprite n-1, so level 0 keeps the default sprite.
			wheelSRs[j].sprite = wheelSprites[wheelLevel - 1];
		}
		int turboLevel = GameData.GetCarUpgradeLevel(carID, 0);
		if (turboLevel != 0)
		{
			turbo.SetActive(true);
		}
		int gunLevel = GameData.GetCarUpgradeLevel(carID, 3);
		if (gunLevel != 0)
		{
			gun.gameObject.SetActive(true);
		}
		CarUpdateData carUpdate = GameData.GetCarUpdate(carID);
		int engineLevel = GameData.GetCarUpgradeLevel(carID, 6);
		// Each updateData entry is read as [stat row, level]; in the engine table row 0 is
		// acceleration and row 1 is fuel burn.
		acceleration = carUpdate.updateData[6][0, engineLevel];
		fuelBurnRate = carUpdate.updateData[6][1, engineLevel];
		hillAccelerationCoef = carUpdate.updateData[1][0, wheelLevel];
		gun.bullets = (int)carUpdate.updateData[3][0, gunLevel];
		int fuelLevel = GameData.GetCarUpgradeLevel(carID, 4);
		maxFuelAmount = carUpdate.updateData[4][0, fuelLevel];
		fuelAmount = maxFuelAmount;
		int weightLevel = GameData.GetCarUpgradeLevel(carID, 5);
		LevelController.obstacleWeights = (int)carUpdate.updateData[5][0, weightLevel];
		int speedLevel = GameData.GetCarUpgradeLevel(carID, 7);
		maxSpeed = carUpdate.updateData[7][0, speedLevel];
		turboPower = carUpdate.updateData[0][0, turboLevel];
		maxTurboSpeed = carUpdate.updateData[0][1, turboLevel];
		maxTurboAmount = carUpdate.updateData[0][2, turboLevel];
		turboAmount = maxTurboAmount;
		// Turbo top speed is raised to at least maxSpeed + 10, e.g. maxSpeed 30 with a table value
		// of 25 gives 40.
		if (maxTurboSpeed <= maxSpeed)
		{
			maxTurboSpeed = maxSpeed + 10f;
		}
		isEnoughFuel = true;
		isEnoughTurbo = true;
		// Twenty percent of maxSpeed, e.g. 4 for 20.
		slowSpeedLimit = maxSpeed * 0.2f;
		// The wheel value is added to acceleration for climbing, not multiplied.
		accelerationToHill = acceleration + hillAccelerationCoef;
	}

	public void GasDown()
	{
		if (LevelController.isGameover)
		{
			return;
		}
		// The first press starts the level timer and turns off the motor on every wheel joint.
		if (firstStart)
		{
			firstStart = false;
			levelController.StartTimer();
			for (int i = 0; i < wheelJoint2Ds.Length; i++)
			{
				wheelJoint2Ds[i].useMotor = false;
			}
		}
		// With no fuel the press only shows the warning and leaves direction unchanged.
		if (!isEnoughFuel)
		{
			levelController.ShowNoFuelText();
		}
		else
		{
			direction = 1;
		}
	}

	public void GasUp()
	{
		if (!LevelController.isGameover && !firstStart)
		{
			direction = 0;
			if (firstTimeSlowText)
			{
				firstTimeSlowText = false;
			}
		}
	}

	public void TurboDown()
	{
		if (LevelController.isGameover || firstStart)
		{
			return;
		}
		if (!isEnoughTurbo)
		{
			levelController.ShowNoTurboText();
			return;
		}
		if (!isTurboEnabled && GameData.IsSoundsEnabled())
		{
			PlayTurboSound();
		}
		isTurboEnabled = true;
		thrusterParticleSystem.Play();
		// Turbo clears gas, so gas must be pressed again after the turbo is released.
		direction = 0;
	}

	public void TurboUp()
	{
		if (LevelController.isGameover || firstStart)
		{
			return;
		}
		thrusterParticleSystem.Clear();
		thrusterParticleSystem.Stop();
		if (isTurboEnabled && GameData.IsSoundsEnabled())
		{
			StopTurboSound();
		}
		isTurboEnabled = false;
	}

	public void TurnLeft()
	{
		// Turning needs fuel or turbo left.
		if (!LevelController.isGameover && !firstStart && (isEnoughFuel || isEnoughTurbo))
		{
			torqueDirection = 1;
		}
	}

	public void TurnRight()
	{
		if (!LevelController.isGameover && !firstStart && (isEnoughFuel || isEnoughTurbo))
		{
			torqueDirection = -1;
		}
	}

	public void TurnUp()
	{
		if (!LevelController.isGameover && !firstStart)
		{
			torqueDirection = 0;
		}
	}

	public void StopCar()
	{
		torqueDirection = 0;
		direction = 0;
		isTurboEnabled = false;
		if (thrusterParticleSystem.isPlaying)
		{
			thrusterParticleSystem.Clear();
			thrusterParticleSystem.Stop();
		}
		for (int i = 0; i < wheelParticleSystems.Length; i++)
		{
			if (wheelParticleSystems[i].isPlaying)
			{
				wheelParticleSystems[i].Stop();
			}
		}
		// Ends the wheel checker coroutine after its current frame.
		checkDistance = false;
		if (GameData.IsSoundsEnabled())
		{
			turboSound.Stop();
			StopEngineSound();
		}
	}

	public void PlayEngineSound()
	{
		// Cancelling tweens on this object keeps an unfinished fade from overriding the new one.
		if (LeanTween.isTweening(gameObject))
		{
			LeanTween.cancel(gameObject);
		}
		engineSound.Play();
		// Fades from the current volume to engineVolume over 0.6 seconds.
		LeanTween.value(gameObject, engineSound.volume, engineVolume, 0.6f).setOnUpdate(delegate(float volume)
		{
			engineSound.volume = volume;
		});
	}

	public void StopEngineSound()
	{
		if (LeanTween.isTweening(gameObject))
		{
			LeanTween.cancel(gameObject);
		}
		// The source is stopped only after the 0.6 second fade to zero completes.
		LeanTween.value(gameObject, engineSound.volume, 0f, 0.6f).setOnUpdate(delegate(float volume)
		{
			engineSound.volume = volume;
		}).setOnComplete(delegate()
		{
			engineSound.Stop();
		});
	}

	public void PlayTurboSound()
	{
		LeanTween.cancel(turboSound.gameObject);
		turboSound.Play();
		LeanTween.value(turboSound.volume, 1.5f, 0.5f).setOnUpdate(delegate(float volume)
		{
			turboSound.volume = volume;
		});
	}

	public void StopTurboSound()
	{
		LeanTween.value(turboSound.gameObject, turboSound.volume, 0f, 0.5f).setOnUpdate(delegate(float volume)
		{
			turboSound.volume = volume;
		}).setOnComplete(delegate()
		{
			turboSound.Stop();
		});
	}

	public void UseFuel(float burnRate)
	{
		if (!isEnoughFuel)
		{
			return;
		}
		if (fuelAmount > 0f)
		{
			// Fuel drops by burnRate per second, e.g. a rate of 1 empties a tank of 20 in about 20
			// seconds; the amount may dip below zero and is marked empty on the next call.
			fuelAmount -= burnRate * Time.deltaTime;
			return;
		}
		// Once empty, gas is cut and the warning shown, and later calls return at once.
		fuelAmount = 0f;
		isEnoughFuel = false;
		direction = 0;
		levelController.ShowNoFuelText();
	}

	public void UseTurbo()
	{
		if (!isEnoughTurbo)
		{
			return;
		}
		if (turboAmount > 0f)
		{
			turboAmount -= turboBurnRate * Time.deltaTime;
			return;
		}
		// An empty turbo also stops the thruster effect and fades its sound.
		if (thrusterParticleSystem.isPlaying)
		{
			thrusterParticleSystem.Clear();
			thrusterParticleSystem.Stop();
			if (GameData.IsSoundsEnabled())
			{
				StopTurboSound();
			}
		}
		turboAmount = 0f;
		isEnoughTurbo = false;
		isTurboEnabled = false;
		levelController.ShowNoTurboText();
	}
}
