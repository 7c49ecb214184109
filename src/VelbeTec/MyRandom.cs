/*
 * Random picks backed by one System.Random held by the shared Singleton<MyRandom> instance, so
 * every static method draws from the same sequence. SetSeed makes later draws repeatable until
 * ResetSeed swaps in an unseeded generator. Range is the basic draw and WeightIndex turns integer
 * weights into an index; the list, shuffle, multi-pick and split helpers are built on these two.
 * The multi-pick methods work on copies, while Shuffle reorders the list it is given.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelbeTec
{
	public class MyRandom : Singleton<MyRandom>
	{
		System.Random random = new System.Random();
		public void Test()
		{
			// The fixed seed replaces the shared generator, so draws after Test continue this
			// seeded sequence.
			random = new System.Random( 1000 );
			string str = "";
			for( int i = 0; i < 10; i++ )
			{
				str += Range( 1, 100 ) + ",";
			}

			Debug.Log( str );
		}

		public static void SetSeed( int seed )
		{
			Singleton<MyRandom>.Instance.random = new System.Random( seed );
		}

		public static void ResetSeed()
		{
			Singleton<MyRandom>.Instance.random = new System.Random();
		}

		//int Range	  upper bound is exclusive
		public static int Range( int min, int max )
		{
			// System.Random.Next throws ArgumentOutOfRangeException when min is greater than max,
			// and returns min when they are equal.
			return Singleton<MyRandom>.Instance.random.Next( min, max );
		}

		//double Range
		public static float Range( float min, float max )
		{
			// NextDouble's [0,1) is scaled into [min,max).
			return (float)( Singleton<MyRandom>.Instance.random.NextDouble() * ( max - min ) + min );
		}

		//bool
		public static bool Bool()
		{
			return Range( 0f, 1f ) > 0.5f;
		}
		//自定义权重决定结果
		public static int WeightIndex( IList<int> weights, int limitCount = 0 )
		{
			// A positive limitCount restricts the draw to the first limitCount weights.
			int range = weights.Count;
			if( limitCount > 0 )
				range = Mathf.Clamp( range, 0, limitCount );
			int total = 0;
			for( int i = 0; i < range; i++ )
			{
				total += weights[i];
			}

			// rn runs from 1 to total and the first running sum that reaches it wins; e.g. weights
			// {1,3} give total 4, rn 1 picks index 0 and rn 2 to 4 pick index 1, so a weight of 0
			// is never chosen.
			int rn = MyRandom.Range( 1, total + 1 );
			int current = 0;
			for( int j = 0; j < range; j++ )
			{
				current += weights[j];
				if( rn <= current )
				{
					return j;
				}
			}
			// Returned when no running sum reaches rn, such as for an empty list or all-zero
			// weights.
			return -1;
		}
		//数组
		public static T List<T>( IList<T> list )
		{
			if( list.Count <= 0 )
			{
				return default( T );
			}
			// A single element is returned without a draw, so it does not advance the shared
			// generator.
			if( list.Count <= 1 )
			{
				return list[0];
			}
			int index = MyRandom.Range( 0, list.Count );

			return list[index];
		}

		//(权重筛选)按指定输入值范围内的权重随机选择
		public static T ListWeight<T>( IList<T> list, IList<int> weights )
		{
			if( list.Count <= 0 )
			{
				return default( T );
			}
			if( list.Count <= 1 )
			{
				return list[0];
			}
			int index = MyRandom.WeightIndex( weights, list.Count );
			// Only the first list.Count weights count; -1 falls back to the last element.
			if( index == -1 || index > list.Count - 1 )
			{
				index = list.Count - 1;
			}
			return list[index];
		}

		//打乱list顺序
		public static void Shuffle<T>( IList<T> myList )
		{
			int indexRandom = 0;
			T listRandomTemp = default( T );
			for( int i = 0; i < myList.Count; i++ )
			{
				// Fisher–Yates: position i swaps with a uniform index from i to the end, so every
				// order is equally likely.
				indexRandom = MyRandom.Range( i, myList.Count );
				if( indexRandom != i )
				{
					listRandomTemp = myList[i];
					myList[i] = myList[indexRandom];
					myList[indexRandom] = listRandomTemp;
				}
			}
		}
		//随机选择几个
		public static IList<T> ListMult<T>( IList<T> list, int count = 1 )
		{
			// Picks are removed from a copy, so none repeats and the caller's list is untouched;
			// lists of zero or one element return the whole copy, and count is capped at the list
			// size.
			IList<T> inList = new List<T>( list );
			IList<T> resultList = new List<T>();

			if( list.Count <= 1 )
				return inList;
			if( count > list.Count )
				count = list.Count;
			int index;
			T t;
			for( int i = 0; i < count; i++ )
			{
				index = MyRandom.Range( 0, inList.Count );
				t = inList[index];
				resultList.Add( t );
				inList.RemoveAt( index );
			}
			return resultList;
		}

		//权重随机选择几个
		public static IList<T> ListMultWeight<T>( IList<T> list, IList<int> weights, int count = 1 )
		{
			IList<T> inList = new List<T>( list );
			IList<int> inWeights = new List<int>( weights );
			IList<T> resultList = new List<T>();

			if( list.Count <= 1 )
				return inList;

			if( count > list.Count )
				count = list.Count;

			int index;
			T t;
			for( int i = 0; i < count; i++ )
			{
				index = MyRandom.WeightIndex( inWeights, inList.Count );
				// Items and weights are removed at the same index so they stay aligned; -1 falls
				// back to the last remaining entry.
				if( index == -1 || index >= inWeights.Count - 1 )
				{
					index = inWeights.Count - 1;
				}
				t = inList[index];
				resultList.Add( t );
				inWeights.RemoveAt( index );
				inList.RemoveAt( index );
			}
			return resultList;
		}

		//数组
		public static T Array<T>( T[] list )
		{
			if( list.Length == 0 )
			{
				return default( T );
			}
			if( list.Length <= 1 )
			{
				return list[0];
			}
			int index = MyRandom.Range( 0, list.Length );

			return list[index];
		}

		//将一个整数拆解成几份数,eg:数字10，要拆成4份，4份的和为10
		public static int[] SplitInt( int sum, int piece = 2 )
		{
			List<int> resultList = new List<int>();
			if( piece > 1 )
			{
				int sumTemp = sum;
				int total = 0;
				int one = 0;
				for( int i = 0; i < piece - 1; i++ )
				{
					// Each part is the ceiling of a random share of up to half the remainder,
					// halved as an integer, and sum - total is put first so the parts add up to
					// sum; e.g. sum 10 and piece 2 give one in 0..5 and 10 - one.
					one = Mathf.CeilToInt( MyRandom.Range( 0f, 1f ) * ( sumTemp / 2 ) );
					resultList.Insert( 0, one );
					sumTemp -= one;
					total += one;
				}
				resultList.Insert( 0, sum - total );
			}
			else
			{
				resultList.Insert( 0, sum );
			}
			return resultList.ToArray();
		}

		//将一个float拆解成几份数,eg:数字10，要拆成4份，4份的和为10
		public static float[] SplitFloat( float sum, int piece = 2 )
		{
			List<float> resultList = new List<float>();
			if( piece > 1 )
			{
				float sumTotal = 0;
				float one = 0;
				for( int i = 0; i < piece; i++ )
				{
					one = MyRandom.Range( 0f, 1f );
					resultList.Insert( 0, one );
					sumTotal += one;
				}

				for( int i = 0; i < piece; i++ )
				{
					// Dividing by sumTotal turns the draws into shares that add up to sum; e.g.
					// draws 0.2 and 0.6 with sum 10 give 7.5 and 2.5 after the inserts reverse
					// them.
					resultList[i] = ( resultList[i] * sum / sumTotal );
				}
			}
			else
			{
				resultList.Insert( 0, sum );
			}
			return resultList.ToArray();
		}

		public static Vector2 Circle2D( float radius )
		{
			return Circle2D( 0, radius );
		}

		public static Vector2 Circle2D( float rMin, float rMax )
		{
			// The radius is uniform in [rMin,rMax) rather than weighted by area, and the angle is
			// uniform over a full turn.
			float r = Range( rMin, rMax );
			float angle = Range( 0f, Mathf.PI * 2 );

			return new Vector2( r * Mathf.Cos( angle ), r * Mathf.Sin( angle ) );
		}

		public static Vector3 Circle3D( float rMin, float rMax, Vector3 direction = default( Vector3 ) )
		{
			Vector2 pos = Circle2D( rMin, rMax );

			// Up or down puts the point in the XZ plane; any other direction, including the zero
			// default, gives XY.
			if( direction.Equals( Vector3.up ) || direction.Equals( Vector3.down ) )
				return new Vector3( pos.x, 0, pos.y );

			else if( direction.Equals( Vector3.forward ) || direction.Equals( Vector3.back ) )
				return new Vector3( pos.x, pos.y, 0 );

			return new Vector3( pos.x, pos.y, 0 );
		}
	}
}
