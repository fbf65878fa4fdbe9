/*
 * Draws a RenderTexture stretched over the object's rect and reports the texture's pixel size, or
 * zero for both sides when no texture is assigned.
 */
using System;
using UnityEngine;

[Serializable]
public class URenderTexture : UGUIObject {
	public RenderTexture texture;

	public override void initialize() {
		
	}
	public override float getWidth () {
		if(texture)
			return texture.width;
		return 0;
	}
	
	public override float getHeight () {
		if(texture)
			return texture.height;
		return 0;
	}
	
	public override void update(Vector3 tPosition, Vector3 tScale) {
		base.update(tPosition, tScale);
	}

	public override void render(Color parentColor) {
		if(texture)
			GUI.DrawTexture(rectum, texture, ScaleMode.StretchToFill);
		base.render(parentColor);
	}


}
