/*
 * Lists the toon screens. COUNT equals 3, the number of members before it.
 */
using System;

[Serializable]
public enum ToonGuiID
{
	TOONSELECTION,
	TOONCREATION,
	CREDITSSCREEN,
	COUNT,
}
