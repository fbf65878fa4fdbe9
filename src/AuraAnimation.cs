/*
 * Aura part that instantiates an animated prefab at the owner's reference transform and parents it
 * there so it follows that point. It starts stopped until PlayAnimation is called, and GetObject
 * lets Aura destroy the instance.
 */
using System;
using UnityEngine;

[Serializable]
public class AuraAnimation : AuraCommonAtts {
	public GameObject prefab;
	public string anim;

	GameObject animatorObject;
	Transform animator;

 	public override void Initialize(GameObject entityOwner) {
		base.Initialize(entityOwner);
		// The position comes from the reference point, but the rotation comes from the prefab's
		// own transform.
		animatorObject  = (GameObject) MonoBehaviour.Instantiate(prefab,resourcesLocation.position,prefab.transform.rotation);
		animator = animatorObject.transform;
		animator.parent = resourcesLocation;  //set the parent of this to be the transform
		StopAnimation();
	}

	public virtual void StopAnimation()
	{
		animator.animation.Stop(anim);
	}

	public virtual void PlayAnimation()
	{
		animator.animation.Play(anim);
	}

	public virtual GameObject GetObject()
	{
		return animatorObject;
	}

}
