/*
 * Lists armor tiers from Wimpy = 0 to Epic = 5. COUNT equals 6.
 */
using System;

[Serializable]
public enum eArmorLevel
{
	Wimpy,
	Boring,
	Cool,
	Greatest,
	Awesome,
	Epic,
	COUNT
}
