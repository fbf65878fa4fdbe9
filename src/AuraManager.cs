using System;
using UnityEngine;

[Serializable]
public class AuraManager : MonoBehaviour {
	public UnityEngine.GameObject[] aurasPrefabs;

    public virtual void Update (){
	}
	
	public virtual void Start () {
	}
	
	public virtual GameObject CreateAura(AuraType auraType,GameObject owner)
	{
		//check that the requested aura exists
		if(aurasPrefabs == null  || (int)auraType >= aurasPrefabs.Length || aurasPrefabs[(int)auraType] == null) return null;
		
		GameObject inst = (GameObject)MonoBehaviour.Instantiate(aurasPrefabs[(int)auraType],transform.position, transform.rotation);
		
		#if TEST
		if(inst == null) Debug.LogError("Cant instanciate null object in AuraManager");
		#endif
		
		inst.transform.parent = transform;
		((Aura)inst.GetComponent(typeof(Aura))).Initialize(owner);
		((Aura)inst.GetComponent(typeof(Aura))).StartProcess();
		return inst;
	}
	
	public virtual void DestroyAura(GameObject aura)
	{
		if(aura == null) return;
		((Aura)aura.GetComponent(typeof(Aura))).StopProcess();
	}
	
	
}
