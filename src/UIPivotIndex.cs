/*
 * Switches the RectTransform pivot among preset values. Setting index clamps it to the array
 * bounds, applies that pivot and stores the index. rect looks up the RectTransform on first use,
 * so the setter also works before Awake.
 */
#pragma warning disable 0618,0168
using UnityEngine;
using UnityEngine.UI;
#pragma warning restore 0618,0168

#region PivotIndex
[AddComponentMenu("UI/Behavior/PivotIndex")]
public class UIPivotIndex : MonoBehaviour 
{
    public Vector2[] pivots;

    private RectTransform _rect;
    [SerializeField]
    private int _index;

    public RectTransform rect
    {
        get
        {
            // Fetched lazily because the index setter may run before Awake caches the component.
            if (_rect == null)
            {
                _rect = GetComponent<RectTransform>();
            }
            return _rect;
        }
    }

    void Awake()
    {
        _rect = this.GetComponent<RectTransform>();
    }

    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            // Example: with 3 pivots, 5 becomes 2 and -1 becomes 0.
            if (value > pivots.Length - 1)
            {
                value = pivots.Length - 1;
            }
            if (value < 0)
            {
                value = 0;
            }
            UpdateFromIndex(value);
            _index = value;
        }
    }

    public Vector2 GetPivot(int index)
    {
        // Clamped again so callers of GetPivot get an in-range entry for any index.
        index = Mathf.Clamp(index, 0, pivots.Length - 1);
        return pivots[index];
    }

    private void UpdateFromIndex(int value)
    {
        rect.pivot = GetPivot(value);
    }
}
#endregion
