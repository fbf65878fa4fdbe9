/*
 * Manages one particle emitter instance under an effect object. Initialize remembers whether the
 * prefab's emitter had emit enabled and then switches it off. Only such systems respond to start
 * and stop, and a system that began disabled always reports itself dead, so its owner destroys it
 * on the first check after the effect stops.
 */
using UnityEngine;
using System;

[Serializable]
public class LocalicedEffectParticleSystem 
{
	public GameObject prefab;
	
	private GameObject systemObject;
	private Transform system;
	private bool systemUsable;
	
	public virtual void Initialize(GameObject father)
	{
		systemObject = (GameObject)MonoBehaviour.Instantiate(prefab, 
		                                              			father.transform.position,
		                                               			father.transform.rotation);
		system = systemObject.transform;
		system.parent = father.transform;
		systemUsable = ((ParticleEmitter)(system.GetComponent(typeof(ParticleEmitter)))).emit;
		((ParticleEmitter)(system.GetComponent(typeof(ParticleEmitter)))).emit = false;
	}
	
	public virtual void StartEmittingParticles()
	{
		if(!systemUsable)
			return;
		((ParticleEmitter)(system.GetComponent(typeof(ParticleEmitter)))).emit = true;
	}
	
	public virtual void StopEmittingParticles()
	{
		if(!systemUsable)
			return;
		((ParticleEmitter)(system.GetComponent(typeof(ParticleEmitter)))).emit = false;
	}
	
	public virtual bool SystemStillsAlive()
	{
		// Catches a system whose object was already destroyed, which Unity's overloaded null
		// comparison reports as null.
		if(system == null)
			return false;
		if(!systemUsable)
			return false;
		ParticleEmitter emitter = ((ParticleEmitter)(system.GetComponent(typeof(ParticleEmitter))));
		if(emitter.particles.Length > 0)
			return true;
		return false;
	}
	
	public virtual GameObject GetObject()
	{
		return systemObject;
	}
}
