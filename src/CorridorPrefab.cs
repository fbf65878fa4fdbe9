using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// A corridor tile. Its children are the parts the Generator instantiates: "floor", and
/// "bottom"/"top" under a raised tile. A Props beside it decorates the tile.
/// </summary>
[Serializable]
public class CorridorPrefab : MonoBehaviour
{
	/// <summary>
	/// Elevation 1 adds the bottom, elevation 2 the bottom and the top. The floor always comes
	/// last, because the Generator raises only the last part.
	/// </summary>
	public virtual Array getChilds (int elevation)
	{
		Array ret = new Array();
		if (elevation != 0)
		{
			Transform part = transform.Find("bottom");
			if (part) ret.Push(part.gameObject);
			if (elevation == 2)
			{
				part = transform.Find("top");
				if (part) ret.Push(part.gameObject);
			}
		}
		ret.Push(transform.Find("floor").gameObject);
		return ret;
	}
}
