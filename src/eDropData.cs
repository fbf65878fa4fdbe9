/*
 * Lists drop data entries. The DROP_CHANCE entries follow PlayerClasses' order, so each one equals
 * 2 plus its class value.
 */
using System;

[Serializable]
public enum eDropData
{
	ITEM_ID,
	QUALITY_ID,
	DROP_CHANCE_KNIGHT,
	DROP_CHANCE_ROGUE,
	DROP_CHANCE_MAGE,
	DROP_CHANCE_BARBARIAN
}
