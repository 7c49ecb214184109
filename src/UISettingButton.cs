/*
 * Settings panel buttons wired to the AudioManager singleton. The musicState and soundState
 * properties read its flags; when set, they pass the value on and switch the matching button's
 * child UIFrameIndex to frame 1 for on or 0 for off. Start runs each setter once with the current
 * value so the icons match, then hooks up the click handlers, which play a click and flip the
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Order 1 places this after scripts left at the default order 0.
/// </summary>
[DefaultExecutionOrder(1)]
public class UISettingButton : MonoBehaviour
{
    public Button mToggleMusic;
    public Button mToggleSound;
    public Button mToggleVibration;
    public Button mButtonRestore;

    public bool musicState
    {
        get
        {
            return VelbeTec.SingletonMonoBehaviour<AudioManager>.Instance.canPlayMusic;
        }
        set
        {
            VelbeTec.SingletonMonoBehaviour<AudioManager>.Instance.SetMusicOpen(value);

            if (mToggleMusic)
            {
                var frameIndex = mToggleMusic.GetComponentInChildren<UIFrameIndex>();
                frameIndex.index = value ? 1 : 0;
            }
        }
    }

    public bool soundState
    {
        get
        {
            return VelbeTec.SingletonMonoBehaviour<AudioManager>.Instance.canPlaySound;
        }
        set
        {
            VelbeTec.SingletonMonoBehaviour<AudioManager>.Instance.SetSoundOpen(value);

            if (mToggleSound)
            {
                var frameIndex = mToggleSound.GetComponentInChildren<UIFrameIndex>();
                frameIndex.index = value ? 1 : 0;
            }

        }
    }


    void Start()
    {
        musicState = VelbeTec.SingletonMonoBehaviour<AudioManager>.Instance.canPlayMusic;
        if (mToggleMusic)
        {
            mToggleMusic.onClick.AddListener(OnToggleMusic);
        }

        soundState = VelbeTec.SingletonMonoBehaviour<AudioManager>.Instance.canPlaySound;
        if (mToggleSound)
        {
            mToggleSound.onClick.AddListener(OnToggleSound);
        }
    }




    public void OnToggleMusic()
    {
        VelbeTec.SingletonMonoBehaviour<AudioManager>.Instance.Play("click");
        musicState = !musicState;
    }

    public void OnToggleSound()
    {
        VelbeTec.SingletonMonoBehaviour<AudioManager>.Instance.Play("click");
        soundState = !soundState;

        // The first click plays under the old setting, and this second one is played only when
        // sound ends up enabled.
        if (soundState)
            VelbeTec.SingletonMonoBehaviour<AudioManager>.Instance.Play("click");
    }

    public void OnRestore()
    {
        
    }

    private void OnDestroy()
    {
        // Flushes pending PlayerPrefs changes to disk when the panel is destroyed.
        PlayerPrefs.Save();
    }

}
