/*
 * Spawns one particle system per prefab under an owner and fires bursts from them at a chosen
 * point on the character. Initialize must run before Reset or DropParticles, because both walk the
 * arrays it fills. It records each prefab's emit flag as that system's usability, then Reset
 * switches continuous emission off, so particles appear only through the explicit Emit bursts in
 * DropParticles.
 */
using UnityEngine;
using System;

[Serializable]
public class CharacterLevelUpPS
{
	public CharacterLevelUpPosType posType;
	public GameObject[] particleSystemPrefabs;

	private Transform[] levelUpVisualPS;
	private bool[] levelUpVisualPSUsables;

	public virtual void Initialize(GameObject owner)
	{	
		GameObject aux = null;
		
		levelUpVisualPS = new Transform[particleSystemPrefabs.Length];

		levelUpVisualPSUsables = new bool[particleSystemPrefabs.Length];
		for(int i=0; i<levelUpVisualPS.Length; i++)
		{
			aux = (GameObject)MonoBehaviour.Instantiate(particleSystemPrefabs[i],
			                                      owner.transform.position, 
			                                      owner.transform.rotation);
			aux.transform.parent = owner.transform;
			levelUpVisualPS[i] = aux.transform;
			// Only systems whose prefab emitter starts with emit on are used later; the rest stay
			// parented but silent.
			levelUpVisualPSUsables[i] = ((ParticleEmitter)(levelUpVisualPS[i].GetComponent(typeof(ParticleEmitter)))).emit;
		}
		
		Reset();

	}
	
	public virtual void Reset()
	{
		for(int i=0; i<levelUpVisualPS.Length; i++)
		{		
			((ParticleEmitter)(levelUpVisualPS[i].GetComponent(typeof(ParticleEmitter)))).emit = false;
		}
	}
	
	public virtual void DropParticles(GameObject owner)
	{
		Vector3 pos = new Vector3();
		
		switch(posType)
		{
			case CharacterLevelUpPosType.TOP:
				pos = ((EntityMain)(owner.GetComponent(typeof(EntityMain)))).GetCharacterReference(CharacterRefference.TOP).position;
				break;
			case CharacterLevelUpPosType.CENTER:
				pos = ((EntityMain)(owner.GetComponent(typeof(EntityMain)))).GetCharacterReference(CharacterRefference.CENTER).position;
				break;
			case CharacterLevelUpPosType.BOTTOM:
				pos = ((EntityMain)(owner.GetComponent(typeof(EntityMain)))).GetCharacterReference(CharacterRefference.BOTTOM).position;
				break;
			// An unmatched posType leaves pos at the world origin.
			default:
				break;
		}
		
		for(int i=0; i<levelUpVisualPS.Length; i++)
		{
			if(levelUpVisualPSUsables[i])
			{
				// Random.Range with floats includes its upper bound and the cast truncates, so
				// minEmission 10 and maxEmission 20 give 10 to 20 particles, with 21 only when the
				// float lands exactly on 21.
				levelUpVisualPS[i].transform.position = pos;
				((ParticleEmitter)(levelUpVisualPS[i].GetComponent(typeof(ParticleEmitter)))).Emit(
					(int)UnityEngine.Random.Range(((ParticleEmitter)(levelUpVisualPS[i].GetComponent(typeof(ParticleEmitter)))).minEmission, 
					                              ((ParticleEmitter)(levelUpVisualPS[i].GetComponent(typeof(ParticleEmitter)))).maxEmission + 1));
			}
		}
	}
}
