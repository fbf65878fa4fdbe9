using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// A room of width by height cells with its doors. Its children are the parts the Generator
/// instantiates ("floor", and "bottom"/"top" for raised rooms) and the areas where entities spawn.
/// </summary>
[Serializable]
public class RoomPrefab : MonoBehaviour
{
	public int			width;
	public int			height;
	public DoorInfo[]	doors;
	
	/// <summary>
	/// Enemy areas only: the container and telep areas derive from AreaScript and are left out.
	/// </summary>
	public virtual Array giveMeAreas ()
	{
		return giveMeAreasOf(typeof(AreaScript));
	}
	
	public virtual Array giveMeAreasContainer ()
	{
		return giveMeAreasOf(typeof(ContainerAreaScript));
	}
	
	public virtual Array giveMeAreasTelep ()
	{
		return giveMeAreasOf(typeof(TelepAreaScript));
	}
	
	public virtual GameObject giveMeBottom ()
	{
		return giveMeChild("bottom");
	}
	
	// null when the room has no top part.
	public virtual GameObject giveMeTop ()
	{
		return giveMeChild("top");
	}
	
	public virtual GameObject giveMeFloor ()
	{
		return giveMeChild("floor");
	}
	
	private Array giveMeAreasOf (Type type)
	{
		Array ret = new Array();
		foreach (Component area in GetComponentsInChildren(typeof(AreaScript), true))
		{
			if (area.GetType() == type)
				ret.Push(area);
		}
		return ret;
	}
	
	private GameObject giveMeChild (string name)
	{
		Transform child = transform.Find(name);
		return child ? child.gameObject : null;
	}
}
