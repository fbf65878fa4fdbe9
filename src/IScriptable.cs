using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Host hook for condition and event types that ScriptMe does not handle itself.
/// </summary>
[Serializable]
public class IScriptable : MonoBehaviour
{
	/// <summary>
	/// Default treats any unknown condition as false, so its trigger never fires.
	/// </summary>
	public virtual bool onScriptCondition(int[] @params, int scriptNumber)
	{
		return false;
	}
	
	public virtual void onScriptEvent(int[] @params, int scriptNumber)
	{
		
	}
	
	public virtual void Awake() { }
	public virtual void Start() { }
	public virtual void Update() { }
	public virtual bool tutorialTodo(int tutoId) { return false; }
	public virtual PortalData getPortalDataByTag(int tag) { return null; }
	public virtual void setPlayerSpawn(int toRoomId, float toX, float toZ, int toTag) { }
	public virtual void resetSpawnedPortals() { }
	public virtual void spawnPortals(QuestScript script) { }
	public virtual EntityMain getEntityByTag(int tag) { return null; }
	public virtual void reportEntityTag(EntityMain e) { }
	public virtual void changeLevel() { }
	public virtual void resetLevel() { }
	public virtual void setEntityProperty(EntityMain entity, int[] @params) { }
	public virtual GameObject spawnEntityOnRoom(QuestScript script, GameObject e, eRoomType rType) { return null; }
	public virtual bool checkEntityState(EntityMain e, eEntityState sType) { return false; }
	public virtual void countKill(int type, int subtype, int subsubtype) { }
	public virtual void countLevelUp() { }
	public virtual void countDead() { }
	public virtual void useItem(int UId) { }
	public virtual void Main() { }
}
