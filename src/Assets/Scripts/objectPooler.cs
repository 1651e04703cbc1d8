/*
 * Reuses inactive copies of one prefab instead of creating new ones. Start creates pooledAmount
 * inactive copies. GetPooledObject returns the first copy that is not active in the hierarchy; if
 * none is free, it creates another one and adds it, so the pool grows as needed. Callers must
 * activate the returned object themselves, and deactivating it makes it available again.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectPooler : MonoBehaviour
{

    public GameObject pooledObject;
    public int pooledAmount;

    List<GameObject> pooledObjects;

    void Start()
    {
        pooledObjects = new List<GameObject>();

        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Instantiate(pooledObject);
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    public GameObject GetPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // activeInHierarchy is also false for an object under an inactive parent, so such an
            // object counts as free.
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }

        GameObject obj = Instantiate(pooledObject);
        obj.SetActive(false);
        pooledObjects.Add(obj);
        return obj;
    }
}
