/*
 * Win popup that advances and saves the level as it opens, then sends the player home or on to the
 * next level.
 */
using UnityEngine;
using UnityEngine.UI;

using VelbeTec;

public class UIGameResult : MonoBehaviour
{

    public void Init()
    {
        // Every Init call raises the saved level by one, so it should run once per win.
        GetComponent<UIPopAnimate>().PopStart();

        //存储数据
        GameSave.data.level += 1;
        GameSave.Save();
    }


    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        GetComponent<UIPopAnimate>().PopEnd();
    }

    /// <summary>
    /// 按钮事件
    /// </summary>
    public void OnButtonDown(string type)
    {
        SingletonMonoBehaviour<AudioManager>.Instance.Play("click");
        switch (type)
        {
            case "home":
                Close();
                GameManager.Instance.GoHome();
                break;
            case "next":
                Close();
                GameManager.Instance.NextLevel();
                break;
        }
    }
}
