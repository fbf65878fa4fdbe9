/*
 * Serializable quest progress: a script id, the last quest id and two int arrays.
 */
using System;
using UnityEngine;
[Serializable]
public class SaveQuestData
{
	public int scriptId;
	public int lastQuestId;
	public int[] lastQuestData;
	public int[] lastQuestKillData;
}
