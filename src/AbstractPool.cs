/*
 * Keeps a fixed set of prefab copies, built once in Awake and parked inactive under this object.
 * Callers take an inactive copy with Next and activate it themselves, and deactivating a copy
 * returns it to the pool. Instance points at the most recently awoken subclass object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class AbstractPool<T> : MonoBehaviour where T : MonoBehaviour
{
    public static AbstractPool<T> Instance; 

    public int Amount;
    public T ObjectPrefab;

    private T[] objectsPool;

    private int current = -1;

    protected void Awake()
    {
        Instance = this;

        StartPool();
    }

    public List<T> ActiveElements()
    {
        return objectsPool.Where(o => o.gameObject.activeSelf).ToList();
    }

    public T Next()
    {
        // First throws InvalidOperationException when every pooled object is active, because the
        // pool never grows.
        return objectsPool.First(o => !o.gameObject.activeSelf);
    }

    private void StartPool()
    {
        objectsPool = new T[Amount];

        for (int i = 0; i < Amount; i++)
        {
            objectsPool[i] = Instantiate(ObjectPrefab);
            objectsPool[i].gameObject.SetActive(false);
            objectsPool[i].transform.SetParent(transform, false);
        }
    }
}
