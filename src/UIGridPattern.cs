/*
 * Parses a comma-separated digit pattern into cell positions and lays out this object's children
 * on them. LoadFromData computes patternPos through GetArrayPos, clones children until there is
 * one per filled cell, then calls UpdateDisplay. patternPos is the state the two calls share, so
 * calling UpdateDisplay alone re-applies the last loaded layout, for example after gridSize
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using VelbeTec;

public class UIGridPattern : MonoBehaviour
{
    public string pattern = "111,000,111";
    public int angle;
    public float gridSize = 70;
    Vector2[] patternPos = new Vector2[0];

    /// <summary>
    /// Children are added but never removed here, so a smaller pattern leaves extra children that
    /// UpdateDisplay hides.
    /// </summary>
    public void LoadFromData(string pattern, int angle)
    {
        this.pattern = pattern;
        patternPos = GetArrayPos(pattern, angle);
        int count = patternPos.Length;
        int childCount = transform.childCount;
        if (childCount < count)
        {
            for (int i = 0; i < count - childCount; i++)
            {
                // Each clone copies the first child, so at least one child must exist before
                // loading.
                Component newObj = Instantiate(transform.GetChild(0));
                newObj.transform.SetParent(transform);
                newObj.transform.localScale = Vector3.one;
            }
        }
        UpdateDisplay();
    }

    public void UpdateDisplay()
    {
        int index = 0;
        // Only the z rotation is cleared, so any turn shows up in the computed positions rather
        // than as a rotated container.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
        foreach (Transform child in transform)
        {
            if (index < patternPos.Length)
            {
                child.gameObject.SetActive(true);
                Vector2 pos = patternPos[index];
                child.transform.localPosition = pos * gridSize;
            }
            else
            {
                child.gameObject.SetActive(false);
            }
            index++;
        }
    }

    /// <summary>
    /// Returns cell centres in grid units, centred on the origin, with rows running downward. An
    /// empty pattern yields no rows, so grid[0] throws.
    /// </summary>
    public static Vector2[] GetArrayPos(string pattern, int angle = 0)
    {
        List<Vector2> posList = new List<Vector2>();

        int[][] grid = GetArrayData(pattern, angle);
        int rowCount = grid.Length;
        int columnCount = grid[0].Length;
        // For "111,000,111" there are 3 rows and 3 columns, so the offset is (1, -1). Row 0,
        // column 0 maps to (0, 0) - (1, -1) = (-1, 1), which becomes (-70, 70) at gridSize 70. The
        // column count is taken from the first row only.
        Vector2 v2Offset = new Vector2(columnCount / 2f - 0.5f, -(rowCount / 2f - 0.5f));
        for (int i = 0; i < grid.Length; i++)
        {
            for (int j = 0; j < grid[i].Length; j++)
            {
                if (grid[i][j] > 0)
                {
                    Vector2 v2 = new Vector2(j, -i) - v2Offset;
                    posList.Add(v2);
                }
            }
        }

        return posList.ToArray();
    }

    public static int[][] GetArrayData(string pattern, int angle = 0)
    {
        int[][] grid = ConvertToIntArray2D(pattern);
        if (angle != 0 && grid != null)
        {
            grid = ArrayTool.Rotate2D(grid, angle);
        }
        return grid;
    }

    static int[][] ConvertToIntArray2D(string pattern)
    {
        char[] patternArr = pattern.ToCharArray();
        List<int[]> list = new List<int[]>();
        List<int> arr = new List<int>();
        int number = 0;
        for (int i = 0; i < patternArr.Length; i++)
        {
            if (patternArr[i] != ',')
            {
                // A character that is not a digit fails to parse and is stored as 0, so it counts
                // as an empty cell.
                int.TryParse(patternArr[i].ToString(), out number);
                arr.Add(number);
            }
            // A row closes at each comma and at the last character, so a trailing comma adds no
            // extra row, while a leading or doubled comma adds an empty one.
            if (patternArr[i] == ',' || i == patternArr.Length - 1)
            {
                list.Add(arr.ToArray());
                arr.Clear();
            }
        }
        return list.ToArray();
    }

    static char[][] ConvertToCharArray2D(string pattern)
    {
        char[] patternArr = pattern.ToCharArray();
        List<char[]> list = new List<char[]>();
        List<char> arr = new List<char>();
        for (int i = 0; i < patternArr.Length; i++)
        {
            if (patternArr[i] != ',')
            {
                arr.Add(patternArr[i]);
            }
            if (patternArr[i] == ',' || i == patternArr.Length - 1)
            {
                list.Add(arr.ToArray());
                arr.Clear();
            }
        }
        return list.ToArray();
    }
}
