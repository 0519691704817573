using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps deactivated copies of one prefab; an inactive copy counts as free.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    public GameObject pooledObject;
    public int pooledAmount = 20;
    public bool canGrow;

    private List<GameObject> pooledObjects;

    public void Awake()
    {
        pooledObjects = new List<GameObject>();

        //Instantiate objects
        for (int i = 0; i < pooledAmount; i++)
        {
            // Copies are parented to the pooler, so they stay inactive under it until taken.
            GameObject obj = Instantiate(pooledObject, transform);
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    /// <summary>
    /// Returns a free copy without activating it; the caller must position it and call
    /// SetActive(true), or the same copy is handed out again.
    /// </summary>
    public GameObject GetObject()
    {
        //Checks if there is any unused object
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }

        //Check if object can be instantiated if there is no one left to use
        if (canGrow)
        {
            GameObject obj = Instantiate(pooledObject, transform);
            obj.SetActive(false);
            pooledObjects.Add(obj);
            return obj;
        }
        return null;
    }
}
