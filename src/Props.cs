using System;
using UnityEngine;

/// <summary>
/// Decorations of a room or corridor prefab; one is drawn for each placed tile.
/// </summary>
[Serializable]
public class Props : MonoBehaviour
{
	public GameObject[] props;
	
	/// <summary>
	/// Instantiates a random decoration at height y and records its index on the room (null for
	/// corridor cells without a room). An empty slot gives no decoration.
	/// </summary>
	public virtual GameObject decorate (float y, Room room)
	{
		if (props == null || props.Length == 0)
			return null;
		
		int index = Utils.randomInt(0, props.Length - 1);
		if (room != null)
			room.propId = index;
		
		if (!props[index])
			return null;
		return (GameObject)Instantiate(props[index], new Vector3(0, y, 0), props[index].transform.rotation);
	}
}
