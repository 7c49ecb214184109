// Plain stand-in for a haptics device package (not the package itself): prints what it is asked to do.
using UnityEngine;

public enum HapticTypes
{
    Selection,
    Success,
    Warning,
    Failure,
    LightImpact,
    MediumImpact,
    HeavyImpact
}

public static class MMVibrationManager
{
    public static void iOSInitializeHaptics()
    {
        Debug.Log("[Haptic] iOSInitializeHaptics");
    }

    public static void iOSReleaseHaptics()
    {
        Debug.Log("[Haptic] iOSReleaseHaptics");
    }

    public static void Haptic(HapticTypes type)
    {
        Debug.Log("[Haptic] " + type);
    }
}
