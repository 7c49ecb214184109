/*
 * Settings popup that toggles music and sound on the shared AudioManager, opens the privacy policy
 * and terms pages through AndroidInterfaceManager, and shows the app version.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using VelbeTec;


public class UIGameSettings : MonoBehaviour
{
    public UIColorIndex buttonMusic;
    public UIColorIndex buttonSound;

    public void Init()
    {
        // 初始化UIPopAnimate的PopStart
        GetComponent<UIPopAnimate>().PopStart();
        UpdateSettingState();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.Play("click");
        GetComponent<UIPopAnimate>().PopEnd();
    }

    /// <summary>
    /// 开关处理
    /// </summary>
    public void OnSettingsToggle(string type)
    {
        bool isOpen = false;
        switch (type)
        {
            case "music":
                // Flips canPlayMusic, passes the new value to SetMusicOpen and redraws; the sound
                // case does the same with canPlaySound.
                isOpen = SingletonMonoBehaviour<AudioManager>.Instance.canPlayMusic = !SingletonMonoBehaviour<AudioManager>.Instance.canPlayMusic;
                SingletonMonoBehaviour<AudioManager>.Instance.SetMusicOpen(isOpen);
                UpdateSettingState();
                break;
            case "sound":
                isOpen = SingletonMonoBehaviour<AudioManager>.Instance.canPlaySound = !SingletonMonoBehaviour<AudioManager>.Instance.canPlaySound;
                SingletonMonoBehaviour<AudioManager>.Instance.SetSoundOpen(isOpen);
                UpdateSettingState();
                break;
            case "privacy_policy":
                // The page cases leave the toggle icons untouched and do not redraw.
                AndroidInterfaceManager.ShowPrivacyPolicy();
                break;
            case "terms_of_service":
                AndroidInterfaceManager.ShowTermsOfService();
                break;
        }
    }

    private void UpdateSettingState()
    {
        // Index 0 marks an enabled setting and 1 a disabled one.
        buttonMusic.index = SingletonMonoBehaviour<AudioManager>.Instance.canPlayMusic ? 0 : 1;
        buttonSound.index = SingletonMonoBehaviour<AudioManager>.Instance.canPlaySound ? 0 : 1;

        // The version label is rewritten on every refresh and needs a Content/Version child with a
        // Text.
        transform.Find("Content/Version").GetComponent<Text>().text = "版本号：" + AndroidInterfaceManager.GetVersionName();
    }

    public void OnButtonDown(string type)
    {
        
    }
}
