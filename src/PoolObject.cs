using UnityEngine;

/// <summary>
/// Marks an object made by a Pool; poolName is the pool it goes back to.
/// </summary>
public class PoolObject : MonoBehaviour
{
    public string poolName;
}
