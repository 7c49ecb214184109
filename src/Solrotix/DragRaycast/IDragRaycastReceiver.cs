namespace Solrotix.DragRaycast
{
    using UnityEngine;

    /// <summary>
    /// An object that a UIDragRaycast ray can hit. An empty receive tag accepts any emitter.
    /// </summary>
    public interface IDragRaycastReceiver
    {
        string GetReceiveTag();
        void OnHitRayCast(RaycastHit hit);
    }
}
