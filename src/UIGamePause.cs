/*
 * Pause popup that toggles music and sound on the shared AudioManager and offers resume, restart
 * and home. On the UIColorIndex buttons, index 0 marks an enabled setting and 1 a disabled one.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;
using VelbeTec;

public class UIGamePause : MonoBehaviour
{
    public UIColorIndex buttonMusic;
    public UIColorIndex buttonSound;

    public void Init()
    {
        GetComponent<UIPopAnimate>().PopStart();
        UpdateSettingState();
    }

    public void Close()
    {
        GetComponent<UIPopAnimate>().PopEnd();
    }

    public void OnSettingsToggle(string type)
    {
        bool isOpen = false;
        switch (type)
        {
            case "music":
                // Flips the flag, keeps the new value in isOpen and passes it to SetMusicOpen,
                // then redraws the buttons; the sound case does the same.
                isOpen = SingletonMonoBehaviour<AudioManager>.Instance.canPlayMusic = !SingletonMonoBehaviour<AudioManager>.Instance.canPlayMusic;
                SingletonMonoBehaviour<AudioManager>.Instance.SetMusicOpen(isOpen);
                UpdateSettingState();
                break;
            case "sound":
                isOpen = SingletonMonoBehaviour<AudioManager>.Instance.canPlaySound = !SingletonMonoBehaviour<AudioManager>.Instance.canPlaySound;
                SingletonMonoBehaviour<AudioManager>.Instance.SetSoundOpen(isOpen);
                UpdateSettingState();
                break;

        }
    }

    private void UpdateSettingState()
    {
        buttonMusic.index = SingletonMonoBehaviour<AudioManager>.Instance.canPlayMusic ? 0 : 1;
        buttonSound.index = SingletonMonoBehaviour<AudioManager>.Instance.canPlaySound ? 0 : 1;
    }

    public void OnButtonDown(string type)
    {
        VelbeTec.SingletonMonoBehaviour<AudioManager>.Instance.Play("click");
        switch (type)
        {
            case "close":
                //让UI可以退出
                GetComponent<UIPopAnimate>().PopEnd();
                GameManager.Instance.ResumeGame();
                break;
            case "replay":
                //重新玩
                Close();
                GameManager.Instance.RestartGame();
                break;
            case "home":
                //回到主菜单
                Close();
                GameManager.Instance.GoHome();
                break;
        }
    }
}
