/*
 * Draws one background texture stretched over rectum and reports that texture's size. With no
 * background, the box reports zero size and draws nothing before the base render.
 */
using UnityEngine;

[System.Serializable]
public class UBox : UGUIObject {
	public Texture2D background;
	public float leftBorder;
	public float topBorder;
	public float rightBorder;
	public float bottomBorder;
	
	public UBox () {
	}
	
	public override void initialize () {
		UAnimatedTexture tempAnim = new UAnimatedTexture(); 
		tempAnim.texture = background;
		
		base.initialize();
	}
	
	public override float getWidth () {
		return (background == null? 0 : background.width);
	}
	
	public override float getHeight () {
		return (background == null? 0 : background.height);
	}
	
	public override void update (Vector3 tPosition, Vector3 tScale) {
		base.update(tPosition, tScale);
	}
	
	public override void render (Color parentColor) {
		// Unity objects test false when null or destroyed, so a destroyed texture is skipped as
		// well.
		if(background)
			GUI.DrawTexture(rectum, background);
		
		base.render(parentColor);
	}
}
