/*
 * Runs one placed effect. Initialize builds its animations and particle systems under this object
 * and StartProcess plays them. LateUpdate counts elapsed time, hands the effect to the manager
 * once the delay passes and stops the effect at its duration. After stopping, the object stays
 * until its particle systems have run out of particles, then destroys itself.
 */
using UnityEngine;
using System;

[Serializable]
public class LocalicedEffect : MonoBehaviour
{
	public float timeToApplyEffect;
	
	public LocalicedEffectAnimation[] animations;
	
	public LocalicedEffectParticleSystem[] particleSystems;

	private bool alive = false;
	private float timePrev = 0;
	private float time = 0;
	private Effect effect;
	private EntityManager manager;
	private Weapon weapon;
	
	// Use this for initialization
	public virtual void Start () 
	{
	}
	
	public virtual void Initialize (Effect eff, EntityManager man, Weapon newWeapon) 
	{
		effect = eff;
		manager = man;
		weapon = newWeapon;
		
		foreach(LocalicedEffectAnimation ua in animations)
			ua.Initialize(gameObject);
		foreach(LocalicedEffectParticleSystem ub in particleSystems)
			ub.Initialize(gameObject);
		
		
		alive = true;
		timePrev = 0;
		time = 0;
	}
	
	public virtual void StartProcess()
	{
		foreach(LocalicedEffectAnimation ua in animations)
			ua.PlayAnimation();
		foreach(LocalicedEffectParticleSystem ub in particleSystems)
			ub.StartEmittingParticles();
	}
	
	public virtual void StopProcess()
	{
		foreach(LocalicedEffectAnimation ua in animations)
			Destroy(ua.GetObject());
		foreach(LocalicedEffectParticleSystem ub in particleSystems)
			ub.StopEmittingParticles();
		
		alive = false;
	}
	
	// Update is called once per frame
	public virtual void LateUpdate() 
	{
		if(alive)
		{
			timePrev = time;
			time += Time.deltaTime;
			
			// Fires in one frame only, the one where time first reaches timeToApplyEffect: with a
			// delay of 0.5 and 0.2 s frames that is the step from 0.4 to 0.6, and the timePrev ==
			// 0 test lets a delay of 0 fire on the first frame.
			if( (timePrev < timeToApplyEffect || (timePrev == 0 && time > 0)) && (time >= timeToApplyEffect) )
			{		
				manager.ReceiveEffect(effect);
			}
			
			if(time >= effect.localicedDuration)
				StopProcess();
			else
				return;
		}
		bool endFlag = false;
		foreach(LocalicedEffectParticleSystem ub in particleSystems)
		{
			if(ub.SystemStillsAlive())
			{
				if(endFlag == false)
					endFlag = true;
			}
			else
				Destroy(ub.GetObject());
		}
		if(endFlag == false)//this is in case there are no systems because they dont count as still alive if they are empty
			Destroy(gameObject);
	}
}
