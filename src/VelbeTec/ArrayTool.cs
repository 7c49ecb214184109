/*
 * Static helpers for arrays and jagged 2D arrays: deep copy, cyclic shift, packing non-empty
 * elements toward one edge, flip, mirror, rotation by multiples of 90 degrees, and logging. The 2D
 * versions reuse the 1D ones. They either treat the outer array as a 1D array of rows, or they
 * work on each row or on each column copied out. MoveOffset, MoveAlginEdge, Flip2D and Mirror2D
 * change arrays in place, while DeepCopyArray2D and Rotate2D build new ones. The column pass and
 * the rotations read the first row's length, so they expect a rectangular, non-empty 2D array.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VelbeTec
{
    public static partial class ArrayTool
    {
        /// <summary>
        /// Builds a new outer array and new rows of matching lengths, so ragged rows are fine.
        /// Elements are assigned, so reference-type elements stay shared with the source.
        /// </summary>
        public static T[][] DeepCopyArray2D<T>(T[][] arr)
        {
            T[][] result = new T[arr.Length][];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new T[arr[i].Length];
                for (int j = 0; j < result[i].Length; j++)
                {
                    result[i][j] = arr[i][j];
                }
            }
            return result;
        }

        /// <summary>
        /// 移動陣列，並把前面循環的部分接回尾端
        /// </summary>
        public static void MoveOffset<T>(T[] array, int offset)
        {
            // minus offset in unity is count from left.
            // eg: offset = -1(left) isn't equal 1(right)
            offset *= -1;

            //公約數部分不平移
            offset %= array.Length;

            //偏移量為零直接離開
            if (offset == 0)
            {
                return;
            }

            //剪下找到開始循環的部分
            int startIndex = 0;
            // Example with [a,b,c,d,e]: an input offset of -1 becomes 1, so startIndex is 1 and
            // the result is [b,c,d,e,a]. An input of +1 becomes -1, the negative remainder gives
            // startIndex 5 - 1 = 4, and the result is [e,a,b,c,d].
            if (offset > 0)
            {
                startIndex = offset;
            }
            else
            {
                startIndex = array.Length + offset;
            }


            //先剪下會被循環接回去的部分
            T[] cutArray = new T[startIndex];
            for (int i = 0; i < array.Length; i++)
            {
                if (i < startIndex)
                {
                    cutArray[i] = array[i];
                }
                else
                {
                    // Each write goes to a lower index than the one being read, so every moved
                    // value has already been read, and the overwritten head was saved in cutArray
                    // first.
                    array[i - startIndex] = array[i];
                }
            }


            //把循環的部分接回去
            for (int i = 0; i < cutArray.Length; i++)
            {
                // Fills the last startIndex slots from the back, which keeps the cut elements in
                // their original order.
                array[array.Length - 1 - i] = cutArray[cutArray.Length - 1 - i];
            }
        }

        /// <summary>
        /// 移動二維陣列
        /// </summary>
        public static void MoveOffset<T>(T[][] array2d, Vector2Int offset)
        {
            if (offset.x != 0)
            {
                // Passing the outer array shifts the order of the rows; the row arrays are moved
                // as references, not copied.
                MoveOffset(array2d, offset.x);
            }

            if (offset.y != 0)
            {
                for (int i = 0; i < array2d.Length; i++)
                {
                    // Every row is shifted by the same y amount, so the x and y shifts are
                    // independent of each other.
                    MoveOffset<T>(array2d[i], offset.y);
                }
            }
        }

        /// <summary>
        /// 委派會使用的Function定義
        /// 檢查物件是否為空
        /// </summary>
        /// <param name="t">要檢查的物件</param>
        public delegate bool CheckEmptyDelegate<T>(T t);

        /// <summary>
        /// 把非空的元素依原順序靠到一邊：edgeDir 為正靠高索引端，為負靠低索引端，空位補到另一端
        /// </summary>
        /// <param name="CheckEmptyCallback">檢查是否為空值的delegate</param>
        public static void MoveAlginEdge<T>(T[] array, int edgeDir, CheckEmptyDelegate<T> CheckEmptyCallback)
        {
            if (edgeDir == 0)
            {
                return;
            }

            // Two lists keep the original relative order both among non-empty and among empty
            // elements. With 0 as empty, [1,0,2,0] becomes [0,0,1,2] for a positive edgeDir and
            // [1,2,0,0] for a negative one.
            List<T> items = new List<T>();
            List<T> empties = new List<T>();
            foreach (T t in array)
            {
                (CheckEmptyCallback(t) ? empties : items).Add(t);
            }

            if (edgeDir > 0)
            {
                empties.AddRange(items);
                items = empties;
            }
            else
            {
                items.AddRange(empties);
            }

            // The joined list holds every element exactly once, so it overwrites the whole array.
            items.CopyTo(array);
        }

        /// <summary>
        /// 移動陣列，並把偏移量的空位補滿
        /// </summary>
        /// <param name="CheckEmptyCallback">檢查是否為空值的delegate</param>
        public static void MoveAlginEdge<T>(T[][] array2d, Vector2Int edgeDir, CheckEmptyDelegate<T> CheckEmptyCallback)
        {
            // Rows are aligned along y first, then columns along x on the row-aligned data, so
            // with both components set an element can move in both directions.
            if (edgeDir.y != 0)
            {
                for (int i = 0; i < array2d.Length; i++)
                {
                    MoveAlginEdge(array2d[i], edgeDir.y, CheckEmptyCallback);
                }
            }

            //column
            List<T> column = new List<T>();
            if (edgeDir.x != 0)
            {
                // The column count comes from the first row, so every row needs at least that many
                // elements.
                for (int i = 0; i < array2d[0].Length; i++)
                {

                    //從陣列中把起始點所在的那一排資料拿出
                    column.Clear();
                    // A jagged array has no column storage, so each column is copied out, aligned
                    // and written back; the column list is reused.
                    for (int j = 0; j < array2d.Length; j++)
                    {
                        column.Add(array2d[j][i]);
                    }
                    T[] columnArray = column.ToArray();


                    //移動拿出來的陣列，並校正空位
                    MoveAlginEdge(columnArray, edgeDir.x, CheckEmptyCallback);


                    //把校正完的結果放回原始陣列
                    for (int j = 0; j < columnArray.Length; j++)
                    {
                        // Writes the aligned column back into the same column index of each row.
                        array2d[j][i] = columnArray[j];
                    }
                }
            }
        }

        /// <summary>
        /// 把二維陣列的高度對調
        /// </summary>
        public static void Flip2D<T>(T[][] array2d)
        {
            // Only the order of the row references is reversed; each row's contents stay as they
            // are.
            System.Array.Reverse(array2d);
        }

        /// <summary>
        /// 把二維陣列的寬度對調
        /// </summary>
        public static void Mirror2D<T>(T[][] array2d)
        {
            for (int i = 0; i < array2d.Length; i++)
            {
                // Reverses each row in place, whatever its length.
                System.Array.Reverse(array2d[i]);
            }
        }


        /// <summary>
        /// log陣列
        /// </summary>
        public static void LogArray<T>(T[] array)
        {
            Debug.Log("__________________\n");
            Debug.Log(string.Join(",", array) + "\n");
        }

        /// <summary>
        /// log陣列
        /// </summary>
        public static void LogArray<T>(T[][] array2d)
        {
            Debug.Log("__________________\n");
            for (int i = 0; i < array2d.Length; i++)
            {
                // Each row becomes its own log entry after the separator entry.
                Debug.Log(string.Join(",", array2d[i]) + "\n");
            }
        }

        /// <summary>
        /// 順時針旋轉二維陣列
        /// 
        /// source: https://stackoverflow.com/questions/10000902/rotating-a-generic-array-data-struct-2d-array-90-degrees
        /// </summary>
        /// <param name="deg">旋轉角度，需為90的倍數</param>
        public static T[][] Rotate2D<T>(T[][] a, int deg = 0)
        {
            // A non-multiple of 90 logs an error and returns the input array itself.
            if (deg % 90 != 0)
            {
                Debug.LogError("Invalid input; degrees must be a multiple of 90");
                return a;
            }
            // Maps any multiple of 90 into 0..359: -90 gives (-90 + 360) % 360 = 270 and 450 gives
            // 90. A result of 0 returns the input unchanged, not a copy.
            var degree_norm = ((deg % 360) + 360) % 360;


            if (degree_norm == 90)
            {
                return Turn90d(a);
            }
            else if (degree_norm == 180)
            {
                return Turn180d(a);
            }
            else if (degree_norm == 270)
            {
                return Turn270d(a);
            }
            return a;
        }
        /// <summary>
        /// An input of M rows by N columns gives N rows of M, read bottom-up: [[1,2,3],[4,5,6]]
        /// becomes [[4,1],[5,2],[6,3]].
        /// </summary>
        private static T[][] Turn90d<T>(T[][] a)
        {
            int M = a.Length;
            int N = a[0].Length;

            var ret = new T[N][];
            for (int i = 0; i < N; i++)
            {
                ret[i] = new T[M];
                for (int j = 0; j < M; j++)
                {
                    ret[i][j] = a[M - 1 - j][i];
                }
            }

            return ret;
        }
        /// <summary>
        /// Here M is the column count and N the row count. The shape is kept and element (i,j) goes
        /// to (N-1-i, M-1-j), so [[1,2,3],[4,5,6]] becomes [[6,5,4],[3,2,1]].
        /// </summary>
        private static T[][] Turn180d<T>(T[][] a)
        {
            int M = a[0].Length;
            int N = a.Length;

            var ret = new T[N][];
            for (int i = 0; i < N; i++)
            {
                int a_i = N - 1 - i;
                ret[a_i] = new T[M];
                for (int j = 0; j < M; j++)
                {
                    ret[a_i][M - 1 - j] = a[i][j];
                }
            }
            return ret;
        }
        /// <summary>
        /// Reads columns from the right: [[1,2,3],[4,5,6]] becomes [[3,6],[2,5],[1,4]], which is
        /// the counterclockwise quarter turn.
        /// </summary>
        private static T[][] Turn270d<T>(T[][] a)
        {
            int M = a.Length;
            int N = a[0].Length;
            var ret = new T[N][];
            for (int i = 0; i < N; i++)
            {
                ret[i] = new T[M];
                for (int j = 0; j < M; j++)
                {
                    ret[i][j] = a[j][N - 1 - i];
                }
            }
            return ret;
        }

    }
}
