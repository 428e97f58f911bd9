/*
 * Keeps reusable instances of one prefab as children, prebuilding pooledAmount inactive copies in
 * Start and handing out inactive ones on request.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolScript : MonoBehaviour
{

    public GameObject pooledObject;
    public List<GameObject> pooledObjects;
    public int pooledAmount = 20;
    public bool willGrow = true;

    void Start()
    {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Instantiate(pooledObject);
            obj.transform.SetParent(gameObject.transform);
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    public GameObject GetPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; ++i)
        {
            // Unity's equality treats a destroyed object as null, so a destroyed slot is refilled
            // with a fresh inactive instance.
            if (pooledObjects[i] == null)
            {
                GameObject obj = Instantiate(pooledObject);
                obj.transform.SetParent(gameObject.transform);
                obj.SetActive(false);
                pooledObjects[i] = obj;
                return pooledObjects[i];
            }
            // Returned objects stay inactive; once the caller activates one, later calls skip it.
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }

        // When every slot is busy, growth adds one instance that is not deactivated; without
        // growth the result is null.
        if (willGrow)
        {
            GameObject obj = Instantiate(pooledObject);
            obj.transform.SetParent(gameObject.transform);
            pooledObjects.Add(obj);
            return obj;
        }

        return null;
    }
}
