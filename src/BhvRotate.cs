using UnityEngine;

[AddComponentMenu("Behavior/Rotate")]
public class BhvRotate : MonoBehaviour
{
    public Vector3 angle;
    
    // Update is called once per frame
    void Update()
    {
        // angle is degrees per second on each axis, scaled by frame time.
        transform.Rotate(angle* Time.deltaTime);
    }
}
