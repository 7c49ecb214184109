/*
 * Places the children on a circle of the given radius around this object's world position every
 * frame, in Edit mode too. They are spaced evenly or at fixed angle steps, and can be turned to
 * face the centre.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BhvCircleLayout : MonoBehaviour
{
    public enum ModeEnum
    {
        AverageFill,    //平均填充
        FixedStep,      //固定步长
    }

    public enum CircleAxis
    {
        Horizontal,
        Vertical,
    }

    public ModeEnum mode;
    public CircleAxis circleAxis = CircleAxis.Horizontal;
    const float ONE_CIRCLE = 360f;

    public bool lookAtToPivot;
    public float offset;
    public float spacing;
    public float radius;

    void Update()
    {
        Execute();
    }

    void Execute()
    {
        var spacing = this.spacing;
        if (mode == ModeEnum.AverageFill)
        {
            // AverageFill ignores the spacing field, e.g. 4 children sit at 0, 90, 180 and 270
            // degrees plus offset.
            spacing = ONE_CIRCLE / transform.childCount;
        }

        var isVertical = circleAxis == CircleAxis.Vertical;
        for (int i = 0, length = transform.childCount; i < length; i++)
        {
            // Angles turn about world axes, so the object's own rotation does not tilt the circle:
            // horizontal circles lie in XZ and vertical ones in XY.
            var quaternion = Quaternion.AngleAxis((i * spacing) + offset,
                isVertical ? Vector3.forward : Vector3.up);

            var vec = transform.position + (quaternion * (isVertical ? Vector3.up : Vector3.forward) * radius);

            transform.GetChild(i).position = vec;
            // Vertical layouts point the child's forward axis at the centre, horizontal ones its
            // up axis.
            if (lookAtToPivot)
            {
                if (isVertical)
                    transform.GetChild(i).forward = (transform.position - transform.GetChild(i).position).normalized;
                else
                    transform.GetChild(i).up = (transform.position - transform.GetChild(i).position).normalized;
            }
        }
    }
}
