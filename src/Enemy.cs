/*
 * Enemy character that adds an experience reward and an inventory, and leaves initialization to
 * Character.
 */
using UnityEngine;
using Boo.Lang;
using System;

[System.Serializable]
public class Enemy : Character
{

	public int experienceGived;
	public EnemyInventory inventory;

	public Enemy()
	{
	}

	public override void Initialize(Weapon weapon)
	{
		base.Initialize(weapon);
	}

}
