/*
 * Static helpers for seeded random numbers, a string console, dynamic min and max through the Boo
 * runtime, and recursive layer setting.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Utils {
	[NonSerialized]
	public static string console = "";
	[NonSerialized]
	private static int rndSeed;
	public static int getRandomSeed () {
		return rndSeed;
	}
	
	public static void setRandomSeed ( int what ) {
		rndSeed = what;
		UnityEngine.Random.seed = what;
	}

	public static float random ( float min, float max ) {
		var rnd = UnityEngine.Random.value;
		return min + rnd * (max - min);
	}

	public static int randomInt ( int min, int max ) {
		// Rounding gives the end values half weight; randomInt(0, 2) returns 0 for draws below 0.5
		// and 2 from 1.5 up.
		return (int)Mathf.Round( random(min, max) );
	}

	public static void cleanConsole () {
		console = "";
	}

	public static void print ( string what ) {
		console += what + "\n";
	}

	public static float log2 ( int v ) {
		return UnityEngine.Mathf.Log( v, 2 );
	}

	public static object min ( object a, object b ) {
		// Compares with the operands' own less-than operator and returns one of them unchanged, b
		// on ties, so callers cast the result.
		return RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", a, b)) ? a : b;
	}

	public static object max ( object a, object b ) {
		return RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", a, b)) ? a : b;
	}

	public static void setLayerRecursively(GameObject g, int layer) {
		// Children are set before their parent, depth first.
		foreach(Transform t in g.transform) {
			setLayerRecursively(t.gameObject, layer);
		}
		g.layer = layer;
	}
}//endclass
