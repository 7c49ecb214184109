/*
 * Bridges to a Java singleton on Android. Each static method looks up the Java class, reads its
 * static INSTANCE object and calls one parameterless Java method on it. No Java reference is
 * cached between calls.
 */
using UnityEngine;

public class AndroidInterfaceManager {
    /// <summary>
    /// These calls only work in an Android player where the Java class exists. The lookup is
    /// repeated on every call.
    /// </summary>
    public static void ShowToast() {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.link.coin.cn.AndroidInterfacesForUnity");
        AndroidJavaObject staticJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("INSTANCE");
        staticJavaObject.Call("showToast");
    }

    public static string GetVersionName() {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.link.coin.cn.AndroidInterfacesForUnity");
        AndroidJavaObject staticJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("INSTANCE");
        // Returns whatever string the Java getVersionName method gives back. The other methods
        // here return nothing.
        return staticJavaObject.Call<string>("getVersionName");
    }

    public static void ShowPrivacyPolicy() {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.link.coin.cn.AndroidInterfacesForUnity");
        AndroidJavaObject staticJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("INSTANCE");
        staticJavaObject.Call("showPrivacyPolicy");
    }

    public static void ShowTermsOfService() {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.link.coin.cn.AndroidInterfacesForUnity");
        AndroidJavaObject staticJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("INSTANCE");
        staticJavaObject.Call("showTermsOfService");
    }
}
