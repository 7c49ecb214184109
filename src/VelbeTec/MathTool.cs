/*
 * Stateless numeric helpers: linear range mapping, snapping values to a grid, integer wrap-around,
 * clamped percentages and array averages.
 */
using UnityEngine;

namespace VelbeTec
{
    public static class MathTool
    {
        public static float Map( float x, float xMin, float xMax, float yMin, float yMax )
        {
            // No clamping is applied; e.g. Map(5,0,10,100,200) gives 150, and x outside xMin..xMax
            // extrapolates.
            return ( yMax - yMin ) * ( x - xMin ) / ( xMax - xMin ) + yMin;
        }

        public static int Map( int x, int xMin, int xMax, int yMin, int yMax )
        {
            return Mathf.RoundToInt( Map( (float)x, xMin, xMax, yMin, yMax ) );
        }





        /// <summary>
        /// Positive values grow from 1 (2 gives 3) and the rest shrink as 1/(1+|v|) (-2 gives 1/3),
        /// so v and -v give reciprocal factors and 0 gives 1.
        /// </summary>
        public static float MapScaler( float value )
		{
			float result = 0;
			if( value > 0 )
			{
				result = 1 + value;
			}
			else
			{
				result = 1 / ( 1 + Mathf.Abs( value ) );
			}
			return result;
		}

		public static float SnapTo( float input, float gap, float start = 0f )
		{
			if( gap == 0f )
			{
				return input;
			}

			input -= start;
			// The grid is start plus multiples of gap; e.g. SnapTo(7.4, 2, 1) rounds 3.2 to 3 and
			// returns 7.
			input = gap * Mathf.Round( input / gap );
			return start + input;
		}
		public static float SnapToFloor( float input, float gap, float start = 0f )
		{
			if( gap == 0f )
			{
				return input;
			}

			input -= start;
			input = gap * Mathf.Floor( input / gap );
			return start + input;
		}
		public static float SnapToCeil( float input, float gap, float start = 0f )
		{
			if( gap == 0f )
			{
				return input;
			}

			input -= start;
			input = gap * Mathf.Ceil( input / gap );
			return start + input;
		}
		public static int Wrap( int value, int min, int max )
		{
			int range = max - min;
			if( range <= 0 )
			{
				return 0;
			}
			// The % operator keeps the dividend's sign, so a negative remainder is shifted up by
			// range; e.g. Wrap(-1,0,5) gives 4 and max itself wraps to min.
			int result = ( value - min ) % range;
			if( result < 0 )
			{
				result += range;
			}
			return result + min;
		}

		#region Array
		public static float Percent( float a, float b, float start = 0 )
		{
			if( a > b || start > b ) return 1f;
			if( a < start || start > a ) return 0f;
			// Values of a above b give 1 and below start give 0; in between the result is linear,
			// e.g. Percent(3,10,1) is 2/9.
			return ( a - start ) / ( b - start );
		}

		public static float Average( float[] arr )
		{
			float sum = 0;
			int length = arr.Length;
			for( int i = 0; i < length; i++ )
				sum += arr[i];
			// An empty float array gives NaN; the int version throws DivideByZeroException and
			// truncates toward zero.
			return sum / length;
		}
		public static int Average( int[] arr )
		{
			int sum = 0;
			int length = arr.Length;
			for( int i = 0; i < length; i++ )
				sum += arr[i];
			return sum / length;
		}
		#endregion
	}
}
