/*
 * Holds one timed stats bonus with its source entity, aura type and identifier, and counts its
 * remaining time down by the frame time each time Update is called.
 */
using UnityEngine;

[System.Serializable]
public class TemporaryStatsPackage
{
	
	public GameObject entity;
	
	public CharStats stats;
	
	public AuraType auraType;
	
	public int uniqueID;
	
	private float time = 0.0f;
	
	private float timeTotal = 0.0f;
	
	
	
	public virtual void Initialize (GameObject newEntity, CharStats newStats, float duration, AuraType newAuraType, int newUniqueID)
	{
		
		entity = newEntity;
		
		stats = newStats;
		
		auraType = newAuraType;
		
		uniqueID = newUniqueID;
		
		time = duration;
		
		timeTotal = duration;
		
	}
	
	
	
	public virtual bool Update ()
	{
		
		// Once time has reached zero, or when the duration was zero or negative, this returns
		// false, so expiry is reported at most once.
		if (!(time > 0)) return false;
		
		time -= Time.deltaTime;
		
		// Reports expiry on the call that crosses zero, e.g. time 0.05 with a frame time of 0.1
		// becomes -0.05 and returns true.
		if (time <= 0) return true;
		
		return false;
		
	}
	
	
	
	public virtual float GetTime () { return time; }
	
	public virtual float GetTimeTotal () { return timeTotal; }
	
	
}
