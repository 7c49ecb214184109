using UnityEngine;
using UnityEngine.Events;


[AddComponentMenu("Behavior/LifeTime")]
public class BhvLifeTime : MonoBehaviour
{
    /// <summary>
    /// 生命周期结束后的动作是使其自身隐藏还是销毁
    /// </summary>
    public enum DestoryMode { Destory, Hide};
    /// <summary>
    /// 生命周期
    /// </summary>
    [HideInInspector]
    public float lifeTime = 1;
    /// <summary>
    /// 生命周期变量
    /// </summary>
    [SerializeField]
    float lifeTimeMax = 1;

    /// <summary>
    /// LifeTime 结束后触发事件
    /// </summary>
    [Tooltip("LifeTime 结束")]
    public UnityEvent onLifeTimeEnd;

    /// <summary>
    /// LifeTime 结束后触发事件时，隐藏/销毁
    /// </summary>
    public DestoryMode destoryMode = DestoryMode.Destory;

    /// <summary>
    /// 重置生命周期
    /// </summary>
    public void ResetLifeTime()
    {
        lifeTime = lifeTimeMax;
    }

    // Use this for initialization
    void Start()
    {
        ResetLifeTime();
    }

    // Update is called once per frame
    void Update()
    {

        // The countdown must go below zero, so the end fires on the frame after lifeTime passes
        // zero.
        if (lifeTime >= 0)
        {
            lifeTime -= Time.deltaTime;
        }
        else
        {
            CheckRecovery();
        }
    }

    void CheckRecovery()
    {
        // Resetting here lets a hidden object run a full lifetime again when reactivated, because
        // Start does not run a second time.
        lifeTime = lifeTimeMax;
        if (onLifeTimeEnd != null)
        {
            onLifeTimeEnd.Invoke();
        }
        // The event is invoked before destroy or hide, so listeners can still use the object.
        switch (destoryMode)
        {
            case DestoryMode.Destory:
                Destroy(gameObject);
                break;
            case DestoryMode.Hide:
                gameObject.SetActive(false);
                break;
        }

    }
}
