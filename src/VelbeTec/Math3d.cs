/*
 * Geometry helpers for Unity vectors: rotating a point about a pivot, testing and locating where
 * two segments cross in the XY plane, and projecting a point onto a line or clamping it onto a
 * segment. ProjectPointOnLineSegment projects with ProjectPointOnLine and then uses
 * PointOnWhichSideOfLineSegment to decide whether to clamp to an endpoint.
 * LineLineIntersectionPoint intersects the two infinite lines and keeps the hit only if
 * IsInsideLine accepts it for both segments. No state is shared between calls.
 */
using UnityEngine;

namespace VelbeTec
{
	//各种数学函数
	public class Math3d
	{
		//========point============

		public static Vector3 RotateRound( Vector3 position, Vector3 center, Vector3 axis, float angle )
		{
			// The offset from center is rotated by angle degrees about axis and added back, so
			// center stays fixed; e.g. position (1,0,0), center zero, axis up and angle 90 give
			// (0,0,-1).
			Vector3 point = Quaternion.AngleAxis( angle, axis ) * ( position - center );
			return center + point;
		}

		//========line============
		//判断两条线是否相交
		public static bool IsLineLineIntersection(Vector2 a1,Vector2 a2,Vector2 b1,Vector2 b2)
		{
			// fp3 is the 2D cross product of the two directions, and fp1/fp3 and fp2/fp3 are where
			// the crossing lies along a and along b; e.g. a (0,0)-(2,2) and b (0,2)-(2,0) give fp1
			// = fp2 = -4 and fp3 = -8, so both parameters are 0.5 and the result is true.
			float fp1 = (b2.x-b1.x)*(a1.y-b1.y) - (b2.y-b1.y)*(a1.x-b1.x);
			float fp2 = (a2.x-a1.x)*(a1.y-b1.y) - (a2.y-a1.y)*(a1.x-b1.x);
			float fp3 =(b2.y-b1.y)*(a2.x-a1.x) - (b2.x-b1.x)*(a2.y-a1.y);

			// fp3 is zero for parallel or collinear segments, or a zero-length one, and all of
			// these return false.
			if(fp3!=0f)
			{
				var t1 = fp1/fp3;
				var t2 = fp2/fp3;
				//注：0≤t1≤1且0≤t2≤1时，H与H'相交。 
				if(t1>=0f && t1<=1f && t2>=0f && t2<=1f)
				{
					return true;
				}
			}
			return false;
		}
		//两条线段的交点坐标，yes在线段的差值，no都为0
		public static Vector3 LineLineIntersectionPoint(Vector3 lineAStart,Vector3 lineAEnd,Vector3 lineBStart,Vector3 lineBEnd)
		{
			// Only x and y are read; a hit is returned with z 0, and Vector3.zero is the result
			// for every no-hit case.
			float x1 = lineAStart.x;
			float y1 = lineAStart.y;
			float x2 = lineAEnd.x;
			float y2 = lineAEnd.y;

			float x3 = lineBStart.x;
			float y3 = lineBStart.y;
			float x4 = lineBEnd.x;
			float y4 = lineBEnd.y;

			//防止虚线段垂直或水平导致无法正常计算
			if(x1==x2 && x3==x4 && x1==x3)
			{
				return Vector3.zero;
			}
			if(y1==y2 && y3==y4 && y1==y3)
			{
				return Vector3.zero;
			}
			// Two vertical or two horizontal segments can't meet at a single point, so zero is
			// returned before any slope is divided out.
			if(x1==x2 && x3==x4)
			{
				return Vector3.zero;
			}
			if(y1==y2 && y3==y4)
			{
				return Vector3.zero;
			}

			float px; 
			float py;
			if(x1==x2)
			{
				//线段k1不存在
				float k2 = (y4-y3)/(x4-x3);
				float b2 = -k2 * x3 + y3;
				px = x1;
				py = b2 + k2 * x1;
			}
			else if(x3==x4)
			{
				//线段k2不存在
				float k1 = (y2-y1)/(x2-x1);
				float b1 = -k1 * x1 + y1;
				px = x3;
				py = b1 + k1 * x3;
			}
			else
			{
				// Both slopes are finite here; e.g. A (0,0)-(2,2) gives k1 1 and b1 0, B
				// (0,2)-(2,0) gives k2 -1 and b2 2, so px = (0-2)/(-2) = 1 and py = 1.
				float k1 = (y2-y1)/(x2-x1);
				float b1 = -k1 * x1 + y1;
				float k2 = (y4-y3)/(x4-x3);
				float b2 = -k2 * x3 + y3;

				//计算相交的点
				px = (b1 - b2) / (k2 - k1);
				py = b2 + k2 * px;
			}
			
			// The crossing of the infinite lines is kept only when it lies within both segments'
			// extents.
			if(IsInsideLine(lineAStart,lineAEnd,px,py) && IsInsideLine(lineBStart,lineBEnd,px,py))
			{
				return new Vector3(px,py,0);
			}
			
			return Vector3.zero;
		}

		static bool IsInsideLine(Vector3 start,Vector3 end,float x,float y)
		{
			// Checks x and y against the box spanned by start and end in either order, inclusive
			// at both ends.
			return ((x >= start.x && x <= end.x) || (x >= end.x && x <= start.x))
				&& ((y >= start.y && y <= end.y) || (y >= end.y && y <= start.y));
		}
		//投影点-直线
		public static Vector3 ProjectPointOnLine( Vector3 linePoint, Vector3 lineVec, Vector3 point )
		{
			// The dot product is the distance along the line only when lineVec has unit length,
			// which is why ProjectPointOnLineSegment normalizes it; e.g. lineVec (1,0,0) and point
			// (3,4,0) give (3,0,0).
			float distance = Vector3.Dot( point - linePoint, lineVec );
			return linePoint + lineVec * distance;
		}

		//返回值：0(在线上)、1（在起点前）、2（在终点后）
		public static int PointOnWhichSideOfLineSegment( Vector3 linePoint1, Vector3 linePoint2, Vector3 point )
		{
			Vector3 lineVec = linePoint2 - linePoint1;
			Vector3 pointVec = point - linePoint1;

			// A dot of zero or less, including point equal to linePoint1, means the point is not
			// ahead of the start and gives 1; otherwise the length comparison separates 0 from 2
			// for points on the line.
			var dot = Vector3.Dot( pointVec, lineVec );

			//point is on the line segment
			if( dot > 0 )
			{
				if( pointVec.magnitude <= lineVec.magnitude )
				{
					return 0;
				}
				return 2;
			}

			return 1;
		}

		//投影点-线段
		public static Vector3 ProjectPointOnLineSegment( Vector3 linePoint1, Vector3 linePoint2, Vector3 point )
		{
			Vector3 lineDir = ( linePoint2 - linePoint1 );
			var projectPoint = ProjectPointOnLine( linePoint1, lineDir.normalized, point );

			// Segment (0,0,0)-(2,0,0) and point (5,1,0) project to (5,0,0), which gives side 2 and
			// the result (2,0,0); a zero-length segment normalizes to zero, so the projection is
			// linePoint1.
			int side = PointOnWhichSideOfLineSegment( linePoint1, linePoint2, projectPoint );
			if( side == 0 )
			{
				return projectPoint;
			}
			if( side == 1 )
			{
				return linePoint1;
			}
			if( side == 2 )
			{
				return linePoint2;
			}

			return Vector3.zero;
		}
	}
}
