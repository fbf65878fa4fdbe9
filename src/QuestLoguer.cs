/*
 * Keeps per-quest log entries in a hashtable keyed by quest id and builds linked portal pairs in
 * shared QuestSystem state. Each spawn method first calls removePortal, then creates an outbound
 * PortalData tagged 9000 with toTag 9001 and a return PortalData tagged 9001 with toTag 9000. It
 * stores them in QuestSystem.portalDataRef and backToThePortalDataRef and pushes each into
 * QuestSystem.QS.activePortals under its own map type and map id. The spawn methods differ only in
 * where the two ends come from: the quest log, fixed town spots, a world number, or a
 * QuestSpawnPortals pair.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array=UnityScript.Lang.Array;

[Serializable]
public class QuestLoguer
{
	/// <summary>
	/// Maps boxed int quest ids to QuestLogData; entries appear on first lookup through getQuestLog
	/// and leave only through endQuest.
	/// </summary>
	Hashtable questLogs;

	public QuestLoguer()
	{
		questLogs=new Hashtable();
	}

	public virtual QuestLogData getQuestLog(int id)
	{
		// Looking up an unknown id creates and stores a fresh entry, so this never returns null,
		// and repeated calls for the same id return the same object.
		if(!questLogs.ContainsKey(id))
			questLogs[id]=new QuestLogData(id);
		return (questLogs[id] as QuestLogData);
	}

	public virtual QuestLogData[] getQuestLogs()
	{
		// The array is sized from Count and filled in the hashtable's enumeration order, which is
		// not sorted by id.
		QuestLogData[] ql=new QuestLogData[questLogs.Count];
		int i=0;
		foreach(DictionaryEntry entry in questLogs)
			ql[i++]=(entry.Value as QuestLogData);
		return ql;
	}

	public virtual void endQuest(int id)
	{
		// Removing an absent id does nothing, and portals already spawned for the quest are left
		// in activePortals.
		questLogs.Remove(id);
	}

	public virtual void spawnPortal(int questId)
	{
		// Unlike getQuestLog, an unknown id is ignored here rather than creating an entry.
		if(questLogs.ContainsKey(questId))
		{
		    object value = questLogs[questId];
		    if (!(value is QuestLogData)) value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(QuestLogData));
			QuestLogData ql=((QuestLogData)value);
			spawnPortal(ql);
		}
	}

	public virtual void spawnPortal(QuestLogData ql)
	{
		GameObject player=(PlayerController.getPlayer());
		// Drops the previously tracked pair from activePortals while the two QuestSystem
		// references still point at it, since once they are overwritten below it could no longer
		// be found.
		removePortal();
		// The quest log records the map the player is on now; the outbound portal stands there and
		// the return portal leads back to it.
		ql.inMapType=QuestSystem.mapType;
		ql.inMapId=QuestSystem.mapID;
		float portalX;
		float portalZ;
		// A fixed position is one-shot: the flag is cleared as it is used, so the next spawn falls
		// back to the player. Otherwise the portal goes one unit toward -x and +z of the player,
		// e.g. a player at x 10, z 20 gives a portal at 9, 21.
		if(QuestSystem.SpawnQuestPortal_FixNextPosition)
		{
			QuestSystem.SpawnQuestPortal_FixNextPosition=false;
			portalX=(QuestSystem.SpawnQuestPortal_X);
			portalZ=(QuestSystem.SpawnQuestPortal_Z);
		}
		else
		{
			portalX=(player.transform.position.x-1);
			portalZ=(player.transform.position.z+1);
		}
		QuestSystem.portalDataRef=new PortalData(9000,ql.inMapType,ql.inMapId,eRoomType.NONE_ROOM,portalX,portalZ,true);
		QuestSystem.portalDataRef.setDest(ql.portal.world,ql.portal.level,((eRoomType)ql.portal.toRoomId),ql.portal.toX,ql.portal.toZ,9001);
		// activePortals is two-level: map type to a Hashtable of map id to an Array of PortalData.
		// Missing levels are created before the push, through late-bound calls because the inner
		// values are untyped.
		if(QuestSystem.QS.activePortals.ContainsKey(ql.inMapType))
		{
			if(!RuntimeServices.ToBool(RuntimeServices.Invoke(QuestSystem.QS.activePortals[ql.inMapType],"ContainsKey",new object[]{ql.inMapId})))
				RuntimeServices.SetSlice(QuestSystem.QS.activePortals[ql.inMapType],"",new object[]{ql.inMapId,new Array()});
		}
		else
		{
			QuestSystem.QS.activePortals[ql.inMapType]=new Hashtable();
			RuntimeServices.SetSlice(QuestSystem.QS.activePortals[ql.inMapType],"",new object[]{ql.inMapId,new Array()});
		}
		(RuntimeServices.GetSlice(QuestSystem.QS.activePortals[ql.inMapType],"",new object[]{ql.inMapId}) as Array).Push(QuestSystem.portalDataRef);
		// The return portal stands at the quest log's destination and leads back to the outbound
		// portal's spot in the current map.
		QuestSystem.backToThePortalDataRef=new PortalData(9001,ql.portal.world,ql.portal.level,((eRoomType)ql.portal.toRoomId),ql.portal.toX,ql.portal.toZ,true);
		QuestSystem.backToThePortalDataRef.setDest(ql.inMapType,ql.inMapId,eRoomType.NONE_ROOM,portalX,portalZ,9000);
		if(QuestSystem.QS.activePortals.ContainsKey(ql.portal.world))
		{
			if(!RuntimeServices.ToBool(RuntimeServices.Invoke(QuestSystem.QS.activePortals[ql.portal.world],"ContainsKey",new object[]{ql.portal.level})))
				RuntimeServices.SetSlice(QuestSystem.QS.activePortals[ql.portal.world],"",new object[]{ql.portal.level,new Array()});
		}
		else
		{
			QuestSystem.QS.activePortals[ql.portal.world]=new Hashtable();
			RuntimeServices.SetSlice(QuestSystem.QS.activePortals[ql.portal.world],"",new object[]{ql.portal.level,new Array()});
		}
		(RuntimeServices.GetSlice(QuestSystem.QS.activePortals[ql.portal.world],"",new object[]{ql.portal.level}) as Array).Push(QuestSystem.backToThePortalDataRef);
	}

	public virtual void spawnTownPortal(bool newport)
	{
		GameObject player=(PlayerController.getPlayer());
		// newport false sends to world 0 at 118.5, 128.7; true sends to world 6 at 104.6, 119.2;
		// both use level 0.
		float townPortalStarhavenX=!newport?118.5f:104.6f;
		float townPortalStarhavenZ=!newport?128.7f:119.2f;
		int townPortalWorldId=QuestSystem.mapType;
		int townPortalLevelId=QuestSystem.mapID;
		int townPortalStarhavenWorld=!newport?0:6;
		int townPortalStarhavenLevel=0;
		removePortal();
		// Unlike spawnPortal, the fixed-position override is not consulted: the outbound end
		// always takes the -1 x, +1 z offset from the player, and the return portal's destination
		// repeats that same offset.
		QuestSystem.portalDataRef=new PortalData(9000,townPortalWorldId,townPortalLevelId,eRoomType.NONE_ROOM,player.transform.position.x-1,player.transform.position.z+1,true);
		QuestSystem.portalDataRef.setDest(townPortalStarhavenWorld,townPortalStarhavenLevel,eRoomType.NONE_ROOM,townPortalStarhavenX,townPortalStarhavenZ,9001);
		if(QuestSystem.QS.activePortals.ContainsKey(townPortalWorldId))
		{
			if(!RuntimeServices.ToBool(RuntimeServices.Invoke(QuestSystem.QS.activePortals[townPortalWorldId],"ContainsKey",new object[]{townPortalLevelId})))
				RuntimeServices.SetSlice(QuestSystem.QS.activePortals[townPortalWorldId],"",new object[]{townPortalLevelId,new Array()});
		}
		else
		{
			QuestSystem.QS.activePortals[townPortalWorldId]=new Hashtable();
			RuntimeServices.SetSlice(QuestSystem.QS.activePortals[townPortalWorldId],"",new object[]{townPortalLevelId,new Array()});
		}
		(RuntimeServices.GetSlice(QuestSystem.QS.activePortals[townPortalWorldId],"",new object[]{townPortalLevelId}) as Array).Push(QuestSystem.portalDataRef);
		QuestSystem.backToThePortalDataRef=new PortalData(9001,townPortalStarhavenWorld,townPortalStarhavenLevel,eRoomType.NONE_ROOM,townPortalStarhavenX,townPortalStarhavenZ,true);
		QuestSystem.backToThePortalDataRef.setDest(townPortalWorldId,townPortalLevelId,eRoomType.NONE_ROOM,player.transform.position.x-1,player.transform.position.z+1,9000);
		if(QuestSystem.QS.activePortals.ContainsKey(townPortalStarhavenWorld))
		{
			if(!RuntimeServices.ToBool(RuntimeServices.Invoke(QuestSystem.QS.activePortals[townPortalStarhavenWorld],"ContainsKey",new object[]{townPortalStarhavenLevel})))
				RuntimeServices.SetSlice(QuestSystem.QS.activePortals[townPortalStarhavenWorld],"",new object[]{townPortalStarhavenLevel,new Array()});
		}
		else
		{
			QuestSystem.QS.activePortals[townPortalStarhavenWorld]=new Hashtable();
			RuntimeServices.SetSlice(QuestSystem.QS.activePortals[townPortalStarhavenWorld],"",new object[]{townPortalStarhavenLevel,new Array()});
		}
		(RuntimeServices.GetSlice(QuestSystem.QS.activePortals[townPortalStarhavenWorld],"",new object[]{townPortalStarhavenLevel}) as Array).Push(QuestSystem.backToThePortalDataRef);
	}

	public virtual void spawnPortalSPECIFIC(int world)
	{
		GameObject player=(PlayerController.getPlayer());
		removePortal();
		float portalX;
		float portalZ;
		if(QuestSystem.SpawnQuestPortal_FixNextPosition)
		{
			QuestSystem.SpawnQuestPortal_FixNextPosition=false;
			portalX=(QuestSystem.SpawnQuestPortal_X);
			portalZ=(QuestSystem.SpawnQuestPortal_Z);
		}
		else
		{
			portalX=(player.transform.position.x-1);
			portalZ=(player.transform.position.z+1);
		}
		QuestSystem.portalDataRef=new PortalData(9000,QuestSystem.mapType,QuestSystem.mapID,eRoomType.NONE_ROOM,portalX,portalZ,true);
		// The destination is level 1, FIRST_ROOM of the given world with coordinates -1, -1, and
		// the return portal is placed at those same values.
		QuestSystem.portalDataRef.setDest(world,1,eRoomType.FIRST_ROOM,-1,-1,9001);
		if(QuestSystem.QS.activePortals.ContainsKey(QuestSystem.mapType))
		{
			if(!RuntimeServices.ToBool(RuntimeServices.Invoke(QuestSystem.QS.activePortals[QuestSystem.mapType],"ContainsKey",new object[]{QuestSystem.mapID})))
				RuntimeServices.SetSlice(QuestSystem.QS.activePortals[QuestSystem.mapType],"",new object[]{QuestSystem.mapID,new Array()});
		}
		else
		{
			QuestSystem.QS.activePortals[QuestSystem.mapType]=new Hashtable();
			RuntimeServices.SetSlice(QuestSystem.QS.activePortals[QuestSystem.mapType],"",new object[]{QuestSystem.mapID,new Array()});
		}
		(RuntimeServices.GetSlice(QuestSystem.QS.activePortals[QuestSystem.mapType],"",new object[]{QuestSystem.mapID}) as Array).Push(QuestSystem.portalDataRef);
		QuestSystem.backToThePortalDataRef=new PortalData(9001,world,1,eRoomType.FIRST_ROOM,-1,-1,true);
		QuestSystem.backToThePortalDataRef.setDest(QuestSystem.mapType,QuestSystem.mapID,eRoomType.NONE_ROOM,portalX,portalZ,9000);
		if(QuestSystem.QS.activePortals.ContainsKey(world))
		{
			if(!RuntimeServices.ToBool(RuntimeServices.Invoke(QuestSystem.QS.activePortals[world],"ContainsKey",new object[]{1})))
				RuntimeServices.SetSlice(QuestSystem.QS.activePortals[world],"",new object[]{1,new Array()});
		}
		else
		{
			QuestSystem.QS.activePortals[world]=new Hashtable();
			RuntimeServices.SetSlice(QuestSystem.QS.activePortals[world],"",new object[]{1,new Array()});
		}
		(RuntimeServices.GetSlice(QuestSystem.QS.activePortals[world],"",new object[]{1}) as Array).Push(QuestSystem.backToThePortalDataRef);
	}

	public virtual void spawnQuestPortal(QuestSpawnPortals portal)
	{
		removePortal();
		// Both ends come from the argument alone; player position and the fixed-position override
		// play no part, and each end's destination is the other end's spot.
		QuestSystem.portalDataRef=new PortalData(9000,portal.at.world,portal.at.level,((eRoomType)portal.at.toRoomId),portal.at.toX,portal.at.toZ,true);
		QuestSystem.portalDataRef.setDest(portal.to.world,portal.to.level,((eRoomType)portal.to.toRoomId),portal.to.toX,portal.to.toZ,9001);
		if(QuestSystem.QS.activePortals.ContainsKey(portal.at.world))
		{
			if(!RuntimeServices.ToBool(RuntimeServices.Invoke(QuestSystem.QS.activePortals[portal.at.world],"ContainsKey",new object[]{portal.at.level})))
				RuntimeServices.SetSlice(QuestSystem.QS.activePortals[portal.at.world],"",new object[]{portal.at.level,new Array()});
		}
		else
		{
			QuestSystem.QS.activePortals[portal.at.world]=new Hashtable();
			RuntimeServices.SetSlice(QuestSystem.QS.activePortals[portal.at.world],"",new object[]{portal.at.level,new Array()});
		}
		(RuntimeServices.GetSlice(QuestSystem.QS.activePortals[portal.at.world],"",new object[]{portal.at.level}) as Array).Push(QuestSystem.portalDataRef);
		QuestSystem.backToThePortalDataRef=new PortalData(9001,portal.to.world,portal.to.level,((eRoomType)portal.to.toRoomId),portal.to.toX,portal.to.toZ,true);
		QuestSystem.backToThePortalDataRef.setDest(portal.at.world,portal.at.level,((eRoomType)portal.at.toRoomId),portal.at.toX,portal.at.toZ,9000);
		if(QuestSystem.QS.activePortals.ContainsKey(portal.to.world))
		{
			if(!RuntimeServices.ToBool(RuntimeServices.Invoke(QuestSystem.QS.activePortals[portal.to.world],"ContainsKey",new object[]{portal.to.level})))
				RuntimeServices.SetSlice(QuestSystem.QS.activePortals[portal.to.world],"",new object[]{portal.to.level,new Array()});
		}
		else
		{
			QuestSystem.QS.activePortals[portal.to.world]=new Hashtable();
			RuntimeServices.SetSlice(QuestSystem.QS.activePortals[portal.to.world],"",new object[]{portal.to.level,new Array()});
		}
		(RuntimeServices.GetSlice(QuestSystem.QS.activePortals[portal.to.world],"",new object[]{portal.to.level}) as Array).Push(QuestSystem.backToThePortalDataRef);
	}

	public virtual void removePortal()
	{
		// Each reference is handled on its own, so a null one is skipped while the other is still
		// removed.
		if(!RuntimeServices.EqualityOperator(QuestSystem.portalDataRef,null))
		{
		    // The bucket is found through the portal's own inMapType and inMapId.
		    object value = RuntimeServices.GetSlice(QuestSystem.QS.activePortals[QuestSystem.portalDataRef.inMapType],"",new object[]{QuestSystem.portalDataRef.inMapId});
		    if (!(value is Array)) value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(Array));
			Array ar=(Array)value;
			// An entry matches by identity or by equal tag. After the first match, setting i to
			// the length ends the loop, so at most one entry per bucket is removed, and the scene
			// entity with that tag is destroyed through EntityManager. If nothing matches, no
			// entity is destroyed.
			for(int i=0; i<ar.length; i++)
				if(RuntimeServices.EqualityOperator(ar[i],QuestSystem.portalDataRef) || RuntimeServices.EqualityOperator(((UnityRuntimeServices.GetProperty(ar[i],"tag"))),QuestSystem.portalDataRef.tag))
				{
					ar.RemoveAt(i);
					i=ar.length;
					EntityManager.getManager().destroyEntity(QuestSystem.QS.getEntityByTag(QuestSystem.portalDataRef.tag));
				}
		}
		// The references are not cleared here; the spawn methods overwrite them right after
		// calling this.
		if(!RuntimeServices.EqualityOperator(QuestSystem.backToThePortalDataRef,null))
		{
		    object value = RuntimeServices.GetSlice(QuestSystem.QS.activePortals[QuestSystem.backToThePortalDataRef.inMapType],"",new object[]{QuestSystem.backToThePortalDataRef.inMapId});
		    if (!(value is Array)) value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(Array));
			Array ar=(Array)value;
			for(int i=0; i<ar.length; i++)
				if(RuntimeServices.EqualityOperator(ar[i],QuestSystem.backToThePortalDataRef) || RuntimeServices.EqualityOperator(((UnityRuntimeServices.GetProperty(ar[i],"tag"))),QuestSystem.backToThePortalDataRef.tag))
				{
					ar.RemoveAt(i);
					i=ar.length;
					EntityManager.getManager().destroyEntity(QuestSystem.QS.getEntityByTag(QuestSystem.backToThePortalDataRef.tag));
				}
		}
	}
}
