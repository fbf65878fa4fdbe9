/*
 * Wraps one animated prefab instance parented to an effect object and stopped on creation, so it
 * plays only once PlayAnimation is called; GetObject hands the instance out so its owner can
 * destroy it.
 */
using UnityEngine;
using System;

[Serializable]
public class LocalicedEffectAnimation 
{
	public GameObject prefab;
	public string anim;
	
	private GameObject animatorObject;
	private Transform animator;

	
	public virtual void Initialize(GameObject father)
	{
		animatorObject = (GameObject)MonoBehaviour.Instantiate(prefab, 
		                                                        father.transform.position,
		                                                        father.transform.rotation);
		animator = animatorObject.transform;
		animator.parent = father.transform;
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
