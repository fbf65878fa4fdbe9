/*
 * Holds an inspector-assigned GameObject array, enemySubtype, with no behavior.
 */
using UnityEngine;

[System.Serializable]
public class debugEntityRefernce
{
	public GameObject[]	enemySubtype;
}
