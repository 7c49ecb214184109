/*
 * Animator state behaviour that resets listed Trigger parameters. Names in ClearEnter are cleared
 * as the state is entered, and names in ClearExit as it is left, so triggers set earlier cannot
 * fire a transition afterwards.
 */
using UnityEngine;

/// <summary>
/// 状态机之【信号清除】。
/// 
/// 说明：在进入某个状态[生命周期]时，将指定的[信号]清除掉。 
/// 
/// </summary>
public class FSMClearSignals : StateMachineBehaviour
{

    //当进入动作播放时，清除指定的Trigger信号（使之无法自动执行）
    [Header("=====  清除信号  =====")]
    [SerializeField]
    string[] ClearEnter;

    //当完成动作播放时，清除指定的Trigger信号（使之无法自动执行）
    [SerializeField]
    string[] ClearExit;


    /// <summary>
    /// 进入指定状态时。。。
    /// </summary>
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        // Names are reset in array order, and resetting a trigger that is already unset leaves it
        // unset, so duplicate names do no harm.
        foreach(var name in ClearEnter)
        {
            animator.ResetTrigger(name);
        }
    }
    /// <summary>
    /// 完成指定状态之后。。。
    /// </summary>
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        foreach (var name in ClearExit)
        {
            animator.ResetTrigger(name);
        }
    }
}
