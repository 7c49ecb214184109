/*
 * Animator state behaviour that turns state lifecycle callbacks into SendMessage calls on the
 * parent of the Animator's object. The method name is built from StateName and the phase, and
 * enter, update and exit switch each phase on separately.
 */
using UnityEngine;

/// <summary>
/// 状态机继承类：发送消息
/// </summary>
public class FSMMessagePass : StateMachineBehaviour
{
    public string StateName = "";
    public bool enter = true;
    public bool update = false;
    public bool exit = false;

    /// <summary>
    /// Capitalises only the first character and keeps the rest as is, e.g. "jump" becomes "Jump",
    /// so the entry message is "OnJumpEnter".
    /// </summary>
    string GetStringUpper(string s) => s.Substring(0, 1).ToUpper() + s.Substring(1);

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(string.IsNullOrEmpty(StateName) || !enter)
            return;
        
        animator.transform.parent.SendMessage("On" + GetStringUpper(StateName) + "Enter");
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (string.IsNullOrEmpty(StateName) || !update)
            return;

        animator.transform.parent.SendMessage("On" + GetStringUpper(StateName) + "Update");
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (string.IsNullOrEmpty(StateName) || !exit)
            return;
        
        animator.transform.parent.SendMessage("On" + GetStringUpper(StateName) + "Exit");
    }
}
