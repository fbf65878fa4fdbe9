/*
 * Keeps cross-fading to a clip picked at random from the animations list. It waits each clip's
 * length in real time since startup before picking the next.
 */
using System;
using UnityEngine;

[Serializable]
public class RandomAnimations : MonoBehaviour {
	public string[] animations;

	Animation anim;
	float duration;
	float ticktime;

	// Update is called once per frame
	public virtual void Update (){
	    // The first frame only fetches the Animation component. Because duration is still zero,
	    // the next frame picks a clip at once.
	    if (anim==null)
	        anim = (Animation)GetComponent(typeof(Animation));
		else
			if (Time.realtimeSinceStartup - ticktime >= duration)
			{
				string animation = giveMeRandomAnim();
				duration = anim.animation[animation].length;
				ticktime = Time.realtimeSinceStartup;
				anim.CrossFade(animation);
			}
	}
	
	string giveMeRandomAnim()
	{
	    int index = UnityEngine.Random.Range(0,animations.Length);
	    return animations[index];
	}
}
