/*
 * Converts jagged arrays to and from text, with '|' between rows and ',' between items in a row.
 * Save2DToString writes that form and Load2DFromString reads it back through SplitTwice, each
 * taking an optional converter for the element type.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using VelbeTec;

public class SerializeTool
{
    public delegate T ConvertToObjectDelegate<T>(string str);

    /// <summary>
    /// The shape comes from SplitTwice on rows '|' and items ',', as Save2DToString joins them.
    /// Without a converter, every cell is default(T) and only the shape is kept.
    /// </summary>
    public static T[][] Load2DFromString<T>(string array2dStr, ConvertToObjectDelegate<T> converter = null)
    {
        char              seperator  = ',';
        char              seperator2 = '|';
        var               list       = array2dStr.SplitTwice(seperator2, seperator);
        T[][] dest = new T[][] { };
        // Array.Resize on a fresh empty array sizes the outer array, and then each inner array, to
        // the counts from the split.
        Array.Resize(ref dest, list.Length);
        for (int x = 0; x < dest.Length; x++)
        {
            dest[x] = new T[] { };
            Array.Resize(ref dest[x], list[x].Length);
            for (int y = 0; y < dest[x].Length; y++)
            {
                if (converter == null)
                {
                    dest[x][y] = default(T);
                }
                else
                {
                    // Each cell string is passed as split with no trimming here, so any parsing
                    // rules belong to the converter.
                    dest[x][y] = converter.Invoke(list[x][y]);
                }
            }
        }

        return dest;
    }

    public delegate string ConvertToStringDelegate<T>(T arg);

    /// <summary>
    /// Without a converter each item is written with ToString, so {{1,2},{3}} becomes "1,2|3", and
    /// an empty outer array gives an empty string.
    /// </summary>
    public static string Save2DToString<T>(T[][] array2d, ConvertToStringDelegate<T> converter = null)
    {
        System.Text.StringBuilder resultStr = new System.Text.StringBuilder();
        char                      seperator = ',';
        char                      seperator2 = '|';
        for (var listLevel2Index = 0; listLevel2Index < array2d.Length; listLevel2Index++)
        {
            for (var listLevel1Index = 0; listLevel1Index < array2d[listLevel2Index].Length; listLevel1Index++)
            {
                if (converter == null)
                {
                    resultStr.Append(array2d[listLevel2Index][listLevel1Index].ToString());
                }
                else
                {
                    resultStr.Append(converter.Invoke(array2d[listLevel2Index][listLevel1Index]));
                }

                // Separators go only between items and between rows, never after the last one,
                // which matches the form the split reads back.
                if (listLevel1Index != array2d[listLevel2Index].Length - 1)
                {
                    resultStr.Append(seperator);
                }
            }

            if (listLevel2Index != array2d.Length - 1)
            {
                resultStr.Append(seperator2);
            }
        }

        return resultStr.ToString();
    }
}
