/*
 * Runs the game flow. Awake loads the save once per app run and starts a clock; Update advances
 * that clock, which adds to total play time. Start opens either the home screen or, when launched
 * from the board editor, the game itself. Starting a game picks a board and a command list, plays
 * music and opens the main window. The complete and failure events it subscribes to stop the
 * music, then show results or return to the editor scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using TelbeNex;
using VelbeTec;


// 启动顺序高于个别脚本，确保开场不会影响其它脚本
[DefaultExecutionOrder(-999)]
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public CLock              globalClock = new CLock { tick = OnClockTick };

    private static void OnClockTick(long passedSeconds)
    {
        GameSave.TotalPlayTimeSecondsIncrease();
    }

    bool                  hasCompleted;
    private static bool   hasInited        = false;
    public static  bool   SkipHomeMenuFlag = false;

    private void Awake()
    {
        Instance = this;
        // The static flag outlives scene reloads, such as the one _ResetGame performs, so the save
        // is initialized and loaded only on the first Awake.
        if (hasInited == false)
        {
            hasInited = true;
            GameSave.Initialize();
            GameSave.Load();
        }

        ShowBannerAd();
        // Update advances the clock, and its tick callback adds to total play time through
        // GameSave.
        globalClock.Start();
    }

    private void Start()
    {
        UIManager.Instance.OpenWindow<UITopState>();
        if (UIEditMain.TryPlayFlag)
        {
            StartGame();
        }
        else
        {
            UIManager.Instance.OpenWindow<UIGameHome>().Init();
        }
    }

    private void OnCheckAppRate()
    {
    }

    private void OnEnable()
    {
        // Each subscription made here is removed in OnDisable, so a disabled or destroyed manager
        // stops handling results.
        GlobalEvent.Addlistener("game-complete", OnCompleteGame);
        GlobalEvent.Addlistener(GlobalEvents.GameFailed, OnFailedGame);
    }

    private void OnDisable()
    {
        GlobalEvent.Removelistener("game-complete", OnCompleteGame);
        GlobalEvent.Removelistener(GlobalEvents.GameFailed, OnFailedGame);
    }

    /// <summary>
    /// 重新开始当前关卡
    /// </summary>
    public void RestartGame()
    {
        StartGame();
    }

    /// <summary>
    /// 进入下一个关卡
    /// </summary>
    public void NextLevel()
    {
        // This does the same as RestartGame; which board appears depends on the saved level that
        // StartGame reads.
        StartGame();
    }

    public void GoHome()
    {
        if (UIEditMain.TryPlayFlag)
        {
            // In editor try-play, going home means returning to the editor scene after a short
            // delay instead of opening the home window.
            StartCoroutine(_DelayLoadScene(0.5f));
        }
        else
        {
            GlobalEvent.Dispatcher(GlobalEvents.OnBackHome);
            UIManager.Instance.GetWindow<UIGameMain>().Close();
            AudioManager.Instance.StopBGM(false, .5f);
            BoardManager.Instance.ClearBoard();
            UIManager.Instance.OpenWindow<UIGameHome>().Init();
        }
    }

    public void StartGame()
    {
        GameSave.data.playCount++;
        GlobalEvent.Dispatcher("game-start");
        // Stopping first clears the remembered track name, so PlayBGM restarts bgm1 even if it was
        // already playing; fade is false, so the music stops at once.
        AudioManager.Instance.StopBGM(false, .5f);
        AudioManager.Instance.PlayBGM("bgm1", 1, false, .5f);

        UIManager.Instance.OpenWindow<UIGameMain>().Init();
        // Each entry is a width x height prefix followed by a digit string whose length equals
        // their product, so "3x3" has 9 digits.
        string[] boardDataList = new string[]
        {
            "6x8:111111111100111110000001100000011100111111111111",
            "4x6:111111100001100001111111",
            "4x4:1111111111111111",
            "4x4:1111100110011111",
            "4x4:1111100110011111",
            "3x3:111101111",
            "4x6:111111001100001100111111",
            "6x6:111111111111111111111111111111111111",
            "4x5:11011110111101111011",
            "5x7:01111101110111100000111101110111110",
            "3x6:111111111111111111",
        };

        // Each entry lists commands separated by ';', with any arguments after ','.
        string[] commandList = new string[]
        {
            "random,1;restart",
            "up;down;up;down;up;down;wait,3;align,3",
            "left;right;left;right;left;right;wait,3;align,3",
            "up;down;left;right;restart",
            "rotate,90;rotate,90;rotate,-90;rotate,-90;restart",
            "up,1;up,2;up,3;up,4;restart",
            "up,1;keep,3;move,1,1;move,-1,-1;",
            "flip;mirror;mirror;flip;restart",
            "move,3,3;restart",
            "","","","","","","",
        };
        if (UIEditMain.TryPlayFlag)
        {
            // An editor test uses the last edited board, commands and pairs instead of the
            // built-in lists.
            BoardManager.Instance.InitBoardData(UIEditMain.LastEditBoard, UIEditMain.LastEditCommand, UIEditMain.LastEditPairs);
        }
        else
        {
            // Seeding from the level makes the same level pick the same board and commands each
            // time, so level 2 always seeds with 31314.
            MyRandom.SetSeed(GameSave.data.level * 15657);
            BoardManager.Instance.InitBoardData(MyRandom.List(boardDataList), MyRandom.List(commandList), 0);
            MyRandom.ResetSeed();
        }

    }


    /// <summary>
    /// 暂停游戏
    /// </summary>
    public void PauseGame()
    {
        UIManager.Instance.GetWindow<UIGamePause>().Init();
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ResumeGame()
    {
    }

    public void OnFailedGame()
    {
        AudioManager.Instance.StopBGM(false, .5f);
        UIManager.Instance.OpenWindow<UIGameResult>().Init();
    }

    private void OnCompleteGame()
    {
        // On a win, the music fades out over 0.5 s while the win effect plays.
        AudioManager.Instance.StopBGM(true, .5f);
        AudioManager.Instance.Play("win");
        if (UIEditMain.TryPlayFlag)
        {
            // StartEditor leaves TryPlayFlag set, unlike _DelayLoadScene, which clears it before
            // loading.
            StartEditor();
        }
        else
        {
            UIManager.Instance.OpenWindow<UIGameResult>().Init();
        }
    }

    public void StartEditor()
    {
        SceneManager.LoadScene("EditBoard");
    }

    private IEnumerator _DelayLoadScene(float duration)
    {
        yield return new WaitForSeconds(duration);
        // The flag is checked again after the wait, since it may have changed meanwhile.
        if (UIEditMain.TryPlayFlag)
        {
            UIEditMain.TryPlayFlag = false;
            SceneManager.LoadScene("EditBoard");
        }
    }

    public void ShowFullscreenAd(Action callback = null)
    {
    }

    public void ShowBannerAd()
    {
    }

    public void HideBanner()
    {
    }

    public void ResetGame()
    {
        StartCoroutine(_ResetGame());
    }

    private IEnumerator _ResetGame()
    {
        yield return new WaitForSeconds(.5f);
        AudioManager.Instance.Stop();
        // KillAll(false) kills tweens without completing them, so a pending StopBGM fade callback
        // does not run before the reload.
        DOTween.KillAll(false);
        // Reloading by build index restarts the current scene, and because hasInited stays true,
        // the save is not loaded again.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex); //加载场景
    }

    public void ShowSettingsUI()
    {
        UIManager.Instance.OpenWindow<UIGameSettings>().Init();
    }

    public void ShowTasksUI()
    {
        UIManager.Instance.OpenWindow<UIGameTasks>().Init();
    }

    public void ShowDaily()
    {
        UIManager.Instance.OpenWindow<UIGameDailySigned>().Init();
    }

    private void Update()
    {
        globalClock.Update();
    }
}
