/*
 * Static helpers for game logic: a threshold-crossing test, three tween curves evaluated through
 * Boo runtime operator dispatch, distance checks and a percent roll. The distance helpers return
 * or compare squared lengths and never take a square root. GetRangeQuad squares a range so that
 * CheckRange can compare it with a squared distance from GetDist2D or GetDist3D. The 2D variants
 * measure on the x and z axes only.
 */
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class SymeriaUtils
{
	// If only one of the points is reached
	public static bool pointsReached(int pointsPrev, int pointsNew, int pointsToReach)
	{return (pointsNew>=pointsToReach && pointsPrev<pointsToReach);}
	
	/*	TWEEN 	*/
	[DuckTyped]
	public static object linearTween(object currentTime, object startValue, object endValue, object timeEnd) {
		// Turns endValue into the total change, so the result is start + change * currentTime /
		// timeEnd; with floats start 0, end 10, t 1, timeEnd 4 this gives 2.5. Operators are
		// resolved at run time from the boxed argument types.
		endValue = RuntimeServices.InvokeBinaryOperator("op_Subtraction", endValue, startValue);
		object scaled = RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.InvokeBinaryOperator("op_Multiply", endValue, currentTime), timeEnd);
		return RuntimeServices.InvokeBinaryOperator("op_Addition", startValue, scaled);
	}
	
	[DuckTyped]
	public static object easeInQuad(object currentTime, object startValue, object endValue, object timeEnd) {
		endValue = RuntimeServices.InvokeBinaryOperator("op_Subtraction", endValue, startValue);
		// Computes change * (t / timeEnd)^2 + start; for start 0, end 10, t 2, timeEnd 4 the ratio
		// is 0.5, giving 2.5, so the value starts slowly.
		currentTime = RuntimeServices.InvokeBinaryOperator("op_Division", currentTime, timeEnd);
		object scaled = RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", endValue, currentTime), currentTime);
		return RuntimeServices.InvokeBinaryOperator("op_Addition", startValue, scaled);
	}
	
	[DuckTyped]
	public static object easeOutQuad(object currentTime, object startValue, object endValue, object timeEnd) {
		endValue = RuntimeServices.InvokeBinaryOperator("op_Subtraction", endValue, startValue);
		currentTime = RuntimeServices.InvokeBinaryOperator("op_Division", currentTime, timeEnd);
		object negated = RuntimeServices.InvokeUnaryOperator("op_UnaryNegation", endValue);
		// Forms -change * ratio * (ratio - 2) + start; at ratio 0.5 with change 10 this is 7.5,
		// and at ratio 1 it reaches exactly the end value.
		object offset = RuntimeServices.InvokeBinaryOperator("op_Subtraction", currentTime, 2);
		object scaled = RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", negated, currentTime), offset);
		return RuntimeServices.InvokeBinaryOperator("op_Addition", startValue, scaled);
	}
	
	/// <summary>
	/// Compares the squared distance against distance as given, so the threshold must already be
	/// squared; points (0,0) and (3,4) give 25, which passes only for a distance above 25.
	/// </summary>
	public static bool CheckDistance2(float x1, float y1, float x2, float y2, float distance)
	{
		float dx = x1 - x2;
		float dy = y1 - y2;

		return (dx * dx) + (dy * dy) < distance;
	}

	public static bool CheckDistance3(float x1, float y1, float z1, float x2, float y2, float z2, float distance)
	{
		float dx = x1 - x2;
		float dy = y1 - y2;
		float dz = z1 - z2;

		return (dx * dx) + (dy * dy) + (dz * dz) < distance;
	}
	
	public static bool CheckDistanceV3(Vector3 pos1, Vector3 pos2, float distance)
	{
		float dx = pos1.x - pos2.x;
		float dy = pos1.y - pos2.y;
		float dz = pos1.z - pos2.z;

		return (dx * dx) + (dy * dy) + (dz * dz) < distance;
	}
	

	//if RandomRange < percentChances then true
	public static bool PercentChancesAcert(int percentChances)
	{
		if (percentChances < 100)
		{
			// Random.Range with int arguments excludes the upper bound, so the roll runs from 0 to
			// 100 inclusive; 50 succeeds on 50 of 101 outcomes, zero or negative never succeeds,
			// and 100 or more returns true without rolling.
			if (Random.Range(0, 101) < percentChances) return true;
				else return false;
		}
			else return true;
	}

	/// <summary>
	/// Drops the y component, measuring on the horizontal x-z plane, and returns the squared
	/// distance.
	/// </summary>
	public static float GetDist2D(Vector3 pos1, Vector3 pos2)
	{return GetDist2D(pos1.x, pos1.z, pos2.x, pos2.z);}
	
	public static float GetDist2D(float pos1X, float pos1Z, float pos2X, float pos2Z)
	{
		float distHorCalc = pos1X - pos2X;
		float distVerCalc = pos1Z - pos2Z;

		return (distHorCalc*distHorCalc)+(distVerCalc*distVerCalc);
	}

	//if distance is < range
	public static bool CheckRange2D(float pos1X, float pos1Z, float pos2X, float pos2Z, float range)
	{
		// Squares range before the strict less-than test, so a point exactly at range counts as
		// out.
		return CheckRange2FromRangeQuad(pos1X, pos1Z, pos2X, pos2Z, GetRangeQuad(range));
	}
		
	public static bool CheckRange2FromRangeQuad(float pos1X, float pos1Z, float pos2X, float pos2Z, float rangeQuad)
	{
		return CheckRange(GetDist2D(pos1X, pos1Z, pos2X, pos2Z), rangeQuad);
	}
	
	public static float GetDist3D(Vector3 pos1, Vector3 pos2)
	{return GetDist3D(pos1.x, pos1.y, pos1.z, pos2.x, pos2.y, pos2.z);}
	
	public static float GetDist3D(float pos1X, float pos1Y, float pos1Z, float pos2X, float pos2Y, float pos2Z)
	{
		float distHorCalc = pos1X - pos2X;
		float distVerCalc = pos1Y - pos2Y;
		float distMidCalc = pos1Z - pos2Z;

		return (distHorCalc*distHorCalc)+(distVerCalc*distVerCalc)+(distMidCalc*distMidCalc);
	}

	public static bool CheckRange3D(Vector3 pos1, Vector3 pos2, float range)
	{
		return CheckRange(GetDist3D(pos1, pos2), GetRangeQuad(range));
	}
	
	public static float GetRangeQuad(float range)
	{
		return range*range;
	}
	
	public static bool CheckRange(float dist, float rangeQuad)
	{
		return dist < rangeQuad;
	}
}
