namespace Solrotix.DragRaycast
{
    using UnityEngine;

    /// <summary>
    /// Sees every hit of every UIDragRaycast; keeps the last one.
    /// </summary>
    public class DragRaycastManager : MonoBehaviour
    {
        public static DragRaycastManager Instance;

        public RaycastHit lastHit;

        void Awake()
        {
            Instance = this;
        }

        public void OnRaycastHit(RaycastHit hit)
        {
            lastHit = hit;
        }
    }
}
