/*
 * Serializable holder for the one weapon an enemy carries.
 */
using System;

[System.Serializable]
public class EnemyInventory
{

    public Weapon weapon;

    public EnemyInventory()
	{
	}

}
