/*
 * Drives a count-style bar through two UISwitchChild components: maxCount sets one of them and
 * widens the RectTransform, and curCount sets the other. Both setters clamp the value first and
 * only push an update when the clamped value differs from the stored one.
 */
using UnityEngine;

[AddComponentMenu("UI/Behavior/AmountBar")]
public class UIAmountBar : MonoBehaviour
{
    [SerializeField]
    private int _maxCount = 10;

    [SerializeField]
    private int _curCount = 10;

    public UISwitchChild amountSwitchChild;

    public UISwitchChild indexSwitchChild;

    /// <summary>
    ///     最小长度度
    /// </summary>
    public float minWidth = 100;

    /// <summary>
    ///     每个选项的宽度
    /// </summary>
    public float offsetWidth = 40;

    public int maxCountLimit = 10;

    public int maxCount
    {
        get => _maxCount;
        set
        {
            if (value >= maxCountLimit) value = maxCountLimit;
            if (value < 0)
                value = 0;
            if (value != _maxCount)
            {
                _maxCount = value;
                UpdateMaxCountChange(value);
            }
        }
    }

    public int curCount
    {
        get => _curCount;
        set
        {
            // This bound is the stored maxCount, so curCount never goes above it at the time it is
            // set.
            if (value >= _maxCount) value = _maxCount;
            if (value < 0)
                value = 0;
            if (value != _curCount)
            {
                _curCount = value;
                UpdateCurCountChange(value);
            }
        }
    }

    public Vector3 GetChildPosition(int index)
    {
        // Gives the zero vector when no amount switcher is assigned.
        if (amountSwitchChild == null) return default;
        return amountSwitchChild.GetChildPosition(index);
    }

    private void UpdateMaxCountChange(int count)
    {
        amountSwitchChild.index = count;
        var rect = GetComponent<RectTransform>();
        // Width grows linearly with count; for example, minWidth 100 and offsetWidth 40 with count
        // 3 give 220.
        rect.sizeDelta = new Vector2(minWidth + offsetWidth * count, rect.sizeDelta.y);
    }

    private void UpdateCurCountChange(int count)
    {
        indexSwitchChild.index = count;
    }


    private void Update()
    {
    }
}
