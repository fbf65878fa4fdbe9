/*
 * Component holding an array of CorridorPrefab tiles assigned through its public field; Main does
 * nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class TileSetPrefab : MonoBehaviour
{
	public CorridorPrefab[] tiles;

	public virtual void Main()
	{
	}
}
