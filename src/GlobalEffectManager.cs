/*
 * Plays level-up and damage feedback through particles and sounds. Starting runs once: it
 * initialises the level-up groups and creates one child instance of each damage prefab. For each
 * instance it records whether the emitter was already emitting. Initialize runs at first Start and
 * again after every level load; it resets the level-up groups and turns continuous emission off.
 * DropDamageVisual then moves the recorded emitters to the effect position and fires one burst,
 * plus a sound at the entity.
 */
using System;
using UnityEngine;

[Serializable]
public class GlobalEffectManager : MonoBehaviour {
	public CharacterLevelUpPS[] levelUpVisualPSGroups;
	public SoundLibrary levelUpSound;

	public GameObject[] damageBadVisualPSPrefabs;
	public SoundLibrary damageBadSound;
	public GameObject[] damageGoodVisualPSPrefabs;
	public SoundLibrary damageGoodSound;

	private Transform[] damageBadVisualPS;
	/// <summary>
	/// True for instances whose emitter had emit on when created; only these fire bursts, even
	/// after Initialize turns emit off.
	/// </summary>
	private bool[] damageBadVisualPSUsables;
	private Transform[] damageGoodVisualPS;
	private bool[] damageGoodVisualPSUsables;

	/// <summary>
	/// These flags stop Starting from creating the pools twice when both Start and OnLevelWasLoaded
	/// run.
	/// </summary>
	private bool hasBeenStarted = false;
	private bool hasBeenInitialized = false;

	// Function Start
	public virtual void Start () {

		if (!hasBeenStarted)
			Starting();

		// Must run after Starting because it reads the pooled arrays.
		if (!hasBeenInitialized)
			Initialize();
	}

	public virtual void Starting () {
		foreach(CharacterLevelUpPS levelUpPS in levelUpVisualPSGroups){
			levelUpPS.Initialize(this.gameObject);
		}

		GameObject instancePS = null;

		damageBadVisualPS = new Transform[ damageBadVisualPSPrefabs.Length ];
		damageBadVisualPSUsables = new bool[ damageBadVisualPSPrefabs.Length ];
		for(int it=0; it<damageBadVisualPS.Length; it++){
			instancePS = (GameObject)Instantiate(damageBadVisualPSPrefabs[it], transform.position, transform.rotation);
			instancePS.transform.parent = transform;
			damageBadVisualPS[it] = instancePS.transform;
			damageBadVisualPSUsables[it] = ((ParticleEmitter)damageBadVisualPS[it].GetComponent(typeof(ParticleEmitter))).emit;
		}

		damageGoodVisualPS = new Transform[ damageGoodVisualPSPrefabs.Length ];
		damageGoodVisualPSUsables = new bool[ damageGoodVisualPSPrefabs.Length ];
		for(int it=0; it<damageGoodVisualPS.Length; it++){
			instancePS = (GameObject)Instantiate(damageGoodVisualPSPrefabs[it], transform.position, transform.rotation);
			instancePS.transform.parent = transform;
			damageGoodVisualPS[it] = instancePS.transform;
			damageGoodVisualPSUsables[it] = ((ParticleEmitter)damageGoodVisualPS[it].GetComponent(typeof(ParticleEmitter))).emit;
		}

		hasBeenStarted = true;
	}

	// Function OnLevelWasLoaded
	public virtual void OnLevelWasLoaded () {
		if (!hasBeenStarted)
			Starting();
	
		// Runs on every load, unlike the guarded call in Start, so continuous emission is switched
		// off in each new scene.
		Initialize();	
	}

	// Function Initialize
	public virtual void Initialize () {
		foreach(CharacterLevelUpPS levelUpPS in levelUpVisualPSGroups){
			levelUpPS.Reset();
		}
		
		for(int it=0; it<damageBadVisualPS.Length; it++){
			((ParticleEmitter)damageBadVisualPS[it].GetComponent(typeof(ParticleEmitter))).emit = false;
		}
		
		for(int it=0; it<damageGoodVisualPS.Length; it++){
			((ParticleEmitter)damageGoodVisualPS[it].GetComponent(typeof(ParticleEmitter))).emit = false;
		}

		hasBeenInitialized = true;
	}

	// Function DropLevelUpFeedback
	public virtual void DropLevelUpFeedback (GameObject entity) {
		foreach(CharacterLevelUpPS levelUpPS in levelUpVisualPSGroups){
			levelUpPS.DropParticles(entity);
		}
		(entity.GetComponent(typeof(EntityMain)) as EntityMain).PlaySoundAtObject( entity, levelUpSound);
	}

	// Function DropDamageVisual
	public virtual void DropDamageVisual (bool goodType, GameObject entity, Effect effect) {

		Vector3 effect_position = new Vector3();
		// OWN_PLACE effects burst at the owner's effects start location; all others burst at the
		// effect's current position.
		if ( effect.style == EffectStyle.OWN_PLACE ){
			Transform charaRef = ((EntityMain)effect.GetOwner().GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.EFFECTS_START_LOCATION);
			effect_position = charaRef.position;
		}else{
			effect_position = effect.GetCurrentPos();
		}
		
		if (goodType) {//good
			for(int it=0; it<damageGoodVisualPS.Length; it++){
				if ( damageGoodVisualPSUsables[it] ) {
					damageGoodVisualPS[it].transform.position = effect_position;
					ParticleEmitter pe =  (ParticleEmitter)damageGoodVisualPS[it].GetComponent(typeof(ParticleEmitter));
					// The float range is widened by one and then truncated; min 2 and max 4 gives
					// 2 to 4 particles, with 5 only at the exact upper bound.
					pe.Emit( (int)UnityEngine.Random.Range(pe.minEmission,pe.maxEmission+1) );
				}
			}
			(entity.GetComponent(typeof(EntityMain)) as EntityMain).PlaySoundAtObject( entity, damageGoodSound);
		}else{//bad
			for(int it=0; it<damageBadVisualPS.Length; it++){
				if ( damageBadVisualPSUsables[it] ) {
					damageBadVisualPS[it].transform.position = effect_position;
					ParticleEmitter pe =  (ParticleEmitter)damageBadVisualPS[it].GetComponent(typeof(ParticleEmitter));
					pe.Emit( (int)UnityEngine.Random.Range(pe.minEmission,pe.maxEmission+1) );
				}
			}
			(entity.GetComponent(typeof(EntityMain)) as EntityMain).PlaySoundAtObject( entity, damageBadSound);
		}

	}

}//class
