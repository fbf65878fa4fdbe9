/*
 * Spawns an animator prefab as a child at this object's position and rotation, then plays the
 * configured clip on it. Start fixes the order: the animator must exist and the style and clip
 * must be set before StartProcess plays. With the WHEN_ANIM_ENDS style, each late update checks
 * the clip and destroys this object, child included, once it stops playing.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationWithStates : MonoBehaviour {
	public UnityEngine.GameObject animatorPrefab;
	public AnimationDestroyStyle animationDestroyStyle;
	public string anim;

	Transform animator;
	
    // Use this for initialization
    public virtual void Start (){
        CreateAnimator(animatorPrefab);
		SetDestroyStyle(animationDestroyStyle);
		SetAnimation(anim);
		StartProcess();
   	}
	
	public virtual void CreateAnimator(GameObject animPref)
	{
		GameObject inst = (GameObject)Instantiate(animPref,transform.position,transform.rotation);
		animator = inst.transform;
		animator.parent = gameObject.transform;
	}

    public virtual void SetDestroyStyle(AnimationDestroyStyle animDestStyle)
    {
        animationDestroyStyle = animDestStyle;
    }
	
	public virtual void SetAnimation(string newAnim)
	{
		anim = newAnim;
	}
	
    public virtual void StartProcess()
   	{
		// The NULL style skips playback, and LateUpdate also returns early for it, so such an
		// object is never destroyed here.
		if(animationDestroyStyle == AnimationDestroyStyle.NULL) return;
   		animator.animation.Play(anim);	

   	}

	public virtual void LateUpdate (){
		switch(animationDestroyStyle)
		{
			case AnimationDestroyStyle.NULL: return;
			case AnimationDestroyStyle.WHEN_ANIM_ENDS: if(!animator.animation.IsPlaying(anim)) Destroy(gameObject); break;
		}		
	}
}
