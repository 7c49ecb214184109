/*
 * Computes hexagonal tile centres in rings around an origin. In the editor, whenever inspector
 * values change, it places this object's children on those centres in sibling order on the local
 * XZ plane and hides children beyond the tile count. Both static position methods clear and refill
 * one shared static list and return an array copied from it at the end.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class BhvHexLayout : MonoBehaviour
{
    public int width = 3;
    public float innerRadius = 2;
    public float outerRadius = 1.5f;
    public int boardRadius = 2;
    public static List<Vector2> hexTiles = new();
   
    /// <summary>
    /// Counts the rings needed to hold childCount tiles: the centre holds 1 and ring n holds 6n.
    /// For 7 children, remaining goes 7→6 (radius 1) then 6→0 (radius 2), so it returns 2; it
    /// returns 0 for zero or fewer.
    /// </summary>
    public static int GetHexLayoutWidth(int childCount)
    {
        int radius = 0;
        int remaining = childCount;
        while (remaining > 0)
        {
            if (radius == 0)
            {
                remaining--;
            }
            else
            {
                remaining -= (radius * 6);
            }
            radius += 1;
        } 
        return radius;
    }

    public static Vector2[] GetHexLayoutPositions(int childCount, float innerRadius)
    {
        return GetHexLayoutPositions(GetHexLayoutWidth(childCount), innerRadius * 2, innerRadius, true);
    }

    public static Vector2[] GetHexLayoutPositions(int boardRadius, float width, float innerRadius, bool sortTop = false)
    {
        hexTiles.Clear();

        // r is half the distance between neighbouring centres, fitted to the width. With width 3
        // and innerRadius 2: width1 = 3/5 = 0.6, width2 = 3/6·2/√3 ≈ 0.577, so r = √3·0.577/2 =
        // 0.5 and neighbours sit 1 apart.
        var width1 = width / (3 * innerRadius - 1);
        var width2 = width / (4 * innerRadius - 2) * 2 / Mathf.Sqrt(3);
        var width3 = Mathf.Min(width1, width2);
        var r = (Mathf.Sqrt(3) * width3) / 2;

        hexTiles.Add(new Vector2(0, 0));
        // boardRadius counts the centre as the first ring, so ring k runs from 1 to boardRadius−1.
        // Each ring adds 6 corners plus k−1 tiles along each edge, which is 6k tiles; boardRadius
        // 2 yields 7 tiles.
        for(int k = 1; k < boardRadius; k ++)
        {
            for (int i = 1; i <= 6; i = i + 1)
            {
                // Corner i of ring k lies 2rk from the origin at angle i·60°+30°.
                float x1 = 0 + r * (2 * k) * Mathf.Cos(i * Mathf.PI / 3 + Mathf.PI / 6);
                float y1 = 0 + r * (2 * k) * Mathf.Sin(i * Mathf.PI / 3 + Mathf.PI / 6);
                hexTiles.Add(new Vector2(x1, y1));

                int a = k - 1;
                a = a < 0 ? 0 : a;
                for (int j = 1; j <= a; j++)
                {
                    // Walks from corner i toward corner i+1, whose direction is 120° beyond the
                    // corner's angle, one 2r step at a time.
                    float x = x1 + r * 2 * Mathf.Cos((2 + i) * Mathf.PI / 3 + Mathf.PI / 6) * j;
                    float y = y1 + r * 2 * Mathf.Sin((2 + i) * Mathf.PI / 3 + Mathf.PI / 6) * j;
                    hexTiles.Add(new Vector2(x, y));
                }
            }

        }

        if (sortTop)
        {
            // The key y·−100+|x| puts higher rows first and, within a row, the tiles nearest x = 0
            // first.
            hexTiles.Sort((Vector2 a, Vector2 b) =>
            {
                return (a.y * -100 + Mathf.Abs(a.x)).CompareTo(b.y * -100 + Mathf.Abs(b.x));
            });
        }

        return hexTiles.ToArray();
    }


    private void OnValidate()
    {
        UpdateLayout();
    }

    void UpdateLayout()
    {
        // Lays out by boardRadius rather than by child count, with no sorting.
        var positions = GetHexLayoutPositions(boardRadius, width, innerRadius);
        foreach (Transform child in transform)
        {
            if (child.GetSiblingIndex() < positions.Length)
            {
                child.gameObject.SetActive(true);
                var position = positions[child.GetSiblingIndex()];
                // The layout's 2D y maps to local Z.
                child.transform.localPosition = new Vector3(position.x, 0, position.y);
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }
    }



    void UpdateChild(int x, int z, int i)
    {
    }
}
