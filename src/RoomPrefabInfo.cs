using System;
using UnityEngine;

/// <summary>
/// One room of a map set: the prefab holding a RoomPrefab and its weight in the random draw.
/// </summary>
[Serializable]
public class RoomPrefabInfo {
	public int chance;
	public GameObject room;
}
