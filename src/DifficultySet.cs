using System;
using UnityEngine;

/// <summary>
/// One difficulty band: the share of the main path it covers (percent), how many enemies it spawns
/// and the enemy prefabs they are drawn from.
/// </summary>
[Serializable]
public class DifficultySet {
	public int mapPercentage;
	public int enemiesCount;
	public GameObject[] enemies;
}
