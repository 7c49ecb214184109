using UnityEngine;

public class BhvRotateAround : MonoBehaviour
{
    /// <summary>
    /// 围绕旋转的轴线
    /// </summary>
    public Vector3 rotateAxis = new Vector3(0, 0, 0);
    /// <summary>
    /// 旋转目标
    /// </summary>
    public Transform pivot;
    /// <summary>
    /// 旋转速度
    /// </summary>
    public float speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // pivot must be assigned. The object turns speed degrees per second about rotateAxis
        // through pivot's world position.
        transform.RotateAround(pivot.position, rotateAxis, speed * Time.deltaTime);
    }
}
