/*
 * Keeps a list of state names and drives per-state behaviour by message name. Each frame Update
 * adds the frame time to duration and sends "On<State>Update". ChangeState sends "On<Old>Exit",
 * records the previous and current state, zeroes duration, then sends "On<New>Enter". Receivers
 * are optional, so any component on the same object can implement only the handlers it needs.
 * ChangeState accepts a state only after AddState or AddStates has registered it, and the first
 * state registered becomes current without an Enter message.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 有限状态机 
/// </summary>
public class BhvFSM : MonoBehaviour
{
    [SerializeField]
    List<string> stateList = new();
    /// <summary>
    /// 当前状态持续时间
    /// </summary>
    [HideInInspector]
    public float duration;
    /// <summary>
    /// 当前状态
    /// </summary>
    [SerializeField]
    string _currentState = "";
    /// <summary>
    /// 上一个状态
    /// </summary>
    string _preState = "";


    /// <summary>
    /// 暂停状态机
    /// </summary>
    [HideInInspector]
    public bool paused = false;
    /// <summary>
    /// debug模式
    /// </summary>
    [SerializeField]
    bool debug = false;
    /// <summary>
    /// 当前状态
    /// </summary>
    public string currentState
    {
        get { return _currentState; }
    }
    /// <summary>
    /// 前一个状态
    /// </summary>
    public string preState
    {
        get { return _preState; }
    }


    /// <summary>
    /// 添加状态
    /// </summary>
    /// <param name="state"></param>
    public void AddState(string state)
    {
        // GetState returns null for an unknown name, so a new name passes this check; a duplicate
        // is not added and only logs a warning.
        if (string.IsNullOrWhiteSpace(GetState(state)))
        {
            stateList.Add(state);
            // The first registered state becomes current at once, and no Enter message is sent for
            // it.
            if (stateList.Count == 1)
            {
                _currentState = state;
            }
        }
        else
        {
            Debug.LogWarning("FSM:Had added " + state);
        }
    }

    /// <summary>
    /// 批量添加状态
    /// </summary>
    /// <param name="states"></param>
    public void AddStates(string[] states)
    {
        foreach (string state in states)
        {
            AddState(state);
        }
    }

    /// <summary>
    /// 比较状态
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public bool CompareState(string state)
    {
        if (_currentState == state)
            return true;
        else
            return false;
    }

    /// <summary>
    /// 检测是否有某状态
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public string GetState(string state)
    {
        // This is an exact, case-sensitive match through the list's IndexOf.
        if (stateList.IndexOf(state) != -1)
            return state;
        else
            return null;
    }

    /// <summary>
    /// 重置状态
    /// </summary>
    public void ResetState()
    {
        // Re-enters the current state: it sends Exit and Enter for the same name, sets preState to
        // that name and restarts duration.
        ChangeState(_currentState);
    }


    string GetStringUpper(string s)
    {
        // Upper-cases only the first character, so "idle" builds "OnIdleUpdate"; it needs a string
        // of at least one character.
        return s.Substring(0, 1).ToUpper() + s.Substring(1);
    }



    void Update()
    {
        // A zero frame time, such as when the time scale is 0, skips both the duration count and
        // the Update message.
        if (paused || Time.deltaTime == 0)
        {
            return;
        }
        if (!string.IsNullOrEmpty(_currentState))
        {
            duration += Time.deltaTime;
            //当前状态函数调用
            SendMessage("On" + GetStringUpper(_currentState) + "Update", null, SendMessageOptions.DontRequireReceiver);
        }
    }
    public void ChangeState(string state)
    {
        string nextState = GetState(state);
        if (nextState == null)
        {
            Debug.LogWarning("FSM:STATE " + state + " NOT IN LIST");
            return;
        }
        // No Exit is sent when there is no current state, for example after RemoveAllState.
        if (!string.IsNullOrWhiteSpace(_currentState))
        {
            //上一个状态exit函数
            SendMessage("On" + GetStringUpper(_currentState) + "Exit", null, SendMessageOptions.DontRequireReceiver);
        }
        //在状态机里 缓存上一个状态 与 当前状态
        _preState = _currentState;
        _currentState = nextState;
        // duration counts from zero on every entry, including re-entry through ResetState.
        duration = 0;
        //新状态enter函数
        SendMessage("On" + GetStringUpper(_currentState) + "Enter", null, SendMessageOptions.DontRequireReceiver);
        if (debug)
        {
            print(_preState + " > " + _currentState);
        }
    }

    public void RemoveAllState()
    {
        if (!string.IsNullOrWhiteSpace(_currentState))
        {
            //上一个状态exit函数
            SendMessage("On" + GetStringUpper(_currentState) + "Exit", null, SendMessageOptions.DontRequireReceiver);
            // With the current state null, Update sends nothing; the next AddState into the empty
            // list makes that state current again.
            _currentState = null;
        }
        stateList.Clear();
    }
}
