/*
 * Fires OnPhoneVibrate when the device's x acceleration rises by more than distance between two
 * consecutive frames.
 */
using UnityEngine;
using UnityEngine.Events;

public class InputPhoneVibrate : MonoBehaviour
{
    public float         distance = 1f;
    private  float       old_x;
    private  float       new_x;
    private  float       currentDistance;
    public   UnityEvent OnPhoneVibrate;

    void Update()
    {
        new_x = Input.acceleration.x;
        currentDistance = new_x - old_x;
        old_x = new_x;

        // Only increases count: x moving from 0.2 to 1.5 with distance 1 fires, but 1.5 to 0.2
        // does not.
        if (currentDistance > distance)
        {
            OnPhoneVibrate.Invoke();
        }
    }
}
