using System;
using UnityEngine;

/// <summary>
/// Says which map a scene is. It sets QuestSystem's map type and level when the scene wakes,
/// restarts the quest system once after a character was chosen, and builds dungeon levels with
/// the Generator as soon as the Generator, the player and the EntityManager exist.
/// </summary>
[Serializable]
public class MapType : MonoBehaviour
{
	public eMapType	mapType;
	public int		level;
	
	// Set when a character was chosen: the next scene restarts the quest system.
	[NonSerialized]
	static public bool needResetQS = false;
	// True once this scene's map is set up (and generated, on dungeon levels).
	[NonSerialized]
	static public bool initiated = false;
	
	/// <summary>
	/// The quest system is reset here, before the entities of the scene report their tags.
	/// </summary>
	public virtual void Awake ()
	{
		initiated = false;
		QuestSystem.mapType = (int)mapType;
		QuestSystem.mapID = level;
		
		QuestSystem qs = QuestSystem.getQuestSystem();
		// EntityManager.GotoPlace disabled the quest system while the scene loaded.
		if (qs)
			qs.enabled = true;
		if (needResetQS && qs)
		{
			needResetQS = false;
			qs.resetLevel();
			qs.changeLevel();
		}
	}
	
	/// <summary>
	/// Towns are ready at once. Dungeon levels wait for Generator.Start, the player and the
	/// EntityManager, then generate.
	/// </summary>
	public virtual void Update ()
	{
		if (initiated)
			return;
		
		if (!QuestSystem.isTown())
		{
			if (!Generator.getGenerator() || !PlayerController.getPlayer() || !EntityManager.getManager())
				return;
			Generator.getGenerator().create();
		}
		initiated = true;
	}
}
