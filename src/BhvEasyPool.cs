/*
 * Keeps inactive copies of a template object as children of this object and hands them out on
 * request. Awake or Init picks the template and pre-creates copies through Put. Get pops a stored
 * copy, or instantiates a new one when the stack is empty, then resets its transform to the
 * template's and activates it. Put deactivates an object and pushes it back. A component
 * implementing IPoolRecycle on a pooled object is notified on each hand-out and return.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

[AddComponentMenu("Behavior/EasyPool")]
public class BhvEasyPool : MonoBehaviour
{
    /// <summary>
    /// Found with GetComponent on the pooled object itself, so only a component on its root is
    /// notified.
    /// </summary>
    public interface IPoolRecycle
    {
        void OnRecycleGet();
        void OnRecyclePut();
    }

    public Stack<GameObject> stack = new Stack<GameObject>();

    public GameObject cloneObject;
    /// <summary>
    /// Child count after the last Put; it includes active children and a template kept as a child.
    /// </summary>
    public int cacheCount;
    public int initCacheSize = 5;

    private void Awake()
    {
        // Without an assigned template the first child becomes it, so the object needs at least
        // one child at this point.
        if (cloneObject == null)
        {
            cloneObject = transform.GetChild(0).gameObject;
            cloneObject.SetActive(false);
        }

        // Pre-creates initCacheSize copies only when there are at most that many children already,
        // the template included.
        if (transform.childCount <= initCacheSize)
        {
            for (int i = 0; i < initCacheSize; i++)
            {
                var childObj = Instantiate(cloneObject);
                childObj.transform.SetParent(transform);
                Put(childObj);
            }
        }
    }

    /// <summary>
    /// Uses the given template, or the first child when it is null, and always creates
    /// initCacheSize more copies on top of any made in Awake.
    /// </summary>
    public void Init(GameObject cloneObject, int initCacheSize = 5)
    {
        if (cloneObject == null)
        {
            cloneObject = transform.GetChild(0).gameObject;
            cloneObject.SetActive(false);
        }

        this.initCacheSize = initCacheSize;

        this.cloneObject = cloneObject;

        for (int i = 0; i < initCacheSize; i++)
        {
            var childObj = Instantiate(cloneObject);
            childObj.transform.SetParent(transform);
            Put(childObj);
        }
    }

    /// <summary>
    /// Returns every active child and leaves inactive ones as they are.
    /// </summary>
    public void PutAll()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var childObj = transform.GetChild(i).gameObject;
            if (childObj.activeSelf)
            {
                Put(childObj);
            }
        }
    }

    public void Put(GameObject obj)
    {
        obj.GetComponent<IPoolRecycle>()?.OnRecyclePut();
        obj.SetActive(false);
        if (obj.transform != transform)
        {
            obj.transform.SetParent(transform);
        }

        // Skips objects already stored, so one object cannot be handed out twice.
        if (!stack.Contains(obj))
        {
            stack.Push(obj);
        }

        cacheCount = transform.childCount;
    }

    /// <summary>
    /// Returns the object after time seconds, through a coroutine running on this pool.
    /// </summary>
    public void Put(GameObject obj, float time)
    {
        StartCoroutine(PutDelay(obj, time));
    }

    IEnumerator PutDelay(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        Put(obj);
    }

    public GameObject Get()
    {
        GameObject obj;
        if (stack.Count <= 0)
        {
            obj = Instantiate(cloneObject);
        }
        else
        {
            obj = stack.Pop();
        }

        obj.SetActive(true);
        obj.transform.SetParent(transform);
        // Local scale and world rotation and position are copied from the template, so reused
        // copies start where fresh ones would.
        obj.transform.localScale = cloneObject.transform.localScale;
        obj.transform.rotation = cloneObject.transform.rotation;
        obj.transform.position = cloneObject.transform.position;

        // The hook runs after activation, so it sees the object active.
        obj.GetComponent<IPoolRecycle>()?.OnRecycleGet();
        return obj;
    }

    void OnDestroy()
    {
        stack.Clear();
    }
}
