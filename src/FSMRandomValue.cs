/*
 * Animator state behaviour that writes a random float between minValue and maxValue into the
 * floatKey parameter. Looping states get a new value near the start of each repeat, and
 * non-looping states get one on entry.
 */
using UnityEngine;

/// <summary>
/// 状态机行为脚本【随机产生参数值】
/// 
/// 在循环动画的某一控制周期内产生随机数。
/// </summary>
public class FSMRandomValue : StateMachineBehaviour {

    //扰动值参数名
    public string floatKey;

    public float minValue = 0f;
    public float maxValue = 1f;


    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        if (stateInfo.loop) {

            //只判定循环动画
            float normalParam = stateInfo.normalizedTime;
            float recalNormalParam = stateInfo.normalizedTime % 1;
            
            // normalizedTime counts whole loops, so this fires only after the first loop, on every
            // frame whose fractional part is at most 0.1; e.g. 2.05 gives 0.05 and picks a new
            // value.
            if ((normalParam >= 1) && ((recalNormalParam >= 0) && (recalNormalParam <= 0.1f))) {
                //产生随机数
                animator.SetFloat(floatKey, Random.Range(minValue, maxValue) );
            }
            
        }
    }


    //从其他状态切换过来的时候重新生成
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        if (!stateInfo.loop) {
            animator.SetFloat(floatKey, Random.Range(minValue, maxValue) );
        }   
    }

}
