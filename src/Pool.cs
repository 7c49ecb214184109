using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// How a pool grows when it runs out: by one object, or by as many as it already made.
/// </summary>
public enum PoolInflationType
{
    INCREMENT,
    DOUBLE
}

/// <summary>
/// A named pool of prefab copies kept under a root object.
/// </summary>
public class Pool
{
    private string poolName;
    private GameObject prefab;
    private GameObject root;
    private PoolInflationType inflationType;
    private int totalCount = 0;
    private Stack<PoolObject> available = new Stack<PoolObject>();

    public Pool(string poolName, GameObject prefab, GameObject root, int initialSize, PoolInflationType type)
    {
        this.poolName = poolName;
        this.prefab = prefab;
        this.root = root;
        inflationType = type;
        AddObjects(initialSize);
    }

    public GameObject Get(bool autoActive)
    {
        if (available.Count == 0)
        {
            AddObjects(inflationType == PoolInflationType.INCREMENT || totalCount == 0 ? 1 : totalCount);
        }

        GameObject go = available.Pop().gameObject;
        go.SetActive(autoActive);
        return go;
    }

    public void Put(PoolObject po)
    {
        if (available.Contains(po))
        {
            return;
        }

        po.gameObject.SetActive(false);
        po.transform.SetParent(root.transform, false);
        available.Push(po);
    }

    private void AddObjects(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject go = Object.Instantiate(prefab);
            go.name = prefab.name;
            go.SetActive(false);
            go.transform.SetParent(root.transform, false);
            PoolObject po = go.AddComponent<PoolObject>();
            po.poolName = poolName;
            available.Push(po);
            totalCount++;
        }
    }
}
