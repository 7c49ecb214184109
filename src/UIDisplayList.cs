/*
 * Shows or hides the direct children of this object by name or by sibling index, and runs a
 * caller's action over those that are shown.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 显示对象控制列表组件
/// </summary>
public class UIDisplayList : MonoBehaviour
{
    [SerializeField]
    private int[] _indexList = { };

    /// <summary>
    /// 更新所有可视的对象
    /// </summary>
    /// <param name="updateAction">更新目标的方法委托</param>
    public void UpdateDisplayChild(UnityEngine.Events.UnityAction<Transform> updateAction)
    {
        // Checks activeSelf, so a child that is switched on still gets the action even when this
        // object is inactive.
        foreach (Transform trans in this.transform)
        {
            //激活的才更新
            if (trans.gameObject.activeSelf)
            {
                //更新目标
                updateAction.Invoke(trans);
            }
        }
    }

    public void SetDisplay(string[] nameList)
    {
        foreach (Transform trans in this.transform)
        {
            var name = trans.gameObject.name;
            // Every child not listed is hidden, so an empty list hides all; duplicates and names
            // matching no child change nothing extra.
            if (nameList.Contains(name))
            {
                trans.gameObject.SetActive(true);
            }
            else
            {
                trans.gameObject.SetActive(false);
            }
        }
    }

    public void SetDisplay(int[] indexList)
    {
        foreach (Transform trans in this.transform)
        {
            var index = trans.GetSiblingIndex();
            if (indexList.Contains(index))
            {
                trans.gameObject.SetActive(true);
            }
            else
            {
                trans.gameObject.SetActive(false);
            }
        }
    }
}
