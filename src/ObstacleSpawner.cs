/*
 * Spawning happens once per spawner: the first Player contact sets a flag and places pooled
 * objects, after which the spawner disables itself. Each marker's name decides the kind, with
 * names containing "wood" drawing from one of three plank pools and all others from one of three
 * crate pools. The chosen object takes the marker's world position and rotation before it is
 * activated, and the marker itself is hidden.
 */
using UnityEngine;

/// <summary>
/// A one-shot trigger that swaps its marker transforms for pooled crates or planks when the car
/// enters.
/// </summary>
public class ObstacleSpawner : MonoBehaviour
{
    #region other componnts
    public Transform[] obstacles;
    #endregion

    private LevelObjectPooler levelObjectPooler;

    /// <summary>
    /// Set on the first trigger so repeated contacts before the spawner is disabled do not spawn a
    /// second set.
    /// </summary>
    private bool isTriggered;

    private void Awake()
    {
        // The pooler is found by tag, so the scene needs an object tagged LevelObjectPooler that
        // carries this component.
        levelObjectPooler = GameObject.FindGameObjectWithTag("LevelObjectPooler").GetComponent<LevelObjectPooler>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == (int)Constants.Layers.Player && !isTriggered)
        {
            isTriggered = true;
            GenerateCrates();
        }
    }
    private void GenerateCrates()
    {
        for (int i = 0; i < obstacles.Length; i++)
        {
            // Contains is case-sensitive here, so a marker named "Wood" falls through to the crate
            // branch.
            if (obstacles[i].gameObject.name.Contains("wood"))
            {
                // The integer overload excludes the upper bound, giving 0, 1 or 2 with equal
                // chance, one per plank pool.
                int randomPlank = Random.Range(0, 3);
                Vector3 spawnPosition = obstacles[i].transform.position;
                Quaternion spawnRotation = obstacles[i].transform.rotation;

                switch (randomPlank)
                {
                    case 0:
                        GameObject woodPlankPooledObject1 = levelObjectPooler.woodPlank1OP.GetObject();
                        woodPlankPooledObject1.transform.position = spawnPosition;
                        woodPlankPooledObject1.transform.rotation = spawnRotation;
                        // Placement is done while the pooled object is still inactive, so it
                        // appears at the marker's pose as soon as it is enabled.
                        woodPlankPooledObject1.SetActive(true);
                        break;
                    case 1:
                        GameObject woodPlankPooledObject2 = levelObjectPooler.woodPlank2OP.GetObject();
                        woodPlankPooledObject2.transform.position = spawnPosition;
                        woodPlankPooledObject2.transform.rotation = spawnRotation;
                        woodPlankPooledObject2.SetActive(true);
                        break;
                    case 2:
                        GameObject woodPlankPooledObject3 = levelObjectPooler.woodPlank3OP.GetObject();
                        woodPlankPooledObject3.transform.position = spawnPosition;
                        woodPlankPooledObject3.transform.rotation = spawnRotation;
                        woodPlankPooledObject3.SetActive(true);
                        break;
                }
            }
            else
            {
                // Same three-way pick as for planks, over the three crate pools.
                int randomCrate = Random.Range(0, 3);
                Vector3 spawnPosition = obstacles[i].transform.position;
                Quaternion spawnRotation = obstacles[i].transform.rotation;

                switch (randomCrate)
                {
                    case 0:
                        GameObject cratePooledObject1 = levelObjectPooler.crate1OP.GetObject();
                        cratePooledObject1.transform.position = spawnPosition;
                        cratePooledObject1.transform.rotation = spawnRotation;
                        cratePooledObject1.SetActive(true);
                        break;
                    case 1:
                        GameObject cratePooledObject2 = levelObjectPooler.crate2OP.GetObject();
                        cratePooledObject2.transform.position = spawnPosition;
                        cratePooledObject2.transform.rotation = spawnRotation;
                        cratePooledObject2.SetActive(true);
                        break;
                    case 2:
                        GameObject cratePooledObject3 = levelObjectPooler.crate3OP.GetObject();
                        cratePooledObject3.transform.position = spawnPosition;
                        cratePooledObject3.transform.rotation = spawnRotation;
                        cratePooledObject3.SetActive(true);
                        break;
                }
            }
            // Hiding each marker leaves only the pooled object visible in its place.
            obstacles[i].gameObject.SetActive(false);
        }
        // Disabling the spawner stops its trigger checks for good, alongside the isTriggered flag.
        gameObject.SetActive(false);
    }
}
