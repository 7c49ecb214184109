// Stand-in for UnityEngine (not Unity): enums the scripts name.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
    }

    public enum ParticleSystemStopAction
    {
        None = 0,
        Disable = 1,
        Destroy = 2,
        Callback = 3,
    }

    // Only named as a field type; a few keys are enough.
    public enum KeyCode
    {
        None = 0,
        Space = 32,
        A = 97,
    }
}
