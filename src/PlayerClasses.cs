/*
 * Lists the four player classes. COUNT equals 4 and stays correct as a size only while it remains
 * last.
 */
using System;

[Serializable]
public enum PlayerClasses
{
	KNIGHT,
	ROGUE,
	MAGE,
	BARBARIAN,
	COUNT
}
