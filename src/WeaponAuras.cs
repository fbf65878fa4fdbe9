/*
 * Switches four groups of particle objects (fire, ice, acid and lightning) on and off around a
 * weapon. Start turns every group off. A TurnOn call copies the weapon's mesh into each particle
 * object, activates it and starts it emitting, then attaches it to the weapon with the weapon's
 * position and rotation. Update handles queued particActivators entries: it runs the same setup
 * once the weapon's WebBasedCharacter mesh reports alreadyDownloaded, then drops the entry.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ParticleActivator {

	public GameObject particleSys;
	public GameObject weapon;
}

[System.Serializable]
public class WeaponAuras : MonoBehaviour {

public GameObject[] fireParticleSystems;
public GameObject[] iceParticleSystems;
public GameObject[] acidParticleSystems;
public GameObject[] lightningParticleSystems;

public virtual void Start () {
	TurnOffAllParticleSystems();

}

public virtual void TurnOnFireParticleSystems(GameObject weapon){
	// A missing weapon leaves the group untouched.
	if(weapon){
		TurnOnParticleSystems(fireParticleSystems, weapon);
	}
}
public virtual void TurnOnIceParticleSystems(GameObject weapon){
	if(weapon){
		TurnOnParticleSystems(iceParticleSystems, weapon);
	}
}
public virtual void TurnOnAcidParticleSystems(GameObject weapon){
	if(weapon){
		TurnOnParticleSystems(acidParticleSystems, weapon);
	}
}
public virtual void TurnOnLightningParticleSystems(GameObject weapon){
	if(weapon){
		TurnOnParticleSystems(lightningParticleSystems, weapon);
	}
}

public virtual void TurnOnParticleSystems(GameObject[] particleSystems, GameObject weapon){
	for(int i = 0; i < particleSystems.Length; i++){
		AssignMeshAndActivateEmitter(particleSystems[i], weapon);
	}
}

     private Array particActivators = new Array();
     

 private void AssignMeshAndActivateEmitter(GameObject particle, GameObject weapon){

		//assign the same mesh
		particle.GetComponent<MeshFilter>().mesh = weapon.GetComponent<MeshFilter>().mesh;

		particle.active = true;
		particle.GetComponent<ParticleEmitter>().enabled = true;
		particle.GetComponent<ParticleEmitter>().emit = true;
		// After parenting, the particle follows the weapon. Unit local scale means the particle
		// takes on the weapon's scale.
		particle.transform.parent = weapon.transform;
		particle.transform.position = weapon.transform.position;

		particle.transform.localScale = Vector3.one;
		particle.transform.rotation = weapon.transform.rotation;
	}

     public virtual void Update(){
     // Entries are dequeued one at a time. After a removal, the next entry shifts into index i and
     // is reached on a later frame.
     for(int i = 0; i < particActivators.length; i++){
     if(particActivators[i] == null){
     continue;
 	}
 	ParticleActivator ps = (ParticleActivator)particActivators[i];
 	WebBasedCharacter tempWeapon = ps.weapon.GetComponent<WebBasedCharacter>();
 	if(tempWeapon && tempWeapon.mesh.alreadyDownloaded){
 	AssignMeshAndActivateEmitter(ps.particleSys, ps.weapon);
	particActivators.remove(ps);
 	}}
	
	}

public virtual void TurnOffParticleSystems(GameObject[] particleSystems){
	for(int i = 0; i < particleSystems.Length; i++){
		// Emission stops before deactivation, and each group needs all of its entries assigned.
		particleSystems[i].GetComponent<ParticleEmitter>().emit = false;
		particleSystems[i].active = false;
	}
}

public virtual void TurnOffAllParticleSystems(){
	TurnOffParticleSystems(fireParticleSystems);
	TurnOffParticleSystems(iceParticleSystems);
	TurnOffParticleSystems(acidParticleSystems);
	TurnOffParticleSystems(lightningParticleSystems);
}
}
