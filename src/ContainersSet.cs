using System;
using UnityEngine;

/// <summary>
/// The containers of one difficulty band: how many to spawn and the prefabs they are drawn from.
/// </summary>
[Serializable]
public class ContainersSet {
	public int containersCount;
	public GameObject[] containers;
}
