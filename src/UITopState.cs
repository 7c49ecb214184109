/*
 * Switches the top bar between home and in-game modes in response to global events, and routes its
 * button presses. Game start sets the settings button frame to 1 and shows bottomGroup; game
 * completion or returning home sets frame 0 and hides it. The frame index also serves as the mode,
 * so the settings button opens settings at frame 0 and pauses the game at frame 1.
 */
using UnityEngine;
using VelbeTec;
using TelbeNex;

public class UITopState : MonoBehaviour
{
    public UIFrameIndex buttonSetting;
    public GameObject bottomGroup;

    /// <summary>
    /// Listeners are added on enable and removed on disable with the same handlers, so a disabled
    /// bar receives no events.
    /// </summary>
    void OnEnable()
    {
        GlobalEvent.Addlistener("game-start", OnGameStart);
        GlobalEvent.Addlistener("game-complete", OnGameEnd);
        GlobalEvent.Addlistener(GlobalEvents.OnBackHome, OnGameEnd);
    }

    void OnDisable()
    {
        GlobalEvent.Removelistener("game-start", OnGameStart);
        GlobalEvent.Removelistener("game-complete", OnGameEnd);
        GlobalEvent.Removelistener(GlobalEvents.OnBackHome, OnGameEnd);
    }

    void OnGameStart()
    {
        buttonSetting.index = 1;
        bottomGroup.SetActive(true);
    }

    void OnGameEnd()
    {
        buttonSetting.index = 0;
        bottomGroup.SetActive(false);
    }

    public void OnButtonDown(string type)
    {
        AudioManager.Instance.Play("click");

        // Any other type string only plays the click sound.
        switch (type)
        {
            case "pauseOrOpenSetting":
                if (buttonSetting.index == 0)
                {
                    //已经在home界面
                    GameManager.Instance.ShowSettingsUI();
                }
                else if (buttonSetting.index == 1)
                {
                    //游戏界面
                    GameManager.Instance.PauseGame();
                }
                break;
        }
    }
}
