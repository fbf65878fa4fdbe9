/*
 * Creates localized effect objects from a prefab list indexed by the effect's localicedType,
 * placing each at the effect's current position and rotation under this manager. DestroyAura only
 * stops the effect; the effect object destroys itself later, once its particles have died out.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class LocalicedEffectManager : MonoBehaviour 
{
	public GameObject[] localicedEffectsPrefabs;

	// Update is called once per frame
	public virtual void  Update () 
	{
	}
	
	public virtual void  Start () 
	{
	}
	
	public virtual GameObject CreateLocalicedEffect(Effect effect, EntityManager manager, Weapon weapon)
	{
		if (RuntimeServices.EqualityOperator(localicedEffectsPrefabs, null) || (int) effect.localicedType > this.localicedEffectsPrefabs.Length || localicedEffectsPrefabs[(int) effect.localicedType] == null)
		{
			print("WARNING!!! Trying to create a wrong Aura");
		}
		
		GameObject localicedEffectObject = (GameObject)(MonoBehaviour.Instantiate(localicedEffectsPrefabs[(int)effect.localicedType],
		                                                    effect.GetCurrentPos(),
		                                                    effect.GetCurrentRotation()));
		// Initialize has to come before StartProcess, because it instantiates the animations and
		// particle systems that StartProcess plays.
		localicedEffectObject.transform.parent = gameObject.transform;
		((LocalicedEffect)(localicedEffectObject.GetComponent(typeof(LocalicedEffect)))).
			Initialize(effect, manager, weapon);
		((LocalicedEffect)(localicedEffectObject.GetComponent(typeof(LocalicedEffect)))).
			StartProcess();
		return localicedEffectObject;
	}
	
	public virtual void DestroyAura(GameObject localicedEffect)
	{
		((LocalicedEffect)(localicedEffect.GetComponent(typeof(LocalicedEffect)))).
			StopProcess();
	}
}
