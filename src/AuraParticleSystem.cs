/*
 * Aura part wrapping a ParticleEmitter instantiated under the owner's reference transform.
 * Initialize records whether the prefab's emitter had emit enabled, then turns emission off. That
 * recorded flag gates the start and stop methods, so an emitter authored with emit off never
 * emits. SystemStillsAlive lets Aura wait for emitted particles to die out before destroying
 * anything.
 */
using System;
using UnityEngine;
using Array = System.Array;

[Serializable]
public class AuraParticleSystem : AuraCommonAtts {
    public GameObject prefab;

    GameObject systemObject;
    Transform system;
    bool systemUsable;
    
 	public override void Initialize(GameObject entityOwner) {
		base.Initialize(entityOwner);
		systemObject = (GameObject) MonoBehaviour.Instantiate(prefab,resourcesLocation.position,prefab.transform.rotation);
		systemObject.transform.parent = resourcesLocation;  //set the parent of this to be the transform
		system = systemObject.transform;
		// This must be read before emit is cleared below, or every system would look unusable.
		systemUsable = ((ParticleEmitter)system.GetComponent(typeof(ParticleEmitter))).emit;
        
        ((ParticleEmitter)system.GetComponent(typeof(ParticleEmitter))).emit = false;
	}
	
	public virtual void StartEmittingParticles()
	{
		if(!systemUsable) return;
		((ParticleEmitter)system.GetComponent(typeof(ParticleEmitter))).emit = true;
	}
	
	public virtual void StopEmittingParticles()
	{
		if(!systemUsable) return;
		((ParticleEmitter)system.GetComponent(typeof(ParticleEmitter))).emit = false;
	}
	
	public virtual bool SystemStillsAlive()
	{
	    // False when the transform is gone, the system is unusable, or no particles remain; an
	    // emitter holding 3 live particles returns true.
	    return (system!=null ? (systemUsable ? ((ParticleEmitter)system.GetComponent(typeof(ParticleEmitter))).particles.Length > 0 ? true : false : false) : false);
	}
	
	public virtual GameObject GetObject()
	{
		return systemObject;
	}
}
