/*
 * Lists tip topics from INVENTORY = 0 to WELCOME = 6.
 */
using System;

[Serializable]
public enum eTips
{
	INVENTORY,
	SKILL_SHEET,
	CHARACTER_SHEET,
	QUEST_SHEET,
	MERCHANT,
	MAIN_WEPON,
	WELCOME
}
