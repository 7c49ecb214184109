/*
 * Handles home-screen buttons: each press plays a click, then a string key chooses the action.
 * "start" and "edit" hide this screen before passing control to GameManager, while "tasks" and
 * "daily" open panels over it. Unknown keys only play the click.
 */
using UnityEngine;
public class UIGameHome : MonoBehaviour
{
    public void Init()
    {
        
    }
    public void Close() {
        gameObject.SetActive(false);
    }
    public void OnButtonDown(string type)
    {
        AudioManager.Instance.Play("click", 1f, false);
        switch (type)
        {
            case "start":
                Close();
                GameManager.Instance.StartGame();
                break;
            case "edit":
                Close();
                UIEditMain.TryPlayFlag = true;
                GameManager.Instance.StartEditor();
                break;
            case "tasks":
                GameManager.Instance.ShowTasksUI();
                break;
            case "daily":
                GameManager.Instance.ShowDaily();
                break;
        }
    }
}
