/*
 * Arranges the children of this object into stacked layers: rings, rows piled upward, or rows
 * spread flat along Z. The layout is recomputed whenever a value changes in the Inspector.
 * OnValidate splits the child count into layer sizes with GetTowerHeights, turns those sizes into
 * local positions with GetTowerPositions and caches them in _sortPosition. UpdateLayout then
 * assigns the cached positions to children by sibling index. GetLinePositions and GetRingPositions
 * share one static scratch list, and each returns a fresh array so the next call can clear it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class Bhv3DShapeLayout : MonoBehaviour
{
    /// <summary>
    /// Tower places each layer on a ring and Heap on a row along X, both stacking layers in Y;
    /// Plane lays the rows side by side along Z at height zero.
    /// </summary>
    public enum Shape
    {
        Tower,
        Heap,
        Plane
    }

    /// <summary>
    /// Cleared at the start of every GetLinePositions or GetRingPositions call, so its contents are
    /// only meaningful inside one call.
    /// </summary>
    private static List<Vector3> _tempList = new List<Vector3>();

    public TowerInfo towerInfo;
    public Vector3 cellSize;
    public Shape shape;

    /// <summary>
    /// Local positions from the last OnValidate; there can be more entries than children, and
    /// UpdateLayout uses only as many as there are children.
    /// </summary>
    private Vector3[] _sortPosition;

    public delegate Vector3[] GetLinePositionsDelegate(float radius, int count, float offsetAngle = 0);

    /// <summary>
    /// Layer settings read by GetTowerPositions: the counts give the size of the lowest layer and
    /// how many fewer items each layer above holds, the radii and spin shape each layer, and
    /// autoSize replaces the counts and radii with values derived from cellSize.
    /// </summary>
    [Serializable]
    public struct TowerInfo
    {
        [Title("=====  基础值 =====")] public int bottomCount;

        public float bottomRadius;
        public float bottomSpin;

        [Title("=====  最高值/偏移值 =====")]
        public int offsetCount;

        public float offsetRadius;
        public float offsetTowerSpin;

        [Title("=====  根据CellSize排列 =====")]
        public bool autoSize;
    }

    private void OnValidate()
    {
        int childCount = transform.childCount; //禁用的物体会被忽略

        switch (shape)
        {
            case Shape.Tower:
            case Shape.Heap:
            case Shape.Plane:
                _sortPosition = GetTowerPositions(cellSize, childCount, shape, towerInfo);
                break;
        }

        UpdateLayout();
    }

    /// <summary>
    /// Returns the item count of each layer from bottom to top. Layers start at bottomCount and
    /// shrink by offsetCount until the children are used up or a layer would be empty; leftover
    /// children are covered by repeating the widest layer at the bottom. Example: 10 children,
    /// bottomCount 3, offsetCount 1 give [3,2,1] with 4 left; one extra 3 covers three of them and
    /// another covers the last, giving [3,3,3,2,1], which has 12 slots for 10 children. A
    /// bottomCount of 0 with a non-negative offsetCount yields the single layer [0].
    /// </summary>
    private static int[] GetTowerHeights(int childCount, int bottomCount, int offsetCount)
    {
        int descCount = 0;
        List<int> descList = new List<int>();

        // Floor of 1, and minBottom only ever rises from here, so the division and modulo below
        // never divide by zero.
        int minBottom = bottomCount == 0 ? 1 : bottomCount;

        while (childCount > 0)
        {
            descList.Add(bottomCount);
            childCount -= bottomCount;
            bottomCount -= offsetCount;
            // With a positive offsetCount the layers shrink, so minBottom stays at the starting
            // bottom count and names the widest layer.
            if (bottomCount >= minBottom)
                minBottom = bottomCount;
            descCount++;
            // Stops before adding an empty or negative layer; any remaining children are handled
            // below.
            if (bottomCount <= 0)
                break;
        }

        // Snapshot taken before the insertions; the fill loop below reads its maximum.
        int[] heights = descList.ToArray();
        // Whole multiples of the widest layer are inserted in front of its first occurrence,
        // keeping the list ordered from widest to narrowest.
        if (childCount >= minBottom)
        {
            int addCount = childCount / minBottom;
            childCount %= minBottom;
            for (int i = 0; i < addCount; i++)
            {
                var index = descList.IndexOf(minBottom);
                if (index != -1)
                {
                    descList.Insert(index, minBottom);
                }
            }
        }

        // Each pass adds one more full-width layer for the remainder, so the total can exceed the
        // child count; a zero maximum ends the loop, since subtracting it would never reduce the
        // remainder.
        while (childCount > 0)
        {
            int max = 0;
            for (int i = 0; i < heights.Length; i++)
            {
                if (heights[i] > max)
                {
                    max = heights[i];
                }
            }

            childCount -= max;
            if (max > 0)
            {
                var index = descList.IndexOf(max);
                if (index != -1)
                {
                    descList.Insert(index, max);
                }
            }
            else
            {
                break;
            }
        }

        return descList.ToArray();
    }

    /// <summary>
    /// Parks every child at world position (999,999,999) first, so children without a slot are out
    /// of view. It then sets each child's local position by sibling index. It needs _sortPosition
    /// to have been filled by OnValidate.
    /// </summary>
    public void UpdateLayout()
    {
        foreach (Transform trans in transform)
        {
            trans.transform.position = new Vector3(999, 999, 999);
        }

        for (int i = 0; i < _sortPosition.Length; i++)
        {
            // _sortPosition can be longer than the child list, e.g. 12 slots for 10 children.
            if (i >= transform.childCount) return;
            transform.GetChild(i).transform.localPosition = _sortPosition[i];
        }
    }

    /// <summary>
    /// 获得最合适的塔底个数
    /// </summary>
    /// <param name="childCount"></param>
    /// <param name="maxBottom"></param>
    /// <param name="offsetCount"></param>
    /// <param name="topCount"></param>
    /// <returns></returns>
    public static int GetFitTowerBottomCount(int childCount, int maxBottom, int offsetCount, int topCount = 1)
    {
        // With no shrink per layer, the bottom simply takes all children, up to maxBottom.
        if (offsetCount == 0)
        {
            return (childCount > maxBottom) ? maxBottom : childCount;
        }

        // Builds the tower from the top with layers of topCount, topCount+offsetCount and so on
        // until the children run out; the last width reached is the bottom. Example: 10 children,
        // offset 1, top 1 give 1+2+3+4, so 4 before clamping to [1, maxBottom].
        while (childCount > 0)
        {
            childCount -= topCount;
            if (childCount <= 0) break;
            topCount += offsetCount;
        }

        return Mathf.Clamp(topCount, 1, maxBottom);
    }

    /// <summary>
    /// Radius factor for a layer of the given size, taken from a fixed table up to 6 and growing by
    /// 0.14 per item beyond that, e.g. 8 gives 1.15 + 2 × 0.14 = 1.43. Sizes 0 and 1 give 0, so a
    /// lone item sits at the centre.
    /// </summary>
    private static float GetRadiusScaleByCount(int height)
    {
        float radiusScale = 0.5f;
        switch (height)
        {
            case 0:
                radiusScale = 0;
                break;
            case 1:
                radiusScale = 0;
                break;
            case 2:
                radiusScale = 0.5f;
                break;
            case 3:
                radiusScale = 0.67f;
                break;
            case 4:
                radiusScale = 1f;
                break;
            case 5:
                radiusScale = 1.05f;
                break;
            case 6:
                radiusScale = 1.15f;
                break;
            default:
                radiusScale = (1.15f + (height - 6) * 0.14f);
                break;
        }

        return radiusScale;
    }

    /// <summary>
    /// Turns the layer sizes into local positions, bottom layer first, in the order UpdateLayout
    /// assigns them to children.
    /// </summary>
    public static Vector3[] GetTowerPositions(Vector3 cellSize, int childCount, Shape shape, TowerInfo towerInfo)
    {
        float bottomRadius = towerInfo.bottomRadius;
        float offsetRadius = towerInfo.offsetRadius;
        int bottomCount = towerInfo.bottomCount;
        int offsetCount = towerInfo.offsetCount;
        float offsetTowerSpin = towerInfo.offsetTowerSpin;

        // With autoSize on, the configured bottomCount acts as a maximum and is replaced by the
        // fitted value.
        if (towerInfo.autoSize)
        {
            //约束塔底数量
            bottomCount = GetFitTowerBottomCount(childCount, bottomCount, offsetCount);
        }
        
        int[] heights = GetTowerHeights(childCount, bottomCount, offsetCount);

        // Distinct layer sizes in order of first appearance. In a narrowing list such as
        // [3,3,3,2,1] the index here (heightType) is 0,0,0,1,2, and each step shrinks the radius
        // and adds spin once more.
        List<int> heightTypes = heights.GroupBy(p => p).Select(p => p.Key).ToList();
        if (towerInfo.autoSize)
        {
            //计算合适的bottomRadius
            float radiusScale = GetRadiusScaleByCount(heights.Length);
            // Tower sizes its rings from cellSize further down, so offsetRadius is zeroed; Heap
            // and Plane start at one cell width per bottom item and lose one cell width per
            // narrower size.
            if (shape == Shape.Tower)
            {
                bottomRadius = cellSize.x * (radiusScale * 2);
                offsetRadius = 0;
            }
            else
            {
                bottomRadius = cellSize.x * bottomCount;
                offsetRadius = cellSize.x;
            }
        }

        List<Vector3> list = new List<Vector3>();

        if (shape == Shape.Plane)
        {
            for (int i = 0; i < heights.Length; i++)
            {
                var height = heights[i];

                var heightType = heightTypes.IndexOf(height);
                float heightAngle = 0;
                float addRadius = heightType * offsetRadius;
                // Row width shrinks by offsetRadius per narrower size but never drops below
                // cellSize.z.
                var heightPosArr = GetLinePositions(Mathf.Max(bottomRadius - addRadius, cellSize.z), height,
                    heightAngle);
                foreach (var heightPos in heightPosArr)
                {
                    // GetLinePositions puts every point on X, so heightPos.y is 0 and rows are
                    // spaced by cellSize.z, centred on z = 0; three rows with cellSize.z 1 sit at
                    // z = -1, 0 and 1.
                    list.Add(new Vector3(heightPos.x, 0,
                                 heightPos.y - (heights.Length - 1) * cellSize.z * 0.5f) +
                             new Vector3(0, 0, i * cellSize.z));
                }
            }
        }
        else
        {
            for (int i = 0; i < heights.Length; i++)
            {
                var height = heights[i];
                var heightType = heightTypes.IndexOf(height);
                float heightAngle = 0;
                float radius = 0;

                // For autoSize towers each ring radius follows that ring's own item count, e.g. 4
                // items give 1 × 0.5 = half a cell, capped at one cell width.
                if (towerInfo.autoSize && shape == Shape.Tower)
                {
                    radius = cellSize.x * GetRadiusScaleByCount(height) * 0.5f;
                    radius = Mathf.Min(radius, cellSize.x);
                }
                else
                {
                    // Otherwise the radius shrinks by offsetRadius per narrower size, floored at
                    // one cell width.
                    radius = bottomRadius - heightType * offsetRadius;
                    radius = Mathf.Max(radius, cellSize.x);
                }

                // Each narrower size turns its layer by another offsetTowerSpin degrees, in the
                // negative direction.
                heightAngle = -heightType * offsetTowerSpin;

                Vector3[] heightPos;
                if (shape == Shape.Tower)
                {
                    heightPos = GetRingPositions(radius, height, heightAngle);
                }
                else
                {
                    heightPos = GetLinePositions(radius, height, heightAngle);
                }

                // Each layer is raised one cellSize.y above the one before it.
                foreach (var pos in heightPos)
                    list.Add(pos + new Vector3(0, i * cellSize.y, 0));
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Spreads count points evenly across width on the X axis, centred on the origin with spacing
    /// width / count; 4 points over width 4 land at -1.5, -0.5, 0.5 and 1.5. A count of 0 or 1
    /// still yields one point at the origin.
    /// </summary>
    public static Vector3[] GetLinePositions(float width, int count, float offsetZ = 0)
    {
        _tempList.Clear();

        if (count <= 1) return new[] { Vector3.zero };

        for (int i = 0; i < count; i++)
        {
            float progress = (i + 0.5f) / count - 0.5f;
            Vector3 pos = new Vector3(progress * width, 0, 0);
            _tempList.Add(pos);
        }

        return _tempList.ToArray();
    }

    /// <summary>
    /// Places count points evenly around a circle in the XZ plane, starting at offsetAngle degrees.
    /// At offset 0, 4 points land at angles 0, 90, 180 and 270, i.e. (r,0,0), (0,0,r), (-r,0,0),
    /// (0,0,-r). A count of 0 or 1 yields one point at the origin.
    /// </summary>
    public static Vector3[] GetRingPositions(float radius, int count, float offsetAngle = 0)
    {
        _tempList.Clear();

        if (count <= 1) return new[] { Vector3.zero };

        for (int i = 0; i < count; i++)
        {
            float angle = i * 360f / count + offsetAngle;
            float x = Mathf.Cos(angle * Mathf.Deg2Rad) * radius;
            float y = Mathf.Sin(angle * Mathf.Deg2Rad) * radius;
            Vector3 pos = new Vector3(x, 0, y);
            _tempList.Add(pos);
        }

        return _tempList.ToArray();
    }
}
