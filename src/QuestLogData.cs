/*
 * Per-quest log entry with kill and item progress counters, created by id through
 * QuestLoguer.getQuestLog.
 */
using System;

[Serializable]
public class QuestLogData
{
	public int id;
	public string name;
	public string desc;
	public GotoPlace portal;
	public string nameMap;
	public QuestScript killsScriptRef;
	public int killsCount;
	public int killsNeed;
	public int killsType;
	public int killsSubType;
	public int killsSubSubType;
	public int inMapType;
	public int inMapId;
	public QuestScript itemsScriptRef;
	public int itemsCount;
	public int itemsNeed;

	public QuestLogData(int id)
	{
		this.id=id;
		// inMapType and inMapId stay -1 until spawnPortal records the map; portal is created up
		// front so its fields can be read or set without a null check.
		inMapType=-1;
		inMapId=-1;
		portal=new GotoPlace();
	}
}
