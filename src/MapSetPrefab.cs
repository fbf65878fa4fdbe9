using System;
using UnityEngine;

/// <summary>
/// The prefabs a Generator builds its level from; it sits on the Generator's GameObject.
/// </summary>
[Serializable]
public class MapSetPrefab : MonoBehaviour
{
	public TileSetPrefab[]		tileset;
	public RoomPrefabInfo[]		rooms;
	
	// Its children carry a TextMesh that shows the room difficulty.
	public GameObject			diffNumber;
	public GameObject			background;
	
	public DifficultySet[]		difficultySets;
	public ContainersSet[]		containerSets;
	
	/// <summary>
	/// A random enemy prefab of the difficulty set, drawn from the seeded generator.
	/// </summary>
	public virtual GameObject giveMeEnemy (int difficulty)
	{
		GameObject[] enemies = difficultySets[difficulty].enemies;
		return enemies[Utils.randomInt(0, enemies.Length - 1)];
	}
	
	public virtual GameObject giveMeContainer (int difficulty)
	{
		GameObject[] containers = containerSets[difficulty].containers;
		return containers[Utils.randomInt(0, containers.Length - 1)];
	}
}
