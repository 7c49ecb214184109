/*
 * Keeps an integer count between min and max, edited through two buttons and an input field. Every
 * change goes through the counter property, which refreshes the field text and raises
 * onCounterChange.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
///  UI 计数面板
///  一般应用于 购物车，计数统计 
/// </summary>
public class UIInputCounter : MonoBehaviour
{
    [SerializeField]
    int _counter;
    public int counter
    {
        get
        {
            return _counter;
        }
        set
        {
            // Setting the same value does nothing, so pressing a button at a limit raises no
            // event.
            if (_counter != value)
            {
                _counter = value;
                UpdateCounter();
                onCounterChange?.Invoke(value);
            }
        }
    }

    public int min;
    public int max = 9999;
    public InputField numberField;
    public Button buttonLeft;
    public Button buttonRight;

    public CounterUpdateEvent onCounterChange;

    [System.Serializable]
    public class CounterUpdateEvent : UnityEvent<int> { }

    void Awake()
    {
        buttonLeft.onClick.AddListener(SubCount);
        buttonRight.onClick.AddListener(AddCount);
        numberField.onEndEdit.AddListener(OnEditCounter);
        numberField.text = counter.ToString();
        UpdateCounter();
    }

    public void OnEditCounter(string str)
    {
        int number = 0;
        // Text that is not a number parses as 0 and is then clamped; for example, "abc" with min 1
        // becomes 1.
        int.TryParse(str, out number);
        counter = Mathf.Clamp(number, min, max);
        // Rewritten even when the clamped value is unchanged, so the typed text does not stay.
        UpdateCounter();
    }

    public void AddCount()
    {
        counter = Mathf.Clamp(counter + 1, min, max);
    }

    public void SubCount()
    {
        counter = Mathf.Clamp(counter - 1, min, max);
    }

    public void UpdateCounter()
    {
        numberField.text = _counter.ToString();
    }
}
