/*
 * Wraps a UAnimatedTexture as a GUI object. Size and clip come from the texture, with zero size
 * and an empty clip when none is assigned. update advances the animation once after the base
 * update, and render draws it at rectum with drawScale.
 */
using UnityEngine;

[System.Serializable]
public class UAnimatedSprite : UGUIObject {
	public UAnimatedTexture animatedSprite;
	
	public UAnimatedSprite () {
	}
	
	public override void initialize () {
		base.initialize();
	}
	
	public override float getWidth () {
		return (animatedSprite == null? 0 : animatedSprite.getWidth());
	}

	public override float getHeight () {
		return (animatedSprite == null? 0 : animatedSprite.getHeight());
	}

	public virtual void setClip (Rect clip) {
		if(animatedSprite != null)
			animatedSprite.setClip(clip);
	}

	public virtual Rect getClip () {
		Rect rect = new Rect();
		return (animatedSprite == null? rect : animatedSprite.getClip());
	}

	public override void update (Vector3 tPosition, Vector3 tScale) {
		base.update(tPosition, tScale);
		if(animatedSprite != null)
			animatedSprite.update();
	}
	
	public override void render (Color parentColor) {
		animatedSprite.render(rectum, drawScale);
		base.render(parentColor);
	}
}
