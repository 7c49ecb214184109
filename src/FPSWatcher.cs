/*
 * Measures frames per second in real time and publishes the result in a static field; it can also
 * set the application's target frame rate in Awake.
 */
using UnityEngine;


public class FPSWatcher : MonoBehaviour
{
    public static float f_Fps;
    public        float f_UpdateInterval = 0.5f;
    float         f_LastInterval;
    int           i_Frames;
    public bool   SetTargetFrameRate;
    public int    targetFrameRate = 60;
    void Awake()
    {
        if (SetTargetFrameRate)
        {
            Application.targetFrameRate = targetFrameRate;
        }
    }

    void Update()
    {
        i_Frames++;
        if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
        {
            // The count is averaged over the elapsed real time, so 30 frames over 0.5 s gives 60.
            f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
            i_Frames = 0;
            f_LastInterval = Time.realtimeSinceStartup;
        }
    }
}
