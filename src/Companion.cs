/*
 * A PC that also carries a companion inventory and initializes exactly as PC.
 */
using System;

[Serializable]
public class Companion : PC
{
	public CompanionInventory inventory;
	
	public override void Initialize ( Weapon weapon  )		{ base.Initialize(weapon); }
}
