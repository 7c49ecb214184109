/*
 * Moves a target transform among preset local positions. The index setter clamps the value to the
 * array bounds, stores it, and applies the position only once Awake has run.
 * DefaultExecutionOrder(-1) runs this Awake before scripts with the default order.
 */
#pragma warning disable 0618,0168
using UnityEngine;
using UnityEngine.UI;
#pragma warning restore 0618,0168

#region PositionIndex
[DefaultExecutionOrder(-1)]
[AddComponentMenu("UI/Behavior/PositionIndex")]
public class UIPositionIndex : MonoBehaviour
{
    public Vector3[] postions;
    bool afterAwake = false;

    [Tooltip("改动的目标图标，不填写则自动获取默认值")]
    public Transform targetTransform;

    [SerializeField]
    private int _index;

    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            if (value > postions.Length - 1)
            {
                value = postions.Length - 1;
            }
            if (value < 0)
            {
                value = 0;
            }
            UpdateFromIndex(value);
            _index = value;
        }
    }

    void Awake()
    {
        afterAwake = true;
        if (targetTransform == null)
        {
            // With no target assigned, the component moves its own transform.
            targetTransform = transform;
        }
    }

    private void UpdateFromIndex(int value)
    {
        // Before Awake, only the index is stored. Awake does not apply it, so that position is set
        // only by a later assignment.
        if (afterAwake)
        {
            targetTransform.localPosition = postions[value];
        }
    }
}
#endregion
