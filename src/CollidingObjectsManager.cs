/*
 * Spawns the colliding object prefab chosen by the effect's collided type at the effect's
 * position, facing its direction, under this manager. It then hands that object its owner, effect,
 * entity manager and weapon before its Start runs.
 */
using System;
using UnityEngine;

[Serializable]
public class CollidingObjectsManager : MonoBehaviour
{
	public GameObject[] collidingObjectsTypes;
	
	public virtual void Main (){	}
	
	public virtual void DropCollidingObject ( GameObject collidingObjectOwner, Effect effect, EntityManager entManager, Weapon weapon  ){
		Quaternion rotation;
		rotation = default(Quaternion);
		rotation.SetLookRotation(effect.GetCurrentDirection(), new Vector3(0, 1, 0));
		// The enum value is used directly as an array index, so the prefab order must match the
		// CollidingType order.
		GameObject collidingObject = (GameObject)Instantiate(collidingObjectsTypes[(int)effect.collidedType], effect.GetCurrentPos(), rotation);
		collidingObject.transform.parent = this.gameObject.transform;
		((CollidingObject )collidingObject.GetComponent(typeof(CollidingObject ))).SetOwner(collidingObjectOwner);
		((CollidingObject )collidingObject.GetComponent(typeof(CollidingObject ))).SetEffect(effect);
		((CollidingObject )collidingObject.GetComponent(typeof(CollidingObject ))).SetEntityManager(entManager);
		((CollidingObject )collidingObject.GetComponent(typeof(CollidingObject ))).SetWeapon(weapon);
	}
}
