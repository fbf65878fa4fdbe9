/*
 * Two GotoPlace ends used by spawnQuestPortal: at is where the outbound portal stands, to is where
 * it leads.
 */
using System;

[Serializable]
public class QuestSpawnPortals
{
	public GotoPlace at;
	public GotoPlace to;
}
