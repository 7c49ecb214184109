/*
 * Moves an object along its forward axis at a speed that grows by acceleration each second, while
 * lowering it at a constant gravity units per second rather than with an accumulating fall speed.
 */
using UnityEngine;

[AddComponentMenu("Behavior/Bullet")]
public class BhvBullet : MonoBehaviour
{
    [Header("===== 子弹配置 =====")] public float speed = 1;
    public float acceleration = 1;
    public float gravity = 9.8f;

    private void Update()
    {
        float dt = Time.deltaTime;
        speed += acceleration * dt;
        Vector3 forward = transform.forward;
        transform.position += forward * dt * speed;
        transform.position -= new Vector3(0, gravity * dt, 0);
    }
}
