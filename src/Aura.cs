/*
 * Groups an aura's animations and particle systems and drives their lifecycle. Initialize must run
 * before StartProcess, since it creates each part's instance and sets alive. StopProcess destroys
 * the animation objects at once but only halts particle emission. LateUpdate then keeps the aura
 * until no system has particles left, destroying each emptied system and finally this object.
 */
using System;
using UnityEngine;

[Serializable]
public class Aura : MonoBehaviour {
    public AuraAnimation[] animations;
    public AuraParticleSystem[] particleSystems;
    
    bool alive;


    // Use this for initialization
    public virtual void Start () {
	}
	
	public virtual void Initialize(GameObject entityOwner)
	{
		for(int a = 0; a<animations.Length;a++) animations[a].Initialize(entityOwner);
		for(int a = 0; a<particleSystems.Length;a++) particleSystems[a].Initialize(entityOwner);
		alive = true;
	}
	

    public virtual void StartProcess()
    {
        foreach(AuraAnimation anim in animations) anim.PlayAnimation();
    	foreach(AuraParticleSystem p in particleSystems) p.StartEmittingParticles();
    }
    
    public virtual void StopProcess()
    {
        foreach(AuraAnimation anim in animations) Destroy(anim.GetObject());
    	foreach(AuraParticleSystem p in particleSystems) p.StopEmittingParticles();
    	alive = false;
    }
    
    public virtual void LateUpdate()
    {
        // While alive this does nothing; cleanup starts only after StopProcess has cleared the
        // flag.
        if(alive == false)
        {
            bool anyAlive = false;
            for(int a = 0; a<particleSystems.Length;a++)
            {
                if(particleSystems[a].SystemStillsAlive())
                {
                    if(!anyAlive) anyAlive=true;   
                }else Destroy(particleSystems[a].GetObject());
            }
            if(anyAlive == false) Destroy(gameObject);
        }
    }
}
