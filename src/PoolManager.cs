/*
 * Keeps named object pools on one lazily created host object, keyed by Resources path or prefab
 * name. InitPool registers a pool once per key. GetFromPool takes an object and can create a
 * missing pool from Resources first. PutToPool returns an object to the pool named on its
 * PoolObject component; objects without that component, or naming an unregistered pool, are left
 * untouched.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeTec;


[AddComponentMenu("")]
[DisallowMultipleComponent]
public class PoolManager: MonoBehaviour
{
    private static PoolManager mInstance;

    public static PoolManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                // The host is placed far off-screen and survives scene loads in play mode; in edit
                // mode it only logs a warning.
                mInstance = new GameObject("[PoolManager]", typeof(PoolManager))
                      {transform = {localPosition = new Vector3(9999999, 9999999, 9999999)}}.GetComponent<PoolManager>();

                if (Application.isPlaying)
                {
                    DontDestroyOnLoad(mInstance.gameObject);
                }
                else
                {
                    Debug.LogWarning("[ResourceManager] You'd better ignore PoolManager in Editor mode");
                }
            }

            return mInstance;
        }
    }


    private Dictionary<string, Pool> poolDict = new Dictionary<string, Pool>();

    public void InitPool(string loadPath, int size, PoolInflationType type = PoolInflationType.DOUBLE)
    {
        if (poolDict.ContainsKey(loadPath))
        {
            return;
        }

        var prefab = Resources.Load<GameObject>(loadPath);
        if (prefab == null)
        {
            Debug.LogError("[PourManager] Invalide prefab name for pooling :" + loadPath);
            return;
        }

        poolDict[loadPath] = new Pool(loadPath, prefab, gameObject, size,type);
    }

    public void InitPool(GameObject prefab, int size, PoolInflationType type = PoolInflationType.DOUBLE)
    {
        // An existing key returns early, so a later prefab with the same name shares the first
        // pool.
        if (prefab != null && poolDict.ContainsKey(prefab.name))
        {
            return;
        }

        if (prefab == null)
        {
            Debug.LogError("[PourManager] Invalide prefab name for pooling :" + prefab);
            return;
        }

        poolDict[prefab.name] = new Pool(prefab.name, prefab, gameObject, size,type);
    }

    public GameObject GetFromPool(string poolName, bool autoActive = true, int autoCreate = 0)
    {
        GameObject ga = null;
        // autoCreate is the starting size of an auto-made pool; with 0, an unknown name returns
        // null.
        if (!poolDict.ContainsKey(poolName) && autoCreate > 0)
        {
            //从资源路径加载
            InitPool(poolName, autoCreate, PoolInflationType.INCREMENT);
        }

        if (poolDict.ContainsKey(poolName))
        {
            ga = poolDict[poolName].Get(autoActive);
        }

        return ga;
    }

    public void PutToPool(GameObject go)
    {
        PoolObject po = go.GetComponent<PoolObject>();
        if (po == null)
        {
            return;
        }

        Pool pool = null;
        if (poolDict.TryGetValue(po.poolName, out pool))
        {
            pool.Put(po);
        }
    }


    public void PutToPool(Transform t)
    {
        // A null Transform is ignored.
        if (t == null)
        {
            return;
        }

        PutToPool(t.gameObject);
    }
}
