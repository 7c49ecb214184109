/*
 * Copies a target Transform's world position onto this object every frame while it is active in
 * the hierarchy; Pin sets the target and UnPin clears it.
 */
using UnityEngine;


public class BhvPin : MonoBehaviour
{
    public Transform target;

    // Use this for initialization
    void Start()
    {

    }

    public void Pin(Transform trans)
    {
        target = trans;
    }

    public void UnPin()
    {
        target = null;
    }

    // Update is called once per frame
    void Update()
    {
        if (!target)
            return;

        if (!transform.gameObject.activeInHierarchy)
            return;

        transform.position = target.position;
    }

    private void OnDestroy()
    {
        target = null;
    }
}
