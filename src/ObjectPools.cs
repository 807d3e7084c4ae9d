/*
 * Keeps one list of reusable instances per configured prefab, and callers ask for objects by
 * prefab index. Awake fills each list in advance. GetPooledObject hands out an inactive instance
 * or grows the list, and deactivating an object returns it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pool entry: the prefab and how many copies Awake creates up front.
/// </summary>
[System.Serializable]
public class ObjectPrefabs
{
    public GameObject objectPool;
    public int totalObject;
}

public class ObjectPools : Singleton<ObjectPools>
{
    [SerializeField] private ObjectPrefabs[] theObjectPrefabs;
    [SerializeField] private List<GameObject>[] listPool;

    private void Awake()
    {
        listPool = new List<GameObject>[theObjectPrefabs.Length];
        for (int i = 0; i < theObjectPrefabs.Length; i++)
        {
            listPool[i] = new List<GameObject>();
            for (int j = 0; j < theObjectPrefabs[i].totalObject; j++)
            {
                GameObject go = Instantiate(theObjectPrefabs[i].objectPool, new Vector3(0, 0, 0), Quaternion.identity);
                go.SetActive(false);
                go.transform.parent = transform;
                listPool[i].Add(go);
            }
        }
    }

    /// <summary>
    /// Only empties the lists; the instances are not destroyed here.
    /// </summary>
    private void OnDestroy()
    {
        for (int i = 0; i < listPool.Length; i++)
        {
            listPool[i].Clear();
        }
    }

    /// <summary>
    /// Scans for the first inactive instance, and activeInHierarchy also treats objects under an
    /// inactive parent as free. When every instance is in use, a new one is created and kept, so a
    /// pool can keep growing. The index must be a valid pool index or the array access throws.
    /// </summary>
    public GameObject GetPooledObject(int index, Vector3 position, Quaternion rotation)
    {
        for (int i = 0; i < listPool[index].Count; i++)
        {
            if (!listPool[index][i].activeInHierarchy)
            {
                GameObject go = listPool[index][i];
                go.SetActive(true);
                go.transform.position = position;
                go.transform.rotation = rotation;
                return go;
            }
        }
        GameObject newObject = Instantiate(theObjectPrefabs[index].objectPool, position, rotation);
        newObject.transform.parent = transform;
        listPool[index].Add(newObject);
        return newObject;
    }

    /// <summary>
    /// Deactivating the object is all it takes for GetPooledObject to hand it out again.
    /// </summary>
    public void Deactivate(GameObject obj)
    {
        obj.SetActive(false);
    }
}
