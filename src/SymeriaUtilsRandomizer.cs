/*
 * Serializable holders for min/max bounds that draw random values with UnityEngine.Random.
 */
using UnityEngine;

[System.Serializable]
public class RangeInt
{
	public int min;
	public int max;

	/// <summary>
	/// The int overload excludes max, so min 1, max 4 yields 1 to 3.
	/// </summary>
	public virtual int GetRandomVal()
	{return Random.Range(min, max);}
}

[System.Serializable]
public class RangeFloat
{
	public float min;
	public float max;

	public virtual float GetRandomVal()
	{return Random.Range(min, max);}
}

[System.Serializable]
public class RangeHalf
{
	public int max;

	/// <summary>
	/// Uses the float overload; maxVal 5 gives a value from 3 to 6.
	/// </summary>
	public static float GetRandomVal(int maxVal)
	{return Random.Range(Mathf.Ceil(maxVal/2.0f), maxVal+1);}
}
