/*
 * Jagged text table: an array of InnerQuestString, each with its own string array.
 */
using System;

[Serializable]
public class InnerQuestString
{
	public string[] texts;
}

[Serializable]
public class QuestString
{
	public InnerQuestString[] texts;
}
