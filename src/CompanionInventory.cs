/*
 * Holds the one weapon that belongs to a companion's inventory.
 */
using System;

[Serializable]
public class CompanionInventory
{
	public Weapon weapon;
}
