using UnityEngine;

public class BhvParticlesCtrl : MonoBehaviour
{
    private ParticleSystem particle;
    public bool recycle = true;

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
        // Turning looping off and setting stopAction to Callback make the particle system call
        // OnParticleSystemStopped when emission ends. With recycle on, that returns the object to
        // the nearest BhvEasyPool above it.
        ParticleSystem.MainModule m = particle.main;
        m.loop = false;
        m.stopAction = ParticleSystemStopAction.Callback;
    }
    public void OnParticleSystemStopped()
    {
        if (!recycle) return;
        var pool = GetComponentInParent<BhvEasyPool>();
        if (pool)
        {
            pool.Put(gameObject);
        }
        else
        {
            Debug.Log("粒子位于对象池节点内，才能自动回收" + gameObject.name);
        }
    }
}
