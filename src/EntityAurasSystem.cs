/*
 * Keeps one reference count per aura type for an entity. Adding or decreasing a count triggers a
 * recalculation. The recalculation asks EntityMain to create the aura object when the count is
 * above zero and to destroy it otherwise. The states list has one slot per entry of EntityMain's
 * aura types, indexed by the AuraType value, and is built at Start or on first use.
 */
using System;
using UnityEngine;

[System.Serializable]

public class AuraState
{
	// The object
	public GameObject aura;
	// Times it was turned on
	public int timesOn;

	public virtual void Initialize() {
		
		aura = null;
		timesOn = 0;
	}

}

[System.Serializable]

[RequireComponent(typeof(EntityMain))]
public class EntityAurasSystem : MonoBehaviour
{
	private EntityMain entityMain;
	/// <summary>
	/// Slot i holds the state for (AuraType)i.
	/// </summary>
	private UnityScript.Lang.Array aurasStates;

	public virtual void Start() {
	
		entityMain = this.GetComponent<EntityMain>();
		CreateAurasTypes();
	}
	
	private void CreateAurasTypes() {

		if (entityMain == null)
			return;
		
		if (entityMain.GetAurasTypes() == null)
			return;
		
		// If EntityMain is missing or has no aura types, the list stays null.
		aurasStates = new UnityScript.Lang.Array(new object[entityMain.GetAurasTypes().Length]);
		for (int i = 0; i < aurasStates.length; i++) {
			aurasStates[i] = new AuraState();
			((AuraState)aurasStates[i]).Initialize();
		}
	}
	
	private void CheckAndCreateAuraStates() {
		if (aurasStates == null || aurasStates.length == 0)
			CreateAurasTypes();
	}
	
	public virtual void AddAuraState(AuraType auraType) {
		
		CheckAndCreateAuraStates();
		
		(aurasStates[(int)auraType] as AuraState).timesOn += 1;
		RecalculateAuraState(auraType);
	}
	
	public virtual void DecreaseAuraState(AuraType auraType) {
		 
		CheckAndCreateAuraStates();
			 
		(aurasStates[(int)auraType] as AuraState).timesOn -= 1;
		RecalculateAuraState(auraType);
	}
	
	/***
	 * Recalculate state and 
	 * create/destroy given aura.
	 * 
	 */
	public virtual void RecalculateAuraState(AuraType auraType) {
		
		CheckAndCreateAuraStates();
		
		// An aura is created only when none exists. For example, two adds and one decrease leave
		// the count at 1 and keep the same object alive.
		if ((aurasStates[(int)auraType] as AuraState).timesOn > 0) {
			// Turned on
			
			if ((aurasStates[(int)auraType] as AuraState).aura == null)
				(aurasStates[(int)auraType] as AuraState).aura = entityMain.CreateAura(auraType);
		
		} else {
			// Turned off
			
			RemoveAura(auraType);
		}
	}
	
	public virtual void RemoveAura(AuraType auraType) {

		if ((aurasStates[(int)auraType] as AuraState).aura == null) {
			
			return;
		}
		
		entityMain.DestroyAura((aurasStates[(int)auraType] as AuraState).aura);
		(aurasStates[(int)auraType] as AuraState).aura = null;
	}
	
	/// <summary>
	/// Destroys the aura objects but keeps the counts. A later recalculation with a positive count
	/// creates the aura again.
	/// </summary>
	public virtual void RemoveAllAura() {
		
		for (int i = 0; i < aurasStates.length; i++)
			RemoveAura((AuraType)i);
	}

	public virtual void Main() {
	
	}
}
